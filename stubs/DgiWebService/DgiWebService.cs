// Stand-in for DGI's web service WS_eFactura, not DGI's own: answers EFACRECEPCIONSOBRE with an
// ACKSobre that it computes from the EnvioCFE received. It rejects (BS) with one MotivosRechazo a
// broken rule, else accepts (AS):
//   S01  the text is no EnvioCFE
//   S02  Caratula/RutReceptor is not DGI's RUT 214844360018
//   S05  Caratula/CantCFE differs from the number of CFE
// Run: mono DgiWebService.exe http://127.0.0.1:PORT/
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

public static class DgiWebService
{
   static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", dgi = "http://dgi.gub.uy", cfe = "http://cfe.dgi.gub.uy";
   static long idReceptor;

   public static void Main( string[] args )
   {
      Start(args[0]);
      Console.WriteLine("WS_eFactura stand-in listening at " + args[0]);
      Thread.Sleep(Timeout.Infinite);
   }

   public static void Start( string prefix )
   {
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(prefix);
      listener.Start();
      new Thread(() => { while ( true ) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
   }

   static void Answer( HttpListenerContext http )
   {
      try
      {
         string envio = XElement.Load(http.Request.InputStream).Descendants(dgi + "WS_eFactura.EFACRECEPCIONSOBRE").Elements(dgi + "Datain").Elements(dgi + "xmlData").First().Value;
         XElement answer = new XElement(soap + "Envelope", new XElement(soap + "Body", new XElement(dgi + "WS_eFactura.EFACRECEPCIONSOBREResponse", new XElement(dgi + "Dataout", new XElement(dgi + "xmlData", Ack(envio).ToString())))));
         http.Response.ContentType = "text/xml; charset=utf-8";
         answer.Save(http.Response.OutputStream);
      }
      catch ( Exception e )
      {
         Console.Error.WriteLine(e.Message);
         http.Response.StatusCode = 500;
      }
      http.Response.Close();
   }

   static XElement Ack( string text )
   {
      XElement caratula = new XElement(cfe + "Caratula"), detalle = new XElement(cfe + "Detalle");
      XElement envio = null;
      try { envio = XElement.Parse(text); } catch ( System.Xml.XmlException ) { }
      if ( envio == null || envio.Name != cfe + "EnvioCFE" )
      {
         Rechazo(detalle, "S01", "Formato del archivo no es el indicado");
      }
      else
      {
         XElement envioCaratula = envio.Element(cfe + "Caratula");
         if ( (string)envioCaratula?.Element(cfe + "RutReceptor") != "214844360018" ) Rechazo(detalle, "S02", "RUT receptor no es el de DGI");
         if ( (string)envioCaratula?.Element(cfe + "CantCFE") != envio.Elements(cfe + "CFE").Count().ToString() ) Rechazo(detalle, "S05", "No coinciden cantidad CFE de caratula y contenido");
      }
      if ( detalle.HasElements )
      {
         detalle.AddFirst(new XElement(cfe + "Estado", "BS"));
      }
      else
      {
         caratula.Add(new XElement(cfe + "IDReceptor", Interlocked.Increment(ref idReceptor)));
         detalle.Add(new XElement(cfe + "Estado", "AS"), new XElement(cfe + "ParamConsulta",
            new XElement(cfe + "Token", Guid.NewGuid().ToString("N")),
            new XElement(cfe + "Fechahora", DateTimeOffset.Now.AddMinutes(10).ToString("yyyy-MM-ddTHH:mm:sszzz"))));
      }
      return new XElement(cfe + "ACKSobre", caratula, detalle);
   }

   static void Rechazo( XElement detalle, string motivo, string glosa )
   {
      detalle.Add(new XElement(cfe + "MotivosRechazo", new XElement(cfe + "Motivo", motivo), new XElement(cfe + "Glosa", glosa)));
   }
}
