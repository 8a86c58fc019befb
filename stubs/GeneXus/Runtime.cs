// Stand-in for the GeneXus runtime, not GeneXus's own: the context, the procedure base and the
// utilities that this project's procedures call, written from those callers alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier.ADO;
using GeneXus.Utils;

namespace GeneXus.Application
{
   public interface IGxContext
   {
      int Gx_err { get; set; }
      LocalUtil localUtil { get; }
      IGxDataStore GetDataStore( string id );
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext context );
      string GetMessage( string id, string defaultText );
      void CommitDataStores( string callerName );
      void CloseConnections( );
   }

   public class GxContext : IGxContext
   {
      internal Dictionary<string, GxDataStore> dataStores = new Dictionary<string, GxDataStore>();
      public int Gx_err { get; set; }
      public LocalUtil localUtil { get; } = new LocalUtil();
      public IGxDataStore GetDataStore( string id ) { return dataStores[id]; }
      // No web pages here: a theme changes nothing.
      public void SetDefaultTheme( string theme ) { }
      // A submitted procedure's context loads its data stores from the same settings as its caller's.
      public void SetSubmitInitialConfig( IGxContext context ) { }
      // No message resources: the id stands for its text.
      public string GetMessage( string id, string defaultText ) { return id; }
      public void CommitDataStores( string callerName ) { foreach ( GxDataStore ds in dataStores.Values ) ds.Commit(); }
      public void CloseConnections( ) { foreach ( GxDataStore ds in dataStores.Values ) ds.Close(); }
   }

   public class LocalUtil
   {
      // Values that make no date give the empty date.
      public DateTime YMDHMSToT( int year, int month, int day, int hour, int minute, int second )
      {
         try { return new DateTime(year, month, day, hour, minute, second); }
         catch ( ArgumentOutOfRangeException ) { return DateTime.MinValue; }
      }
   }
}

namespace GeneXus.Procedure
{
   public abstract class GXProcedure
   {
      protected IGxContext context;
      protected bool IsMain;
      protected msglist GX_msglist = new msglist();
      public abstract void initialize( );
      // A procedure holds nothing beyond its context, whose connections its cleanup closes.
      protected void exitApplication( ) { }
   }
}

namespace GeneXus.Utils
{
   public class msglist : List<string>
   {
      public void addItem( string text ) { Add(text); }
   }

   public class GxObjectCollection : ArrayList
   {
      public object Item( int index ) { return this[index - 1]; }
   }

   public static class GXUtil
   {
      public static void SaveToEventLog( string source, Exception e ) { Console.Error.WriteLine(source + ": " + e); }
   }

   public static class StringUtil
   {
      public static int StrCmp( string s1, string s2 ) { return string.CompareOrdinal(s1.TrimEnd(), s2.TrimEnd()); }

      // From the 1-based position start, at most length characters.
      public static string Substring( string s, int start, int length )
      {
         if ( start < 1 || start > s.Length ) return "";
         return s.Substring(start - 1, Math.Min(length, s.Length - start + 1));
      }
   }

   public static class NumberUtil
   {
      public static decimal Val( string s, string decimalPoint )
      {
         decimal value;
         NumberFormatInfo format = new NumberFormatInfo { NumberDecimalSeparator = decimalPoint };
         return decimal.TryParse(s, NumberStyles.Float, format, out value) ? value : 0;
      }
   }
}

// The generated files import these namespaces; nothing that they call of them is needed here.
namespace GeneXus.Web { static class Namespace { } }
namespace GeneXus.XML { static class Namespace { } }
namespace GeneXus.Search { static class Namespace { } }
