/*
 * Prints the target-and-result report screen through its view model and checks the tables and
 * formula fields handed to the report. Setting a period is enough to print the summary, while the
 * detail type D has no report file and hands over only the formula fields. Plant, business area
 * and sales point codes are checked against their parent codes as they are typed, and unknown ones
 * are cleared with a Data Not Found message.
 */
using System.Data;
using System.Linq;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class OEM083Tests : ReportScreenTest
    {
        readonly OEM083ViewModel screen = new OEM083ViewModel();

        public OEM083Tests()
        {
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void SummaryPrintsThePeriodsTargetsWithTheHeader()
        {
            // Period 3 appears in the StrPeriod formula as a month name with its year.
            screen.MainObject.PERIOD = "3";

            screen.PrintCommand.Execute(null);

            var printed = Printed("rpt_OE229000_Summary.rpt");
            Assert.Equal(new[] { "Fajar", "Gita" }, Column(printed.Tables["view_OEM083"], "SLSNM"));
            Assert.Equal(new[] { "900000", "850000" }, Column(printed.Tables["OE229000"], "ACTUAL"));
            var formulas = Formulas(printed);
            Assert.Equal("March 2026", formulas["StrPeriod"]);
            // The plant formula joins the plant code and name with " - ".
            Assert.Equal("P01 - Plant Jakarta", formulas["Plant"]);
            Assert.Equal("TARGET AND RESULT", formulas["Header1"]);
        }

        [Fact]
        public void DetailHasNoReportAndHandsNoData()
        {
            screen.MainObject.PERIOD = "3";
            // Type D gives an empty report file name, and the report receives only the
            // FormulaFields table, with no data tables.
            screen.MainObject.TYPE = "D";

            screen.PrintCommand.Execute(null);

            Assert.Equal("", screen.ReportFileName);
            Assert.Equal("FormulaFields", Assert.Single(Printed("").Tables.Cast<DataTable>()).TableName);
        }

        [Fact]
        public void AnUnknownBusinessAreaSaysNotFoundAndNoPeriodPrintsNothing()
        {
            // No period is set in this test, and the print below produces no summary report.
            screen.MainObject.BACD = "BA9";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.BACD);

            screen.PrintCommand.Execute(null);
            Assert.False(IsPrinted("rpt_OE229000_Summary.rpt"));
        }

        [Fact]
        public void AnAreaOrSalesPointTypedUnderAnUnknownParentSaysNotFound()
        {
            // P09 is not a known plant, so BA1, though valid under P01, is refused and cleared.
            screen.MainObject.PLANTCD = "P09";
            screen.MainObject.BACD = "BA1";

            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.BACD);

            screen.MainObject.PLANTCD = "P01";
            screen.MainObject.BACD = "BA9";
            // SP1, typed while the business area has just been cleared, is also refused and
            // cleared.
            screen.MainObject.SALESPOINTCD = "SP1";

            Assert.Null(screen.MainObject.SALESPOINTCD);
            // Under P01, BA1 is accepted and loads CurrentBusinessArea.
            screen.MainObject.BACD = "BA1";
            Assert.Equal("BA1", screen.CurrentBusinessArea.BACD);
        }
    }
}
