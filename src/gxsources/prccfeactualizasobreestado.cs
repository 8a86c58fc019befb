/*
 * Sets the CFESobreEstado column of every CFE row matching a company id and a sobre id to the
 * given state code. execute stores the three arguments in fields, initialize builds the data store
 * provider around the helper class, and executePrivate runs the single update cursor, marks CFE as
 * changed in the default store's smart cache, then exits. The helper class supplies the SQL and
 * binds the arguments by position. When no row matches, nothing changes, and the code does not
 * check the affected-row count.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   public class prccfeactualizasobreestado : GXProcedure
   {
      public prccfeactualizasobreestado( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         // Kept so that executePrivate can mark the CFE table as updated in this store's smart
         // cache after the write.
         dsDefault = context.GetDataStore("Default");
      }

      public void execute( long aP0_EmpresaId ,
                           long aP1_SobreId ,
                           string aP2_Estado )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9SobreId = aP1_SobreId;
         this.AV10Estado = aP2_Estado;
         // Order matters: the fields must be set before initialize runs, and initialize must
         // create pr_default before executePrivate uses it.
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         /* Optimized UPDATE. */
         /* Using cursor P000C2 */
         pr_default.execute(0, new Object[] {AV10Estado, AV8EmpresaId, AV9SobreId});
         pr_default.close(0);
         // Marks CFE as changed in the smart cache only after the update cursor has been closed.
         dsDefault.SmartCacheProvider.SetUpdated("CFE");
         /* End optimized UPDATE. */
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         // A new provider is built on each execute call; the inner empty array means the update
         // cursor has no result buffers to fill.
         pr_default = new DataStoreProvider(context, new prccfeactualizasobreestado__default(),
            new Object[][] {
                new Object[] {
               }
            }
         );
         /* GeneXus formulas. */
         context.Gx_err = 0;
      }

      private long AV8EmpresaId ;
      private long AV9SobreId ;
      private string AV10Estado ;
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
   }

   public class prccfeactualizasobreestado__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new UpdateCursor(def[0])
       }
       ;
      }

      private static CursorDef[] def;
      private void cursorDefinitions( )
      {
         // def is static, so the cursor definition is built on the first getCursors call and
         // reused by every later instance.
         if ( def == null )
         {
            Object[] prmP000C2 ;
            prmP000C2 = new Object[] {
            new Object[] {"@CFESobreEstado",SqlDbType.Char,2,0} ,
            new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0} ,
            new Object[] {"@AV9SobreId",SqlDbType.Decimal,10,0}
            } ;
            def= new CursorDef[] {
                new CursorDef("P000C2", "UPDATE [CFE] SET [CFESobreEstado]=@CFESobreEstado  WHERE [EmpresaId] = @AV8EmpresaId and [SobreId] = @AV9SobreId", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK,prmP000C2)
            };
         }
      }

      /// <summary>
      /// Empty because the update cursor returns no columns to copy back.
      /// </summary>
      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
      }

      public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
      {
         switch ( cursor )
         {
               case 0 :
                  // Position 1 is the new state (@CFESobreEstado, a two-character Char), 2 is the
                  // company id and 3 is the sobre id (a Decimal of precision 10), matching the
                  // order of the object array built in executePrivate.
                  stmt.SetParameter(1, (string)parms[0]);
                  stmt.SetParameter(2, (long)parms[1]);
                  stmt.SetParameter(3, (long)parms[2]);
                  return;
         }
      }

   }

}
