/*
 * Sends one SOAP request to DGI's WS_eFactura and returns the xmlData text of its answer. execute
 * stores the arguments, initialize resets the working fields, and then executePrivate does the
 * call. It reads the endpoint from parameter DGIURL through prcgetparm, names the operation from
 * Tipo, attaches client certificates found by CertName in the current user's store, and posts an
 * envelope that wraps Datain's xmlData. Any failure on the way is caught and its message takes the
 * answer's place in the returned Dataout, so a caller always gets text and never an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   public class calldgiwebservice : GXProcedure
   {
      public calldgiwebservice( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( short aP0_Tipo ,
                           SdtWS_eFacturaData aP1_Datain ,
                           string aP2_CertName ,
                           string aP3_CNCertName ,
                           out SdtWS_eFacturaData aP4_Dataout )
      {
         this.AV8Tipo = aP0_Tipo;
         this.AV9Datain = aP1_Datain;
         this.AV10CertName = aP2_CertName;
         this.AV11CNCertName = aP3_CNCertName;
         // Made anew on each call, so a reused instance never returns the previous answer.
         this.AV12Dataout = new SdtWS_eFacturaData(context) ;
         initialize();
         executePrivate();
         aP4_Dataout=this.AV12Dataout;
      }

      void executePrivate( )
      {
         new prcgetparm(context ).execute(  "DGIURL", out  AV13DGIURL) ;
         // Any other Tipo keeps the empty method name that initialize set.
         if ( AV8Tipo == 1 )
         {
            AV14Metodo = "EFACRECEPCIONSOBRE";
         }
         /* SOAP 1.1 call of WS_eFactura, with the company certificate; DGI's certificate must be trusted and carry CN = CNCertName. */
         try
         {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", dgi = "http://dgi.gub.uy";
            HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(AV13DGIURL);
            oRequest.Method = "POST";
            oRequest.ContentType = "text/xml; charset=utf-8";
            oRequest.Headers.Add("SOAPAction", "\"http://dgi.gub.uyaction/AWS_EFACTURA." + AV14Metodo + "\"");
            X509Store oStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            oStore.Open(OpenFlags.ReadOnly);
            // FindBySubjectName matches subjects that contain CertName, and false admits invalid
            // certificates too; if none match, the request carries no client certificate.
            oRequest.ClientCertificates.AddRange(oStore.Certificates.Find(X509FindType.FindBySubjectName, AV10CertName, false));
            oStore.Close();
            // Only a host name mismatch is forgiven, so the URL may use an IP address against a
            // certificate with the right CN; a missing certificate fails the first test before it
            // is read.
            oRequest.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => (errors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None && new X509Certificate2(certificate).GetNameInfo(X509NameType.SimpleName, false) == AV11CNCertName;
            // Closing the request stream completes the body before GetResponse is called.
            using ( Stream oStream = oRequest.GetRequestStream() )
            {
               new XElement(soap + "Envelope", new XElement(soap + "Body", new XElement(dgi + ("WS_eFactura." + AV14Metodo), new XElement(dgi + "Datain", new XElement(dgi + "xmlData", AV9Datain.gxTpr_Xmldata))))).Save(oStream);
            }
            using ( WebResponse oResponse = oRequest.GetResponse() )
            {
               // First throws when this path is absent, and that message then becomes the result
               // like any other failure.
               AV12Dataout.gxTpr_Xmldata = XElement.Load(oResponse.GetResponseStream()).Descendants(dgi + ("WS_eFactura." + AV14Metodo + "Response")).Elements(dgi + "Dataout").Elements(dgi + "xmlData").First().Value;
            }
         }
         catch ( Exception e )
         {
            AV12Dataout.gxTpr_Xmldata = e.Message;
         }
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         AV13DGIURL = "";
         AV14Metodo = "";
         /* GeneXus formulas. */
         context.Gx_err = 0;
      }

      private short AV8Tipo ;
      private string AV10CertName ;
      private string AV11CNCertName ;
      private string AV13DGIURL ;
      private string AV14Metodo ;
      private SdtWS_eFacturaData AV9Datain ;
      private SdtWS_eFacturaData AV12Dataout ;
   }

}
