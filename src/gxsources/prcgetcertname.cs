/*
 * Looks up the certificate name stored for one company and returns it through an out parameter.
 * execute clears the output, initialize wires a one-element string buffer into the data store
 * provider, and executePrivate opens the select cursor, copies at most one row's value and closes
 * the cursor. The helper class binds the company id and, on each fetched row, writes the
 * EmpresaCertName column into that shared buffer. When no row matches, the caller receives an
 * empty string.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   public class prcgetcertname : GXProcedure
   {
      public prcgetcertname( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( long aP0_EmpresaID ,
                           out string aP1_CertName )
      {
         this.AV8EmpresaID = aP0_EmpresaID;
         // This starting empty string is what the caller gets back if no Empresa row has this id.
         this.AV9CertName = "" ;
         initialize();
         executePrivate();
         aP1_CertName=this.AV9CertName;
      }

      void executePrivate( )
      {
         /* Using cursor P000A2 */
         pr_default.execute(0, new Object[] {AV8EmpresaID});
         while ( (pr_default.getStatus(0) != 101) )
         {
            // The loop runs only while the cursor status differs from 101 and breaks after one
            // pass, so if ids are duplicated, only the first returned row is used.
            A6EmpresaCertName = P000A2_A6EmpresaCertName[0];
            AV9CertName = A6EmpresaCertName;
            /* Exiting from a For First loop. */
            break;
         }
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         // This array is the same object that getResults reaches as buf[0], so element 0 holds the
         // column value after each fetch.
         P000A2_A6EmpresaCertName = new string[] {""} ;
         A6EmpresaCertName = "";
         pr_default = new DataStoreProvider(context, new prcgetcertname__default(),
            new Object[][] {
                new Object[] {
               P000A2_A6EmpresaCertName
               }
            }
         );
         /* GeneXus formulas. */
         context.Gx_err = 0;
      }

      private long AV8EmpresaID ;
      private string AV9CertName ;
      private string A6EmpresaCertName ;
      private IDataStoreProvider pr_default ;
      private string[] P000A2_A6EmpresaCertName ;
   }

   public class prcgetcertname__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
       }
       ;
      }

      private static CursorDef[] def;
      private void cursorDefinitions( )
      {
         // def is static, so this select is defined once and shared by every helper instance.
         if ( def == null )
         {
            Object[] prmP000A2 ;
            prmP000A2 = new Object[] {
            new Object[] {"@AV8EmpresaID",SqlDbType.Decimal,18,0}
            } ;
            // The NOLOCK hint reads Empresa without taking shared locks; the row is picked by an
            // equality match on EmpresaId.
            def= new CursorDef[] {
                new CursorDef("P000A2", "SELECT [EmpresaCertName] FROM [Empresa] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaID ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP000A2,1, 0 ,false,true )
            };
         }
      }

      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         switch ( cursor )
         {
               // Column 1 of the select is EmpresaCertName, read as varchar into the buffer
               // registered in initialize.
               case 0 :
                  ((string[]) buf[0])[0] = rslt.getVarchar(1) ;
                  return;
         }
      }

      public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
      {
         switch ( cursor )
         {
               case 0 :
                  // The long id is bound to @AV8EmpresaID, which is declared as an 18-digit
                  // Decimal.
                  stmt.SetParameter(1, (long)parms[0]);
                  return;
         }
      }

   }

}
