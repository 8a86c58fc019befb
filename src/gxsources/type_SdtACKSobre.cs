/*
 * Parses an ACKSobre XML reply into nested objects: a Caratula holding the receiver id, and a
 * Detalle holding the state, the Token and Fechahora query values, and a collection of rejection
 * entries. FromXml fills these pre-built objects, and absent elements leave zero or empty strings
 * rather than nulls.
 */
using System;
using System.Xml.Linq;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs {
   public class SdtACKSobre
   {
      public SdtACKSobre( IGxContext context )
      {
         this.context = context;
      }

      /* Reads DGI's ACKSobre; a text that is no ACKSobre throws. */
      public void FromXml( string s ,
                           string sName )
      {
         XNamespace ns = "http://cfe.dgi.gub.uy";
         // XElement.Parse throws on text that is not well-formed XML, before the root name is
         // checked.
         XElement oReader = XElement.Parse(s);
         // The comparison includes the namespace, so an ACKSobre root in any other namespace is
         // also rejected.
         if ( oReader.Name != ns + "ACKSobre" )
         {
            throw new FormatException("Se esperaba ACKSobre y se recibio " + oReader.Name);
         }
         XElement oDetalle = oReader.Element(ns + "Detalle");
         XElement oParamConsulta = oDetalle?.Element(ns + "ParamConsulta");
         // A missing Caratula or IDReceptor yields 0; text that is present but not numeric makes
         // the long? conversion throw.
         gxTpr_Caratula.gxTpr_Idreceptor = (long?)oReader.Element(ns + "Caratula")?.Element(ns + "IDReceptor") ?? 0;
         gxTpr_Detalle.gxTpr_Estado = (string)oDetalle?.Element(ns + "Estado") ?? "";
         gxTpr_Detalle.gxTpr_Paramconsulta.gxTpr_Token = (string)oParamConsulta?.Element(ns + "Token") ?? "";
         gxTpr_Detalle.gxTpr_Paramconsulta.gxTpr_Fechahora = (string)oParamConsulta?.Element(ns + "Fechahora") ?? "";
         // Entries come from every Detalle element and are appended, so calling FromXml twice on
         // one object accumulates entries while the scalar fields are overwritten.
         foreach ( XElement oMotivo in oReader.Elements(ns + "Detalle").Elements(ns + "MotivosRechazo") )
         {
            SdtACKMotivosRechazoCF AV1Item = new SdtACKMotivosRechazoCF(context);
            AV1Item.gxTpr_Motivo = (string)oMotivo.Element(ns + "Motivo") ?? "";
            AV1Item.gxTpr_Glosa = (string)oMotivo.Element(ns + "Glosa") ?? "";
            gxTpr_Detalle.gxTpr_Motivosrechazo.Add(AV1Item);
         }
      }

      public SdtACKSobre_Caratula gxTpr_Caratula { get; } = new SdtACKSobre_Caratula();

      public SdtACKSobre_Detalle gxTpr_Detalle { get; } = new SdtACKSobre_Detalle();

      protected IGxContext context ;
   }

   public class SdtACKSobre_Caratula
   {
      public long gxTpr_Idreceptor { get; set; }
   }

   public class SdtACKSobre_Detalle
   {
      public string gxTpr_Estado { get; set; } = "";

      public GxObjectCollection gxTpr_Motivosrechazo { get; } = new GxObjectCollection();

      public SdtACKSobre_Detalle_Paramconsulta gxTpr_Paramconsulta { get; } = new SdtACKSobre_Detalle_Paramconsulta();
   }

   public class SdtACKSobre_Detalle_Paramconsulta
   {
      public string gxTpr_Token { get; set; } = "";

      public string gxTpr_Fechahora { get; set; } = "";
   }

}
