/*
 * Converts a date-time string from the DGI reply into a DateTime by reading fixed character
 * positions, with no format parsing. It can run inside a caller's context, with execute or
 * executeUdp, or in its own context. The result starts at DateTime.MinValue and is returned
 * through the out parameter or as the return value.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Web;
using System.Web;
using System.Web.UI;
using GeneXus.XML;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   public class prcstringdgiafecha : GXProcedure
   {
      public prcstringdgiafecha( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public prcstringdgiafecha( )
      {
         context = new GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("GeneXusXEv2");
      }

      public void release( )
      {
      }

      /// <summary>
      /// The output starts at MinValue and is replaced by the value built in executePrivate.
      /// </summary>
      public void execute( String aP0_fechaHoraString ,
                           out DateTime aP1_FechaHora )
      {
         this.AV8fechaHoraString = aP0_fechaHoraString;
         this.AV9FechaHora = DateTime.MinValue ;
         initialize();
         executePrivate();
         aP1_FechaHora=this.AV9FechaHora;
      }

      /// <summary>
      /// Returns the same value as execute's out parameter, for use in expressions.
      /// </summary>
      public DateTime executeUdp( String aP0_fechaHoraString )
      {
         execute(aP0_fechaHoraString, out aP1_FechaHora);
         return AV9FechaHora ;
      }

      /// <summary>
      /// Runs the conversion on a thread-pool thread with a fresh instance and returns without
      /// waiting for it.
      /// </summary>
      public void executeSubmit( String aP0_fechaHoraString ,
                                 out DateTime aP1_FechaHora )
      {
         prcstringdgiafecha objprcstringdgiafecha;
         objprcstringdgiafecha = new prcstringdgiafecha();
         objprcstringdgiafecha.AV8fechaHoraString = aP0_fechaHoraString;
         objprcstringdgiafecha.AV9FechaHora = DateTime.MinValue ;
         objprcstringdgiafecha.context.SetSubmitInitialConfig(context);
         objprcstringdgiafecha.initialize();
         System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(executePrivateCatch),objprcstringdgiafecha);
         aP1_FechaHora=this.AV9FechaHora;
      }

      private void executePrivateCatch( Object stateInfo )
      {
         try
         {
            ((prcstringdgiafecha)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      void executePrivate( )
      {
         // The 1-based substrings are taken at 1–4 (year), 6–7 (month), 9–10 (day), 12–13 (hour),
         // 15–16 (minute) and 18–19 (second). So for the shape "YYYY-MM-DDThh:mm:ss", the
         // separators at positions 5, 8, 11, 14 and 17 are ignored. Each part is read with
         // NumberUtil.Val and cast to short before YMDHMSToT builds the value.
         AV9FechaHora = context.localUtil.YMDHMSToT( (short)(NumberUtil.Val( StringUtil.Substring( AV8fechaHoraString, 1, 4), ".")), (short)(NumberUtil.Val( StringUtil.Substring( AV8fechaHoraString, 6, 2), ".")), (short)(NumberUtil.Val( StringUtil.Substring( AV8fechaHoraString, 9, 2), ".")), (short)(NumberUtil.Val( StringUtil.Substring( AV8fechaHoraString, 12, 2), ".")), (short)(NumberUtil.Val( StringUtil.Substring( AV8fechaHoraString, 15, 2), ".")), (short)(NumberUtil.Val( StringUtil.Substring( AV8fechaHoraString, 18, 2), "."))) ;
         cleanup();
      }

      /// <summary>
      /// Connections are closed only when this instance created its own context.
      /// </summary>
      public void cleanup( )
      {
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

      public override void initialize( )
      {
         /* GeneXus formulas. */
         context.Gx_err = 0;
      }

      private string AV8fechaHoraString ;
      private DateTime AV9FechaHora ;
      private DateTime aP1_FechaHora ;
   }

}
