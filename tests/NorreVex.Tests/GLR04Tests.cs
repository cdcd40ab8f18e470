/*
 * Checks the GLR04 expense journal, which prints one day's documents of a sales point over a
 * document-number range to rptGLR04.rpt. Documents are picked through the DOCNO lookup or typed,
 * and a typed code is checked against the plant, BA and sales point above it. On the default day
 * SP1 has documents 1001 to 1004 and SP2 has 2001.
 */
using System.Collections.Generic;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class GLR04Tests : ReportScreenTest
    {
        readonly GLR04ViewModel screen = new GLR04ViewModel();

        public GLR04Tests()
        {
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void PrintsTheDocumentRangePickedAndTypedForTheDay()
        {
            // SP1 has eight documents over all dates; filtering to the day and ordering by DOCNO
            // makes the first pick 1001, which is also copied to DOCNOTO.
            Assert.Equal(8, screen.LookupDOCNOProcessCount("SALESPOINTCD = 'SP1'"));
            var documents = (List<Mig_OE201011_S_Result>)screen.LookupDOCNOProcessFilter(0, 10, "SALESPOINTCD = 'SP1' and DOCDATE >= '2026-12-01'", "DOCNO");
            screen.CurrentDOCNOFrom = documents[0];
            Assert.Equal(1001m, screen.MainObject.DOCNOTO);
            screen.MainObject.DOCNOTO = 1003m;

            screen.PrintCommand.Execute(null);

            // Printing resolves the typed end to its document, and the range 1001 to 1003 is
            // inclusive.
            Assert.Equal(1003m, screen.CurrentDOCNOTo.DOCNO);
            var printed = Printed("rptGLR04.rpt");
            Assert.Equal(new[] { "1001", "1002", "1003" }, Column(printed.Tables[0], "DOCNO"));
            Assert.Equal("EXPENSE JOURNAL", Formulas(printed)["Header1"]);
        }

        [Fact]
        public void AnUnknownDocumentSaysNotFoundAndAnOpenRangePrintsTheWholeDay()
        {
            // An unknown number is reported and cleared; with both ends empty the whole day
            // prints.
            screen.MainObject.DOCNOFROM = 999m;

            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.DOCNOFROM);
            screen.PrintCommand.Execute(null);
            Assert.Equal(new[] { "1001", "1002", "1003", "1004" }, Column(Printed("rptGLR04.rpt").Tables[0], "DOCNO"));
        }

        [Fact]
        public void NoDocumentDatePrintsNothing()
        {
            // Without a date nothing is printed.
            screen.MainObject.DOCDATE = null;

            screen.PrintCommand.Execute(null);

            Assert.False(IsPrinted("rptGLR04.rpt"));
        }

        [Fact]
        public void AnotherSalesPointClearsTheDocumentRange()
        {
            screen.MainObject.DOCNOFROM = 1002m;
            screen.MainObject.DOCNOTO = 1003m;

            // A new sales point empties both ends, so only SP2's document prints.
            screen.MainObject.SALESPOINTCD = "SP2";

            Assert.Null(screen.MainObject.DOCNOFROM);
            Assert.Null(screen.MainObject.DOCNOTO);
            screen.PrintCommand.Execute(null);
            Assert.Equal(new[] { "2001" }, Column(Printed("rptGLR04.rpt").Tables[0], "DOCNO"));
        }

        [Fact]
        public void ACodeTypedUnderAnUnknownPlantOrSalesPointSaysNotFound()
        {
            // A BA typed under an unknown plant is reported and cleared.
            screen.MainObject.PLANTCD = "P09";
            screen.MainObject.BACD = "BA1";

            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.BACD);

            screen.MainObject.PLANTCD = "P01";
            screen.MainObject.BACD = "BA1";
            screen.MainObject.SALESPOINTCD = "SP9";
            // Under an unknown sales point no document is found and DOCNOFROM stays empty; under
            // SP1 the same number is kept and copied to the end.
            screen.MainObject.DOCNOFROM = 1001m;

            Assert.Null(screen.MainObject.DOCNOFROM);
            screen.MainObject.SALESPOINTCD = "SP1";
            screen.MainObject.DOCNOFROM = 1001m;
            Assert.Equal(1001m, screen.MainObject.DOCNOTO);
        }
    }
}
