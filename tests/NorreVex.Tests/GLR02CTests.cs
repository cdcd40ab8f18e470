/*
 * Checks the GLR02C print screen, which prints a range of document numbers filtered by DOCTYPE to
 * RptGLR02C.rpt and sets STPRINT on the documents printed. The constructor creates documents 1, 2
 * and 3, of types 2, 1 and 2. Column turns one column of a printed table into strings in row
 * order.
 */
using System.Data;
using System.Linq;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class GLR02CTests : CashBankTest
    {
        readonly GLR02CViewModel screen = new GLR02CViewModel();

        public GLR02CTests()
        {
            Create("2", new object[] { "2", 300, "B01", "G-1" });
            Create("1", new object[] { "0", 500 });
            Create("2", new object[] { "3", 200, "B02", "C-1" });
            screen.AdjustDefaultControl();
        }

        static string[] Column(DataSet printed, string table, string column)
        {
            return printed.Tables[table].Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void PrintHandsTheRangeOfTheTypeToTheReportAndFlagsItPrinted()
        {
            // Typing the start copies it into DOCNOTO, which is then widened to 3.
            screen.MainObject.DOCNFROM = "1";
            Assert.Equal("1", screen.MainObject.DOCNOTO);
            screen.MainObject.DOCNOTO = "3";
            screen.MainObject.DOCTYPE = "2";

            screen.PrintCommand.Execute(null);

            var printed = Printed("RptGLR02C.rpt");
            // Document 2 lies inside 1 to 3 but has type 1, so it is neither printed nor flagged;
            // each printed document brings its own bank row.
            Assert.Equal(new[] { "1", "3" }, Column(printed, "OE201014", "DOCNO"));
            Assert.Equal(new[] { "B01", "B02" }, Column(printed, "AP001060_1", "BANKCD"));
            Assert.Equal("SP1 - Sales Point Kota", Formulas(printed)["SalesPointCD"]);
            Assert.Equal(new[] { "1", "0", "1" }, new[] { "1", "2", "3" }.Select(d => Lines(d)[0].STPRINT));
        }

        [Fact]
        public void AnUnknownEndLeavesTheRangeOpenAndTypeZeroTakesEveryType()
        {
            // An unknown end is reported and cleared, leaving the range open at that end.
            screen.MainObject.DOCNOTO = "7";
            Assert.Equal("Document Number not found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.DOCNOTO);
            // DOCTYPE "0" takes all types, so every document is printed and flagged "1".
            screen.MainObject.DOCTYPE = "0";

            screen.PrintCommand.Execute(null);

            Assert.Equal(new[] { "1", "2", "3" }, Column(Printed("RptGLR02C.rpt"), "OE201014", "DOCNO"));
            Assert.All(new[] { "1", "2", "3" }, d => Assert.Equal("1", Lines(d)[0].STPRINT));
        }

        [Fact]
        public void ChangingTheSalesPointClearsTheRange()
        {
            screen.MainObject.DOCNFROM = "3";
            screen.MainObject.DOCTYPE = "2";
            screen.MainObject.SALESPOINTCD = "SP2";
            screen.MainObject.SALESPOINTCD = "SP1";
            // The sales-point change clears both ends; the open range with type 2 still prints
            // documents 1 and 3.
            Assert.Null(screen.MainObject.DOCNFROM);
            Assert.Null(screen.MainObject.DOCNOTO);

            screen.PrintCommand.Execute(null);

            Assert.Equal(new[] { "1", "3" }, Column(Printed("RptGLR02C.rpt"), "OE201014", "DOCNO"));
            Assert.Equal(new[] { "1", "0", "1" }, new[] { "1", "2", "3" }.Select(d => Lines(d)[0].STPRINT));
        }
    }
}
