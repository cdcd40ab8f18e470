/*
 * Prints the OEED41 report screen with its defaults and with a chosen type, and checks the rows
 * and formulas handed to each report file. Plant, business area and sales point codes are checked
 * as soon as they are assigned. A code that doesn't resolve under its parent gives Data Not Found
 * and is set back to null.
 */
using System.Collections.Generic;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class OEED41Tests : ReportScreenTest
    {
        readonly OEED41ViewModel screen = new OEED41ViewModel();

        public OEED41Tests()
        {
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void VehicleAndBrandPrintsTheExpensesOfThePeriodWithTheLoginHeader()
        {
            // With only the defaults set in the constructor, Print picks the vehicle and brand
            // report. Rows come back in the asserted order, with amounts as text.
            screen.PrintCommand.Execute(null);

            var table = Printed("rptOEED41_Vehicle_Brand.rpt").Tables["VIEW_RPT_DELIVERY_EXPENSE1"];
            Assert.Equal(new[] { "B1001", "B1001", "B1002", "B1003" }, Column(table, "VEHINO"));
            Assert.Equal(new[] { "BR01", "BR02", "BR01", "BR02" }, Column(table, "BRANDCD"));
            Assert.Equal(new[] { "50000", "25000", "60000", "15000" }, Column(table, "AMOUNT"));
            var formulas = Formulas(Printed("rptOEED41_Vehicle_Brand.rpt"));
            Assert.Equal("NorreVex Trading", formulas["CompanyNM"]);
            Assert.Equal("ADMIN", formulas["User"]);
            Assert.False(formulas.ContainsKey("Mark1"));
        }

        [Fact]
        public void KelurahanPrintsTheSalesPointPickedFromTheLookup()
        {
            Assert.Equal(2, screen.LookupStockPointProcessCount("PLANTCD = 'P01' and BACD = 'BA1'"));
            var salesPoints = (List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "PLANTCD = 'P01' and BACD = 'BA1'", "SALESPOINTCD");
            // The lookup is sorted by SALESPOINTCD, so index 1 is the second of the two sales
            // points under P01 and BA1.
            screen.CurrentStockPoint = salesPoints[1];
            // Type 3 switches the print to the kelurahan report.
            screen.MainObject.TYPE = "3";

            screen.PrintCommand.Execute(null);

            var table = Printed("rptOEED41_Kelurahan.rpt").Tables["VIEW_RPT_DELIVERY_EXPENSE2"];
            Assert.Equal(new[] { "Cempaka" }, Column(table, "KELURAHAN"));
            Assert.Equal(new[] { "35000" }, Column(table, "AMOUNT"));
        }

        [Fact]
        public void AnUnknownPlantSaysNotFoundClearsItAndPrintsNothing()
        {
            screen.MainObject.PLANTCD = "P09";

            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.PLANTCD);
            screen.PrintCommand.Execute(null);
            Assert.False(IsPrinted("rptOEED41_Vehicle_Brand.rpt"));
        }

        [Fact]
        public void AnAreaOrSalesPointTypedUnderAnUnknownParentSaysNotFound()
        {
            // P09 is cleared first, so BA1 is then checked with no valid plant and is cleared too.
            screen.MainObject.PLANTCD = "P09";
            screen.MainObject.BACD = "BA1";

            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.BACD);

            // BA9 doesn't belong to P01, so the sales point typed after it is rejected. Once BA1
            // is typed, CurrentBusinessArea follows it.
            screen.MainObject.PLANTCD = "P01";
            screen.MainObject.BACD = "BA9";
            screen.MainObject.SALESPOINTCD = "SP1";

            Assert.Null(screen.MainObject.SALESPOINTCD);
            screen.MainObject.BACD = "BA1";
            Assert.Equal("BA1", screen.CurrentBusinessArea.BACD);
        }
    }
}
