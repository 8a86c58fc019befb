/*
 * Checks that prcstringdgiafecha turns DGI's date-time text into a DateTime without its offset,
 * and turns the empty string into DateTime.MinValue.
 */
using System;
using GeneXus.Programs;
using Xunit;

public class PrcStringDgiAFechaTests
{
   [Fact]
   public void TurnsDgiTextIntoDateTimeAndNoDateIntoEmptyDate()
   {
      DateTime fecha;
      new prcstringdgiafecha().execute("2026-12-10T14:35:07-03:00", out fecha);
      Assert.Equal(new DateTime(2026, 12, 10, 14, 35, 7), fecha);
      Assert.Equal(DateTime.MinValue, new prcstringdgiafecha().executeUdp(""));
   }
}
