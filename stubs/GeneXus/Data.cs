// Stand-in for the GeneXus runtime's data layer, not GeneXus's own, written from this project's
// callers: data store "Default" is a SQLite file in place of SQL Server, and the cursors' SQL
// runs there as written, less SQL Server's table hints.
using System;
using Mono.Data.Sqlite;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier.ADO;

namespace GeneXus.Data
{
   public interface IGxDataStore
   {
      SmartCacheProvider SmartCacheProvider { get; }
   }

   // No query cache here, so no table is ever stale.
   public class SmartCacheProvider
   {
      public void SetUpdated( string table ) { }
   }
}

namespace GeneXus.Data.NTier.ADO
{
   // One connection, in one transaction at a time, opened on first use.
   public class GxDataStore : IGxDataStore
   {
      string file;
      SqliteConnection connection;
      SqliteTransaction transaction;
      public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();

      public GxDataStore( string file ) { this.file = file; }

      internal SqliteCommand NewCommand( string sql )
      {
         if ( connection == null )
         {
            connection = new SqliteConnection("Data Source=" + file);
            connection.Open();
         }
         if ( transaction == null ) transaction = connection.BeginTransaction();
         return new SqliteCommand(sql, connection, transaction);
      }

      internal void Commit( )
      {
         if ( transaction != null ) transaction.Commit();
         transaction = null;
      }

      internal void Close( )
      {
         if ( connection != null ) connection.Close();
         connection = null;
         transaction = null;
      }
   }
}

namespace GeneXus.Data.NTier
{
   public enum GxErrorMask { GX_NOMASK = 0, GX_MASKLOOPLOCK = 1 }

   public static class DataStoreUtil
   {
      // Data store "Default" is the SQLite file that the setting GX_CONNECTION_DEFAULT_DATASOURCE names.
      public static void LoadDataStores( IGxContext context )
      {
         ((GxContext)context).dataStores["Default"] = new GxDataStore(Environment.GetEnvironmentVariable("GX_CONNECTION_DEFAULT_DATASOURCE"));
      }
   }

   public class CursorDef
   {
      internal string stmt;
      internal object[] parmDefs;

      // The options past the statement tune SQL Server; SQLite has no use for them.
      public CursorDef( string name, string stmt, bool forUpdate, GxErrorMask errorMask, bool option1, IDataStoreHelper helper, object[] parmDefs, int fetchSize, int option2, bool option3, bool option4 ) : this(name, stmt, errorMask, parmDefs)
      {
      }

      public CursorDef( string name, string stmt, GxErrorMask errorMask, object[] parmDefs )
      {
         this.stmt = stmt.Replace(" WITH (UPDLOCK)", "").Replace(" WITH (NOLOCK)", "");
         this.parmDefs = parmDefs;
      }
   }

   public interface ICursor { }

   public abstract class Cursor : ICursor
   {
      internal CursorDef def;
      protected Cursor( CursorDef def ) { this.def = def; }
   }

   public class ForEachCursor : Cursor
   {
      public ForEachCursor( CursorDef def ) : base(def) { }
   }

   public class UpdateCursor : Cursor
   {
      public UpdateCursor( CursorDef def ) : base(def) { }
   }

   public interface IDataStoreHelper
   {
      ICursor[] getCursors( );
      void getResults( int cursor, IFieldGetter rslt, object[] buf );
      void setParameters( int cursor, IFieldSetter stmt, object[] parms );
   }

   public abstract class DataStoreHelperBase { }

   public interface IFieldGetter
   {
      bool getBool( int column );
      long getLong( int column );
      string getVarchar( int column );
      string getLongVarchar( int column );
      string getString( int column, int length );
      DateTime getGXDateTime( int column );
   }

   public interface IFieldSetter
   {
      void SetParameter( int index, long value );
      void SetParameter( int index, string value );
      void SetParameter( int index, bool value );
      void SetParameterDatetime( int index, DateTime value );
   }

   public interface IDataStoreProvider
   {
      void execute( int cursor, object[] parms );
      int getStatus( int cursor );
      void close( int cursor );
   }

   // Status: 0 after a row, 101 when there is none, 1 when an insert meets an existing key.
   public class DataStoreProvider : IDataStoreProvider
   {
      IGxContext context;
      IDataStoreHelper helper;
      ICursor[] cursors;
      object[][] buffers;
      int[] status;

      public DataStoreProvider( IGxContext context, IDataStoreHelper helper, object[][] buffers )
      {
         this.context = context;
         this.helper = helper;
         this.buffers = buffers;
         cursors = helper.getCursors();
         status = new int[cursors.Length];
      }

      // The generated loops read one row (For First), so that row is fetched here.
      public void execute( int cursor, object[] parms )
      {
         CursorDef def = ((Cursor)cursors[cursor]).def;
         using ( SqliteCommand cmd = ((GxDataStore)context.GetDataStore("Default")).NewCommand(def.stmt) )
         {
            Fields fields = new Fields(cmd, def.parmDefs);
            helper.setParameters(cursor, fields, parms);
            if ( cursors[cursor] is UpdateCursor )
            {
               try { cmd.ExecuteNonQuery(); status[cursor] = 0; }
               catch ( SqliteException e ) when ( e.ErrorCode == SQLiteErrorCode.Constraint ) { status[cursor] = 1; }
               return;
            }
            using ( fields.reader = cmd.ExecuteReader() )
            {
               status[cursor] = fields.reader.Read() ? 0 : 101;
               if ( status[cursor] == 0 ) helper.getResults(cursor, fields, buffers[cursor]);
            }
         }
      }

      public int getStatus( int cursor ) { return status[cursor]; }

      // Nothing stays open after execute; the status is kept.
      public void close( int cursor ) { }
   }

   // Parameter i is the i-th name of the cursor's parameter list; column i is the i-th selected.
   class Fields : IFieldGetter, IFieldSetter
   {
      SqliteCommand cmd;
      object[] parmDefs;
      internal SqliteDataReader reader;

      internal Fields( SqliteCommand cmd, object[] parmDefs )
      {
         this.cmd = cmd;
         this.parmDefs = parmDefs;
      }

      void Set( int index, object value ) { cmd.Parameters.AddWithValue((string)((object[])parmDefs[index - 1])[0], value); }
      public void SetParameter( int index, long value ) { Set(index, value); }
      public void SetParameter( int index, string value ) { Set(index, value); }
      public void SetParameter( int index, bool value ) { Set(index, value); }
      // The empty date is stored as NULL.
      public void SetParameterDatetime( int index, DateTime value ) { Set(index, value == DateTime.MinValue ? (object)DBNull.Value : value); }

      // NULL reads as the empty value of the type.
      object Get( int column ) { return reader.IsDBNull(column - 1) ? null : reader.GetValue(column - 1); }
      public bool getBool( int column ) { return Convert.ToBoolean(Get(column)); }
      public long getLong( int column ) { return Convert.ToInt64(Get(column)); }
      public string getVarchar( int column ) { return Convert.ToString(Get(column)); }
      public string getLongVarchar( int column ) { return getVarchar(column); }
      public string getString( int column, int length ) { return getVarchar(column); }
      public DateTime getGXDateTime( int column ) { return Get(column) == null ? DateTime.MinValue : reader.GetDateTime(column - 1); }
   }
}
