/*
 * Holds one rejection entry's Motivo and Glosa strings, both starting empty.
 */
using System;
using GeneXus.Application;
namespace GeneXus.Programs {
   public class SdtACKMotivosRechazoCF
   {
      public SdtACKMotivosRechazoCF( IGxContext context )
      {
      }

      public string gxTpr_Motivo { get; set; } = "";

      public string gxTpr_Glosa { get; set; } = "";
   }

}
