/*
 * Tests a report screen's print command. With the defaults it prints the summary report, and with
 * a sales point and type "D" it prints the detail report. An unknown plant or parent code shows
 * "Data Not Found", prints nothing and clears the lower code typed under it. Each test gets a
 * fresh view model whose defaults are set in the constructor.
 */
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class GLR07Tests : ReportScreenTest
    {
        readonly GLR07ViewModel screen = new GLR07ViewModel();

        public GLR07Tests()
        {
            // The summary test prints without setting any code, so it relies on these defaults
            // alone.
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void SummaryPrintsTheExpensesOfTheOpenDateByExpense()
        {
            screen.PrintCommand.Execute(null);

            var printed = Printed("rptGLR07_Sum.rpt");
            // The summary table is checked row by row: these expense codes in this order, paired
            // with the amounts below as text.
            Assert.Equal(new[] { "EXP01", "EXP02", "EXP03" }, Column(printed.Tables[0], "EXPENSECD"));
            Assert.Equal(new[] { "175000", "50000", "20000" }, Column(printed.Tables[0], "AMOUNT"));
            Assert.Equal("NorreVex Trading", Formulas(printed)["CompanyNM"]);
        }

        [Fact]
        public void DetailPrintsTheDocumentsOfATypedSalesPoint()
        {
            screen.MainObject.SALESPOINTCD = "SP2";
            screen.MainObject.TYPE = "D";

            screen.PrintCommand.Execute(null);

            Assert.Equal("SP2", screen.CurrentStockPoint.SALESPOINTCD);
            Assert.Equal(new[] { "2001" }, Column(Printed("rptGLR07_Dtl.rpt").Tables[0], "DOCNO"));
        }

        [Fact]
        public void AnUnknownPlantSaysNotFoundAndPrintsNothing()
        {
            screen.MainObject.PLANTCD = "P09";

            // The message appears as soon as the plant code is set, before any print, and the
            // print that follows produces no summary report.
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.PrintCommand.Execute(null);
            Assert.False(IsPrinted("rptGLR07_Sum.rpt"));
        }

        [Fact]
        public void AnAreaOrSalesPointTypedUnderAnUnknownParentSaysNotFound()
        {
            screen.MainObject.PLANTCD = "P09";
            screen.MainObject.BACD = "BA1";

            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.BACD);

            screen.MainObject.PLANTCD = "P01";
            screen.MainObject.BACD = "BA9";
            screen.MainObject.SALESPOINTCD = "SP1";

            // SP1 was typed while the area was the unknown BA9, so it is cleared. Setting the
            // known BA1 afterwards is kept and becomes the current business area.
            Assert.Null(screen.MainObject.SALESPOINTCD);
            screen.MainObject.BACD = "BA1";
            Assert.Equal("BA1", screen.CurrentBusinessArea.BACD);
        }
    }
}
