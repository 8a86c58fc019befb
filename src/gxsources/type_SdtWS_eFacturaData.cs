/*
 * Holds one string property, gxTpr_Xmldata, which starts as empty.
 */
using System;
using GeneXus.Application;
namespace GeneXus.Programs {
   public class SdtWS_eFacturaData
   {
      public SdtWS_eFacturaData( IGxContext context )
      {
      }

      public string gxTpr_Xmldata { get; set; } = "";
   }

}
