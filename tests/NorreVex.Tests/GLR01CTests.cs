/*
 * Checks the GLR01C print screen, which prints one document picked by number to rptGLR01C.rpt and
 * marks that document printed. The constructor creates two documents through Create; the tests
 * find the first, of type 2, as number 1 and the second as number 2. Printed, Formulas and Lines
 * read back the report data, its formulas and a document's stored lines.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class GLR01CTests : CashBankTest
    {
        readonly GLR01CViewModel screen = new GLR01CViewModel();

        public GLR01CTests()
        {
            Create("2", new object[] { "2", 300, "B01", "G-1" });
            Create("1", new object[] { "0", 500 });
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void PrintHandsThePickedDocumentToTheReportAndFlagsItPrinted()
        {
            Assert.Equal(2, screen.LookupDocNoProcessCount("SALESPOINTCD = 'SP1'"));
            // Of the two SP1 documents only number 1 has type 2, and picking it fills DOCNFROM.
            screen.CurrentDocNoFrom = ((List<Mig_OE201014_DOCNO_S_Result>)screen.LookupDocNoProcessFilter(0, 10, "TYPE = '2'", null)).Single();
            Assert.Equal("1", screen.MainObject.DOCNFROM);

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptGLR01C.rpt");
            var line = printed.Tables["OE201014"].Rows.Cast<DataRow>().Single();
            Assert.Equal("G-1", line["CHQGIRONO"]);
            Assert.Equal("Bank Nusantara", printed.Tables["AP001060"].Rows[0]["BANKNM"]);
            var formulas = Formulas(printed);
            Assert.Equal("P01 - Plant Jakarta", formulas["Plant"]);
            Assert.Equal("SP1 - Sales Point Kota", formulas["SalesPointCD"]);
            Assert.Equal("ADMIN", formulas["StrUserID"]);
            // Printing a picked document sets its STPRINT to "2" and leaves the other document's
            // at "0".
            Assert.Equal("2", Lines("1")[0].STPRINT);
            Assert.Equal("0", Lines("2")[0].STPRINT);
        }

        [Fact]
        public void CodesArePickedOrTypedAndUnknownOnesAreNotFound()
        {
            Assert.Equal(2, screen.LookupPlantProcessCount("COMPANYCD = 'C01'"));
            // Picking plant P02 clears the BA, so the codes below it must be entered again; under
            // P02, BA1 and SP1 resolve to Sales Point Bandung.
            screen.CurrentPlant = ((List<Mig_SY101010_S_Result>)screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P02'", null)).Single();
            Assert.Equal("P02", screen.MainObject.PLANTCD);
            Assert.Null(screen.MainObject.BACD);

            screen.MainObject.BACD = "BA1";
            screen.MainObject.SALESPOINTCD = "SP1";
            Assert.Equal("Sales Point Bandung", screen.CurrentStockPoint.SALESPOINTNM);
            // Document 1 is not found under this plant's sales point.
            screen.MainObject.DOCNFROM = "1";
            Assert.Equal("Document Number not found", screen.ValidationMessage);

            // An unknown sales point is reported and cleared, and printing then writes no report
            // file.
            screen.MainObject.SALESPOINTCD = "SP9";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.SALESPOINTCD);
            screen.PrintCommand.Execute(null);
            Assert.False(File.Exists(Path.Combine(ReportFolder, "rptGLR01C.rpt.xml")));
        }

        [Fact]
        public void ChangingTheSalesPointClearsTheDocumentNumber()
        {
            screen.MainObject.DOCNFROM = "1";
            // Switching the sales point away and back clears DOCNFROM; printing with no number
            // then gives both documents and flags neither.
            screen.MainObject.SALESPOINTCD = "SP2";
            screen.MainObject.SALESPOINTCD = "SP1";
            Assert.Null(screen.MainObject.DOCNFROM);

            screen.PrintCommand.Execute(null);

            Assert.Equal(new[] { "1", "2" }, Printed("rptGLR01C.rpt").Tables["OE201014"].Rows.Cast<DataRow>().Select(r => r["DOCNO"].ToString()));
            Assert.Equal("0", Lines("1")[0].STPRINT);
        }
    }
}
