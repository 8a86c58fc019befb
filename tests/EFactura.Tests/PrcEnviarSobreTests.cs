using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml.Linq;
using GeneXus.Programs;
using Mono.Data.Sqlite;
using Xunit;

// prcenviarsobre against the DGI stand-in on loopback, each test on a database of its own.
public class PrcEnviarSobreTests
{
   static readonly string dgiUrl = "http://127.0.0.1:" + FreePort() + "/";
   static PrcEnviarSobreTests() { DgiWebService.Start(dgiUrl); }

   /// <summary>
   /// GetTempFileName creates an empty file, which SQLite opens as an empty database.
   /// </summary>
   readonly string db = Path.GetTempFileName();

   public PrcEnviarSobreTests()
   {
      // The data layer opens the file this variable names; xUnit makes a new instance per test, so
      // each test gets its own file.
      Environment.SetEnvironmentVariable("GX_CONNECTION_DEFAULT_DATASOURCE", db);
      Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
      Sql("INSERT INTO Empresa VALUES (1, 'EMPRESA SA'); INSERT INTO Parametro VALUES ('CNCertName', 'DGI'), ('DGIURL', '" + dgiUrl + "');"
         + "INSERT INTO CFE VALUES (1, 100, 10, ''), (1, 101, 10, ''), (1, 102, 11, '')");
   }

   static int FreePort( )
   {
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
   }

   string Sql( string sql )
   {
      using ( SqliteConnection connection = new SqliteConnection("Data Source=" + db) )
      {
         connection.Open();
         // ExecuteScalar yields null for statements without rows, which Convert.ToString turns
         // into the empty string.
         return Convert.ToString(new SqliteCommand(sql, connection).ExecuteScalar());
      }
   }

   void Sobre( long sobreId, string rutReceptor, int cantCFE, int cfes, int enviado )
   {
      Sql("INSERT INTO Sobre (EmpresaId, SobreId, SobreEnviado, SobreXMLGenerado) VALUES (1, " + sobreId + ", " + enviado
         + ", '<EnvioCFE xmlns=\"http://cfe.dgi.gub.uy\"><Caratula><RutReceptor>" + rutReceptor + "</RutReceptor><CantCFE>" + cantCFE
         + "</CantCFE></Caratula>" + string.Concat(Enumerable.Repeat("<CFE/>", cfes)) + "</EnvioCFE>')");
   }

   [Fact]
   public void AcceptedEnvelopeIsSentWithDgisAnswer()
   {
      Sobre(10, "214844360018", 2, 2, 0);
      StringWriter output = new StringWriter();
      Console.SetOut(output);
      prcenviarsobre.Main(new[] { "1", "10" });
      // The expected lines are the seeded company name and the CNCertName value.
      Assert.Equal("EMPRESA SA\nDGI\n", output.ToString().Replace("\r", ""));
      XElement ack = XElement.Parse(Sql("SELECT SobreRespuestaDGI FROM Sobre"));
      Func<string, string> value = name => ack.Descendants().Single(e => e.Name.LocalName == name).Value;
      // The stored IDReceptor, token and time must be the ack's own. The time, written as
      // yyyy-MM-ddTHH:mm:ss with an offset, is compared on its first 19 characters with T as a
      // space, and SobreErrorWS must be empty.
      Assert.Equal("1|AS||" + value("IDReceptor") + "|" + value("Token") + "|" + value("Fechahora").Substring(0, 19).Replace('T', ' '),
         Sql("SELECT SobreEnviado||'|'||SobreEstado||'|'||SobreErrorWS||'|'||SobreIdReceptor||'|'||SobreConsultaParm||'|'||SobreConsultaFechaHora FROM Sobre"));
      // CFE 100 and 101 of sobre 10 take its state; 102 stays empty.
      Assert.Equal("AS,AS,", Sql("SELECT group_concat(CFESobreEstado) FROM CFE"));
   }

   [Fact]
   public void RejectedEnvelopeKeepsEachReasonOnce()
   {
      Sobre(11, "210000000011", 3, 1, 0);
      // Stored beforehand, so S02,S05 shows that an existing reason is not added twice.
      Sql("INSERT INTO SobreRechazoDGI VALUES (1, 11, 'S02', 'RUT receptor no es el de DGI')");
      new prcenviarsobre().execute(1, 11);
      // A rejected envelope still counts as sent, with IdReceptor 0 and no consultation time.
      Assert.Equal("1|BS|0|", Sql("SELECT SobreEnviado||'|'||SobreEstado||'|'||SobreIdReceptor||'|'||ifnull(SobreConsultaFechaHora, '') FROM Sobre"));
      Assert.Equal(",,BS", Sql("SELECT group_concat(CFESobreEstado) FROM CFE"));
      Assert.Equal("S02,S05", Sql("SELECT group_concat(SobreMotivo) FROM SobreRechazoDGI"));
   }

   [Fact]
   public void UnreachableDgiLeavesSobreUnsentWithTheError()
   {
      Sobre(10, "214844360018", 2, 2, 0);
      Sql("UPDATE Parametro SET ParametroValor = 'http://127.0.0.1:" + FreePort() + "/' WHERE ParametroId = 'DGIURL'");
      new prcenviarsobre().execute(1, 10);
      Assert.Equal("0|,,", Sql("SELECT SobreEnviado||'|'||SobreEstado||(SELECT group_concat(CFESobreEstado) FROM CFE) FROM Sobre"));
      // SobreErrorWS must begin with the stored answer, here the connection error text, followed
      // by -System.Xml.XmlException.
      Assert.StartsWith(Sql("SELECT SobreRespuestaDGI||'-System.Xml.XmlException' FROM Sobre"), Sql("SELECT SobreErrorWS FROM Sobre"));
      Assert.Contains("refused", Sql("SELECT SobreRespuestaDGI FROM Sobre"));
   }

   [Fact]
   public void SelfSignedDgiCertificateIsRefused()
   {
      Sobre(10, "214844360018", 2, 2, 0);
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      Sql("UPDATE Parametro SET ParametroValor = 'https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/' WHERE ParametroId = 'DGIURL'");
      // -r makes the certificate self-signed with the expected CN, so only the untrusted chain can
      // cause the refusal.
      Process.Start("makecert", "-r -n CN=DGI -p12 " + db + ".p12 dgi " + db + ".cer").WaitForExit();
      X509Certificate2 dgi = new X509Certificate2(db + ".p12", "dgi");
      Task handshake = Task.Run(() => { using ( SslStream tls = new SslStream(listener.AcceptTcpClient().GetStream()) ) tls.AuthenticateAsServer(dgi); });
      new prcenviarsobre().execute(1, 10);
      Assert.ThrowsAny<Exception>(() => handshake.Wait());
      Assert.Equal("0", Sql("SELECT SobreEnviado||'' FROM Sobre"));
   }

   [Fact]
   public void SentSobreIsLeftAlone()
   {
      // Flagged as sent beforehand: no answer is stored and the CFE states stay empty.
      Sobre(10, "214844360018", 2, 2, 1);
      new prcenviarsobre().execute(1, 10);
      Assert.Equal("1|,,", Sql("SELECT SobreEnviado||'|'||ifnull(SobreRespuestaDGI, '')||(SELECT group_concat(CFESobreEstado) FROM CFE) FROM Sobre"));
   }
}
