/*
 * Checks the GLR03 expense report, whose TYPE picks the kind of person the documents are grouped
 * on and whose REPORTTYPE picks the summary rptGLR03_Sum.rpt or the detail rptGLR03_Dtl.rpt.
 * Persons and document ranges are typed or picked, with a typed start copied into the end.
 * PrintedColumn reads the report named by ReportFileName at the moment it is called, so after a
 * switch to detail it reads the detail report.
 */
using System.Collections.Generic;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class GLR03Tests : ReportScreenTest
    {
        readonly GLR03ViewModel screen = new GLR03ViewModel();

        public GLR03Tests()
        {
            screen.AdjustDefaultControl();
        }

        string[] PrintedColumn(string column)
        {
            return Column(Printed(screen.ReportFileName).Tables[0], column);
        }

        [Fact]
        public void AllStaffPrintsEveryDocumentOfThePeriodAndThenATypedDocumentRange()
        {
            // Unchanged defaults print all eight documents, ordered by person (Andi first) rather
            // than by number.
            screen.PrintCommand.Execute(null);

            Assert.Equal(new[] { "1003", "1007", "1006", "1001", "1002", "1005", "1008", "1004" }, PrintedColumn("DOCNO"));
            Assert.Equal("Andi", PrintedColumn("PERSONNM")[0]);
            Assert.Equal("EXPENSES BY STAFF", Formulas(Printed("rptGLR03_Sum.rpt"))["Header1"]);

            // A typed start is copied to the end; the range 1002 to 1005 is inclusive and keeps
            // the per-person order, so 1003 comes before 1002.
            screen.MainObject.DOCNOFROM = 1002m;
            Assert.Equal(1002m, screen.MainObject.DOCNOTO);
            screen.MainObject.DOCNOTO = 1005m;
            screen.PrintCommand.Execute(null);

            Assert.Equal(new[] { "1003", "1002", "1005", "1004" }, PrintedColumn("DOCNO"));
        }

        [Fact]
        public void SalesmanDetailPrintsTheRangePickedInThePersonDialog()
        {
            // Type 3 lists three salesmen; Populate with slot 1 fills the start of the range and
            // slot 2 its end.
            screen.MainObject.TYPE = "3";
            screen.MainObject.REPORTTYPE = "D";
            Assert.Equal(3, screen.LookupCustomerProcessCount(null));
            var salesmen = (List<Mig_OE002010_S_Result>)screen.LookupCustomerProcessFilter(0, 10, null, "SLSCD");

            screen.Populate(1, salesmen[0]);
            screen.Populate(2, salesmen[1]);
            screen.PrintCommand.Execute(null);

            Assert.Equal("SL01", screen.CurrentSalesmanFrom.SLSCD);
            Assert.Equal("SL02", screen.CurrentSalesmanTo.SLSCD);
            Assert.Equal("rptGLR03_Dtl.rpt", screen.ReportFileName);
            Assert.Equal(new[] { "1001", "1002" }, PrintedColumn("DOCNO"));
        }

        [Fact]
        public void ManagerPrintsTheTypedRange()
        {
            screen.MainObject.TYPE = "1";
            // As with document numbers, the start is copied into PERSONTO until an end is typed;
            // printing resolves M02 to CurrentManagerTo.
            screen.MainObject.PERSONFROM = "M01";
            Assert.Equal("M01", screen.MainObject.PERSONTO);
            screen.MainObject.PERSONTO = "M02";

            screen.PrintCommand.Execute(null);

            Assert.Equal("M02", screen.CurrentManagerTo.MGRCD);
            Assert.Equal("M02", screen.MainObject.PERSONTO);
            Assert.Equal(new[] { "1003", "1007" }, PrintedColumn("DOCNO"));
        }

        [Fact]
        public void OfficePrintsOnlyOfficeDocumentsAndSetStatusRestoresTheOfficeCode()
        {
            // Type 7 turns off the document fields and fixes the person to OFFICE; setStatus
            // refills an emptied PERSONFROM with it.
            screen.MainObject.TYPE = "7";
            Assert.False(screen.IsDocType);
            Assert.Equal("OFFICE", screen.MainObject.PERSONTO);
            screen.MainObject.PERSONFROM = "";
            screen.setStatus();

            screen.PrintCommand.Execute(null);

            Assert.Equal("OFFICE", screen.MainObject.PERSONFROM);
            Assert.Equal(new[] { "1004" }, PrintedColumn("DOCNO"));
        }

        [Fact]
        public void AnUnknownPersonOrPlantSaysNotFoundAndNoPlantPrintsNothing()
        {
            screen.MainObject.TYPE = "3";
            // An unknown salesman code is reported and cleared.
            screen.MainObject.PERSONFROM = "SL99";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.PERSONFROM);

            // An unknown plant is cleared by printing, and no summary report is written.
            screen.MainObject.PLANTCD = "P09";
            screen.PrintCommand.Execute(null);

            Assert.Null(screen.MainObject.PLANTCD);
            Assert.False(IsPrinted("rptGLR03_Sum.rpt"));
        }
    }
}
