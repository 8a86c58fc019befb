/*
 * Sends one unsent envelope (a row of the Sobre table) for a given company to the DGI web service
 * and stores the reply on that row. executePrivate reads the row under an update lock and sends
 * its stored XML with the certificate names fetched by helper procedures. It parses the reply into
 * an acknowledgement object, then sets the sent flag, state and reply fields and writes them back
 * with an UPDATE. For state "BS", S1150 also inserts the rejection reasons that are not yet
 * stored. The helper class below holds the four SQL statements, addressed by cursor index 0 to 3,
 * and cleanup commits everything at the end.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Web;
using System.Web;
using System.Web.UI;
using GeneXus.XML;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Search;
namespace GeneXus.Programs {
   public class prcenviarsobre : GXProcedure
   {
      /// <summary>
      /// Used when called from another procedure: it shares the caller's context, and so its
      /// connections and commit scope. IsMain false keeps cleanup from closing the caller's
      /// connections.
      /// </summary>
      public prcenviarsobre( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      /// <summary>
      /// Standalone constructor: it builds its own context and loads the data stores. IsMain true
      /// makes cleanup close the connections it opened.
      /// </summary>
      public prcenviarsobre( )
      {
         context = new GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("GeneXusXEv2");
      }

      /// <summary>
      /// Command-line entry: args[0] is the company id and args[1] is the envelope id, both parsed
      /// with long.Parse, which throws on missing or non-numeric input. It prints every collected
      /// message, including the certificate names added during the run, and returns 0 whatever the
      /// outcome.
      /// </summary>
      public static int Main( string[] args )
      {
         prcenviarsobre objprcenviarsobre = new prcenviarsobre();
         objprcenviarsobre.execute(long.Parse(args[0]), long.Parse(args[1]));
         foreach ( string sMessage in objprcenviarsobre.GX_msglist )
         {
            Console.WriteLine(sMessage);
         }
         return 0;
      }

      public void release( )
      {
      }

      /// <summary>
      /// initialize must run before executePrivate because it creates the cursor buffers and
      /// pr_default that executePrivate uses.
      /// </summary>
      public void execute( long aP0_EmpresaID ,
                           long aP1_SobreId )
      {
         this.AV9EmpresaID = aP0_EmpresaID;
         this.AV11SobreId = aP1_SobreId;
         initialize();
         executePrivate();
      }

      /// <summary>
      /// A new instance carries the ids and runs on a thread-pool thread, so the call returns at
      /// once without waiting for the send or the database update.
      /// </summary>
      public void executeSubmit( long aP0_EmpresaID ,
                                 long aP1_SobreId )
      {
         prcenviarsobre objprcenviarsobre;
         objprcenviarsobre = new prcenviarsobre();
         objprcenviarsobre.AV9EmpresaID = aP0_EmpresaID;
         objprcenviarsobre.AV11SobreId = aP1_SobreId;
         objprcenviarsobre.context.SetSubmitInitialConfig(context);
         objprcenviarsobre.initialize();
         System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(executePrivateCatch),objprcenviarsobre);
      }

      /// <summary>
      /// Any exception from the queued run is written to the event log under "Design" and then
      /// thrown again.
      /// </summary>
      private void executePrivateCatch( Object stateInfo )
      {
         try
         {
            ((prcenviarsobre)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      void executePrivate( )
      {
         /* Using cursor P00092 */
         pr_default.execute(0, new Object[] {AV9EmpresaID, AV11SobreId});
         // Status 101 means no more rows. The break at the end makes this run at most once. If no
         // row matches, because the envelope does not exist or is already sent, nothing is sent
         // and only cleanup runs.
         while ( (pr_default.getStatus(0) != 101) )
         {
            // Copies the one-element buffers that getResults case 0 filled into the working
            // attributes, which the UPDATE below writes back.
            A202SobreEnviado = P00092_A202SobreEnviado[0];
            A157SobreId = P00092_A157SobreId[0];
            A1EmpresaId = P00092_A1EmpresaId[0];
            A195SobreXMLGenerado = P00092_A195SobreXMLGenerado[0];
            A229SobreErrorWS = P00092_A229SobreErrorWS[0];
            A204SobreRespuestaDGI = P00092_A204SobreRespuestaDGI[0];
            A210SobreEstado = P00092_A210SobreEstado[0];
            A197SobreIdReceptor = P00092_A197SobreIdReceptor[0];
            A198SobreConsultaParm = P00092_A198SobreConsultaParm[0];
            A199SobreConsultaFechaHora = P00092_A199SobreConsultaFechaHora[0];
            // The request body is the XML already stored on the row.
            AV15WS_eFacturaData.gxTpr_Xmldata = A195SobreXMLGenerado;
            new prcgetcertname(context ).execute(  AV9EmpresaID, out  AV14CertName) ;
            new prcgetparm(context ).execute(  "CNCertName", out  AV17CNCertName) ;
            GX_msglist.addItem(AV14CertName);
            GX_msglist.addItem(AV17CNCertName);
            // The reply object is filled by calldgiwebservice. All later state decisions come from
            // parsing its Xmldata.
            new calldgiwebservice(context ).execute(  1,  AV15WS_eFacturaData,  AV14CertName,  AV17CNCertName, out  AV16WS_eFacturaDataResult) ;
            // The error is cleared first, so a reply that parses stores an empty error. A parse
            // failure stores the raw reply, then "-", then the exception text, and execution
            // continues with the acknowledgement object as it stands.
            A229SobreErrorWS = "";
            try
            {
               AV13ACKSobre.FromXml(AV16WS_eFacturaDataResult.gxTpr_Xmldata, "");
            }
            catch (Exception e )
            {
               AV19SobreErrorWS = e.ToString();
               A229SobreErrorWS = AV16WS_eFacturaDataResult.gxTpr_Xmldata + "-" + AV19SobreErrorWS;
            }
            // The raw reply is stored whether or not it parsed.
            A204SobreRespuestaDGI = AV16WS_eFacturaDataResult.gxTpr_Xmldata;
            // On "AS", the external state procedure is called first. Then the row is marked sent,
            // and the receptor id, the query token and the query date-time from the reply are
            // kept. prcstringdgiafecha converts the date-time from its text form.
            if ( StringUtil.StrCmp(AV13ACKSobre.gxTpr_Detalle.gxTpr_Estado, "AS") == 0 )
            {
               new prccfeactualizasobreestado(context ).execute(  A1EmpresaId,  A157SobreId,  "AS") ;
               A202SobreEnviado = true;
               A210SobreEstado = "AS";
               A197SobreIdReceptor = AV13ACKSobre.gxTpr_Caratula.gxTpr_Idreceptor;
               A198SobreConsultaParm = AV13ACKSobre.gxTpr_Detalle.gxTpr_Paramconsulta.gxTpr_Token;
               new prcstringdgiafecha(context ).execute(  AV13ACKSobre.gxTpr_Detalle.gxTpr_Paramconsulta.gxTpr_Fechahora, out  A199SobreConsultaFechaHora) ;
            }
            // On "BS", the row is marked sent with state BS, and the rejection reasons are
            // recorded. With any other state, SobreEnviado keeps the value read (false, by the
            // SELECT filter), so a later run selects this row again. Only the error and reply
            // columns change in that case.
            if ( StringUtil.StrCmp(AV13ACKSobre.gxTpr_Detalle.gxTpr_Estado, "BS") == 0 )
            {
               new prccfeactualizasobreestado(context ).execute(  A1EmpresaId,  A157SobreId,  "BS") ;
               A202SobreEnviado = true;
               A210SobreEstado = "BS";
               /* Execute user subroutine: 'DATOSRESPUESTA.DGI.SOBRE.BS' */
               S1150 ();
               if ( returnInSub )
               {
                  pr_default.close(0);
                  cleanup();
                  return;
               }
            }
            /* Using cursor P00093 */
            pr_default.execute(1, new Object[] {A202SobreEnviado, A229SobreErrorWS, A204SobreRespuestaDGI, A210SobreEstado, A197SobreIdReceptor, A198SobreConsultaParm, A199SobreConsultaFechaHora, A1EmpresaId, A157SobreId});
            pr_default.close(1);
            // Marks Sobre as changed so that smart-cache readers do not serve stale rows.
            dsDefault.SmartCacheProvider.SetUpdated("Sobre");
            /* Exiting from a For First loop. */
            break;
         }
         // Reached both after the update and when no row was found. cleanup then commits.
         pr_default.close(0);
         cleanup();
      }

      /// <summary>
      /// Walks the rejection reasons 1-based, from 1 to Count, so an empty list does nothing. For
      /// each reason, P00094 checks whether that motive is already stored for this envelope, and
      /// AV24GXLvl52 becomes 1 if so. Only missing motives are inserted, so a repeated reply adds
      /// no duplicates. Example: if the reply lists motives A and B and A is already stored, only B
      /// is inserted.
      /// </summary>
      protected void S1150( )
      {
         /* 'DATOSRESPUESTA.DGI.SOBRE.BS' Routine */
         AV23GXV1 = 1;
         while ( AV23GXV1 <= AV13ACKSobre.gxTpr_Detalle.gxTpr_Motivosrechazo.Count )
         {
            AV12ACKMotivosRechazoCF = ((SdtACKMotivosRechazoCF)AV13ACKSobre.gxTpr_Detalle.gxTpr_Motivosrechazo.Item(AV23GXV1));
            AV24GXLvl52 = 0;
            /* Using cursor P00094 */
            pr_default.execute(2, new Object[] {AV9EmpresaID, AV11SobreId, AV12ACKMotivosRechazoCF.gxTpr_Motivo});
            while ( (pr_default.getStatus(2) != 101) )
            {
               A205SobreMotivo = P00094_A205SobreMotivo[0];
               A157SobreId = P00094_A157SobreId[0];
               A1EmpresaId = P00094_A1EmpresaId[0];
               AV24GXLvl52 = 1;
               /* Exiting from a For First loop. */
               break;
            }
            pr_default.close(2);
            if ( AV24GXLvl52 == 0 )
            {
               A1EmpresaId = AV9EmpresaID;
               A157SobreId = AV11SobreId;
               A205SobreMotivo = AV12ACKMotivosRechazoCF.gxTpr_Motivo;
               A206SobreGlosa = AV12ACKMotivosRechazoCF.gxTpr_Glosa;
               /* Using cursor P00095 */
               pr_default.execute(3, new Object[] {A1EmpresaId, A157SobreId, A205SobreMotivo, A206SobreGlosa});
               pr_default.close(3);
               dsDefault.SmartCacheProvider.SetUpdated("SobreRechazoDGI");
               // The status is read after the insert. A status of 1 sets Gx_err to 1 with the
               // GXM_noupdate message, and any other status clears both. The loop goes on to the
               // next reason either way.
               if ( (pr_default.getStatus(3) == 1) )
               {
                  context.Gx_err = 1;
                  Gx_emsg = context.GetMessage( "GXM_noupdate", "");
               }
               else
               {
                  context.Gx_err = 0;
                  Gx_emsg = "";
               }
            }
            AV23GXV1 = AV23GXV1+1;
         }
      }

      /// <summary>
      /// The single commit makes the Sobre update and the rejection inserts durable together, and
      /// it releases the UPDLOCK taken by P00092. Connections are closed only when this procedure
      /// created its own context.
      /// </summary>
      public void cleanup( )
      {
         context.CommitDataStores("prcEnviarSobre");
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Each one-element array is an output buffer that getResults writes into. The Object[][]
      /// groups must line up with the cursor indexes: group 0 holds the ten P00092 buffers in
      /// SELECT column order, group 2 holds the three P00094 buffers, and groups 1 and 3 are empty
      /// because UPDATE and INSERT return no columns.
      /// </summary>
      public override void initialize( )
      {
         P00092_A202SobreEnviado = new bool[] {false} ;
         P00092_A157SobreId = new long[1] ;
         P00092_A1EmpresaId = new long[1] ;
         P00092_A195SobreXMLGenerado = new string[] {""} ;
         P00092_A229SobreErrorWS = new string[] {""} ;
         P00092_A204SobreRespuestaDGI = new string[] {""} ;
         P00092_A210SobreEstado = new string[] {""} ;
         P00092_A197SobreIdReceptor = new long[1] ;
         P00092_A198SobreConsultaParm = new string[] {""} ;
         P00092_A199SobreConsultaFechaHora = new DateTime[] {DateTime.MinValue} ;
         A195SobreXMLGenerado = "";
         A229SobreErrorWS = "";
         A204SobreRespuestaDGI = "";
         A210SobreEstado = "";
         A198SobreConsultaParm = "";
         A199SobreConsultaFechaHora = DateTime.MinValue;
         AV15WS_eFacturaData = new SdtWS_eFacturaData(context);
         AV14CertName = "";
         AV17CNCertName = "";
         AV16WS_eFacturaDataResult = new SdtWS_eFacturaData(context);
         AV13ACKSobre = new SdtACKSobre(context);
         AV19SobreErrorWS = "";
         AV12ACKMotivosRechazoCF = new SdtACKMotivosRechazoCF(context);
         P00094_A205SobreMotivo = new string[] {""} ;
         P00094_A157SobreId = new long[1] ;
         P00094_A1EmpresaId = new long[1] ;
         A205SobreMotivo = "";
         A206SobreGlosa = "";
         Gx_emsg = "";
         pr_default = new DataStoreProvider(context, new prcenviarsobre__default(),
            new Object[][] {
                new Object[] {
               P00092_A202SobreEnviado, P00092_A157SobreId, P00092_A1EmpresaId, P00092_A195SobreXMLGenerado, P00092_A229SobreErrorWS, P00092_A204SobreRespuestaDGI, P00092_A210SobreEstado, P00092_A197SobreIdReceptor, P00092_A198SobreConsultaParm, P00092_A199SobreConsultaFechaHora
               }
               , new Object[] {
               }
               , new Object[] {
               P00094_A205SobreMotivo, P00094_A157SobreId, P00094_A1EmpresaId
               }
               , new Object[] {
               }
            }
         );
         /* GeneXus formulas. */
         context.Gx_err = 0;
      }

      /// <summary>
      /// Set to 1 when P00094 finds the current motive, and reset to 0 before each lookup.
      /// </summary>
      private short AV24GXLvl52 ;
      /// <summary>
      /// 1-based position in the rejection-reason list that S1150 walks.
      /// </summary>
      private int AV23GXV1 ;
      private long AV9EmpresaID ;
      private long AV11SobreId ;
      private long A157SobreId ;
      private long A1EmpresaId ;
      private long A197SobreIdReceptor ;
      private string A210SobreEstado ;
      private string Gx_emsg ;
      private DateTime A199SobreConsultaFechaHora ;
      private bool A202SobreEnviado ;
      private bool returnInSub ;
      private string A195SobreXMLGenerado ;
      private string A204SobreRespuestaDGI ;
      private string A229SobreErrorWS ;
      private string A198SobreConsultaParm ;
      private string AV14CertName ;
      private string AV17CNCertName ;
      private string AV19SobreErrorWS ;
      private string A205SobreMotivo ;
      private string A206SobreGlosa ;
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      private bool[] P00092_A202SobreEnviado ;
      private long[] P00092_A157SobreId ;
      private long[] P00092_A1EmpresaId ;
      private string[] P00092_A195SobreXMLGenerado ;
      private string[] P00092_A229SobreErrorWS ;
      private string[] P00092_A204SobreRespuestaDGI ;
      private string[] P00092_A210SobreEstado ;
      private long[] P00092_A197SobreIdReceptor ;
      private string[] P00092_A198SobreConsultaParm ;
      private DateTime[] P00092_A199SobreConsultaFechaHora ;
      private string[] P00094_A205SobreMotivo ;
      private long[] P00094_A157SobreId ;
      private long[] P00094_A1EmpresaId ;
      private SdtACKMotivosRechazoCF AV12ACKMotivosRechazoCF ;
      private SdtACKSobre AV13ACKSobre ;
      private SdtWS_eFacturaData AV15WS_eFacturaData ;
      private SdtWS_eFacturaData AV16WS_eFacturaDataResult ;
   }

   /// <summary>
   /// Supplies the SQL text, parameter metadata and the mapping of rows and parameters for the four
   /// cursors that prcenviarsobre runs through pr_default.
   /// </summary>
   public class prcenviarsobre__default : DataStoreHelperBase, IDataStoreHelper
   {
      /// <summary>
      /// The array order fixes the cursor indexes used by pr_default.execute: the SELECTs use
      /// ForEachCursor, and the UPDATE and INSERT use UpdateCursor.
      /// </summary>
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new UpdateCursor(def[1])
         ,new ForEachCursor(def[2])
         ,new UpdateCursor(def[3])
       }
       ;
      }

      /// <summary>
      /// Built on first use and then shared by all instances, because the field is static.
      /// </summary>
      private static CursorDef[] def;
      private void cursorDefinitions( )
      {
         if ( def == null )
         {
            // Each entry gives the parameter name, SQL type, length and scale. The company id is
            // Decimal(18) and the envelope id is Decimal(10), the same in every statement.
            Object[] prmP00092 ;
            prmP00092 = new Object[] {
            new Object[] {"@AV9EmpresaID",SqlDbType.Decimal,18,0} ,
            new Object[] {"@AV11SobreId",SqlDbType.Decimal,10,0}
            } ;
            Object[] prmP00093 ;
            prmP00093 = new Object[] {
            new Object[] {"@SobreEnviado",SqlDbType.Bit,4,0} ,
            new Object[] {"@SobreErrorWS",SqlDbType.VarChar,2000,0} ,
            new Object[] {"@SobreRespuestaDGI",SqlDbType.VarChar,2097152,0} ,
            new Object[] {"@SobreEstado",SqlDbType.Char,2,0} ,
            new Object[] {"@SobreIdReceptor",SqlDbType.Decimal,10,0} ,
            new Object[] {"@SobreConsultaParm",SqlDbType.VarChar,200,0} ,
            new Object[] {"@SobreConsultaFechaHora",SqlDbType.DateTime,8,5} ,
            new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
            new Object[] {"@SobreId",SqlDbType.Decimal,10,0}
            } ;
            Object[] prmP00094 ;
            prmP00094 = new Object[] {
            new Object[] {"@AV9EmpresaID",SqlDbType.Decimal,18,0} ,
            new Object[] {"@AV11SobreId",SqlDbType.Decimal,10,0} ,
            new Object[] {"@AV12ACKM_1Motivo",SqlDbType.VarChar,3,0}
            } ;
            Object[] prmP00095 ;
            prmP00095 = new Object[] {
            new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
            new Object[] {"@SobreId",SqlDbType.Decimal,10,0} ,
            new Object[] {"@SobreMotivo",SqlDbType.VarChar,500,0} ,
            new Object[] {"@SobreGlosa",SqlDbType.VarChar,500,0}
            } ;
            // P00092 reads with UPDLOCK and filters on SobreEnviado = 0, so a sent envelope is
            // skipped and the row stays locked until the commit. P00094 is a NOLOCK existence
            // check on company, envelope and motive.
            def= new CursorDef[] {
                new CursorDef("P00092", "SELECT [SobreEnviado], [SobreId], [EmpresaId], [SobreXMLGenerado], [SobreErrorWS], [SobreRespuestaDGI], [SobreEstado], [SobreIdReceptor], [SobreConsultaParm], [SobreConsultaFechaHora] FROM [Sobre] WITH (UPDLOCK) WHERE ([EmpresaId] = @AV9EmpresaID and [SobreId] = @AV11SobreId) AND ([SobreEnviado] = 0) ORDER BY [EmpresaId], [SobreId] ",true, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00092,1, 0 ,true,true )
               ,new CursorDef("P00093", "UPDATE [Sobre] SET [SobreEnviado]=@SobreEnviado, [SobreErrorWS]=@SobreErrorWS, [SobreRespuestaDGI]=@SobreRespuestaDGI, [SobreEstado]=@SobreEstado, [SobreIdReceptor]=@SobreIdReceptor, [SobreConsultaParm]=@SobreConsultaParm, [SobreConsultaFechaHora]=@SobreConsultaFechaHora  WHERE [EmpresaId] = @EmpresaId AND [SobreId] = @SobreId", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK,prmP00093)
               ,new CursorDef("P00094", "SELECT [SobreMotivo], [SobreId], [EmpresaId] FROM [SobreRechazoDGI] WITH (NOLOCK) WHERE [EmpresaId] = @AV9EmpresaID and [SobreId] = @AV11SobreId and [SobreMotivo] = @AV12ACKM_1Motivo ORDER BY [EmpresaId], [SobreId], [SobreMotivo] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00094,1, 0 ,false,true )
               ,new CursorDef("P00095", "INSERT INTO [SobreRechazoDGI] ([EmpresaId], [SobreId], [SobreMotivo], [SobreGlosa]) VALUES (@EmpresaId, @SobreId, @SobreMotivo, @SobreGlosa)", GxErrorMask.GX_NOMASK,prmP00095)
            };
         }
      }

      /// <summary>
      /// Column numbers are 1-based in SELECT order, and buf holds the arrays that initialize
      /// registered for that cursor. For example, getString(7, 2) reads the two-character state
      /// into buf[6].
      /// </summary>
      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         switch ( cursor )
         {
               case 0 :
                  ((bool[]) buf[0])[0] = rslt.getBool(1) ;
                  ((long[]) buf[1])[0] = rslt.getLong(2) ;
                  ((long[]) buf[2])[0] = rslt.getLong(3) ;
                  ((string[]) buf[3])[0] = rslt.getLongVarchar(4) ;
                  ((string[]) buf[4])[0] = rslt.getVarchar(5) ;
                  ((string[]) buf[5])[0] = rslt.getLongVarchar(6) ;
                  ((string[]) buf[6])[0] = rslt.getString(7, 2) ;
                  ((long[]) buf[7])[0] = rslt.getLong(8) ;
                  ((string[]) buf[8])[0] = rslt.getVarchar(9) ;
                  ((DateTime[]) buf[9])[0] = rslt.getGXDateTime(10) ;
                  return;
               case 2 :
                  ((string[]) buf[0])[0] = rslt.getVarchar(1) ;
                  ((long[]) buf[1])[0] = rslt.getLong(2) ;
                  ((long[]) buf[2])[0] = rslt.getLong(3) ;
                  return;
         }
      }

      /// <summary>
      /// Positions follow the @ placeholders of each statement in order, and parms is the array
      /// passed to pr_default.execute for that cursor.
      /// </summary>
      public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
      {
         switch ( cursor )
         {
               case 0 :
                  stmt.SetParameter(1, (long)parms[0]);
                  stmt.SetParameter(2, (long)parms[1]);
                  return;
               case 1 :
                  stmt.SetParameter(1, (bool)parms[0]);
                  stmt.SetParameter(2, (string)parms[1]);
                  stmt.SetParameter(3, (string)parms[2]);
                  stmt.SetParameter(4, (string)parms[3]);
                  stmt.SetParameter(5, (long)parms[4]);
                  stmt.SetParameter(6, (string)parms[5]);
                  // The date-time is bound with the dedicated setter, so it is not sent as a plain
                  // value.
                  stmt.SetParameterDatetime(7, (DateTime)parms[6]);
                  stmt.SetParameter(8, (long)parms[7]);
                  stmt.SetParameter(9, (long)parms[8]);
                  return;
               case 2 :
                  stmt.SetParameter(1, (long)parms[0]);
                  stmt.SetParameter(2, (long)parms[1]);
                  stmt.SetParameter(3, (string)parms[2]);
                  return;
               case 3 :
                  stmt.SetParameter(1, (long)parms[0]);
                  stmt.SetParameter(2, (long)parms[1]);
                  stmt.SetParameter(3, (string)parms[2]);
                  stmt.SetParameter(4, (string)parms[3]);
                  return;
         }
      }

   }

}
