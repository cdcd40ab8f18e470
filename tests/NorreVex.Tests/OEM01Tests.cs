/*
 * Tests the area master screen: adding, loading by typed code, lookups, editing, deleting,
 * printing and refused saves. Each area is stored under company C01 and plant P01 and read back
 * through MIG_OEM01_GetData_H by company, plant and area code. Add asserts the saved message
 * itself, so a setup step that fails stops the test there.
 */
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class OEM01Tests : ScreenTest
    {
        readonly OEM01ViewModel screen = new OEM01ViewModel();

        public OEM01Tests()
        {
            screen.AdjustDefaultControl();
        }

        void Add(string code, string name)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentArea.AREACD = code;
            screen.CurrentArea.AREANM = name;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddStoresTheAreaUnderTheLoginAndResetsTheScreen()
        {
            Add("A01", "North");
            Add("A02", "South");

            // Single also checks that exactly one row matches company, plant and area code.
            var stored = Common.service.MIG_OEM01_GetData_H("C01", "P01", "A02").Single();
            Assert.Equal("South", stored.AREANM);
            Assert.Equal("ADMIN", stored.CREATEBY);
            // The creation date is the login profile's OpenDT, not the clock time, and a new area
            // starts with RUSE N.
            Assert.Equal(LoginInstance.activeProfile.OpenDT, stored.CREATEDT);
            Assert.Equal("N", stored.RUSE);
            // After a save the screen returns to the Default state with the code cleared, ready
            // for the next entry.
            Assert.Equal(StateForm.Default, screen.State);
            Assert.Null(screen.CurrentArea.AREACD);
        }

        [Fact]
        public void TypingACodeLoadsTheAreaAndAnUnknownOneSaysNotFound()
        {
            Add("A01", "North");

            // Assigning a known code loads the stored row and enables Edit. An unknown one sets
            // the message, clears the code and disables Edit.
            screen.CurrentArea.AREACD = "A01";
            Assert.Equal("North", screen.CurrentArea.AREANM);
            Assert.True(screen.IsEditEnabled);

            screen.CurrentArea.AREACD = "ZZ";
            Assert.Equal("Area not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentArea.AREACD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickAnArea()
        {
            Add("A01", "North");
            Add("A02", "South");
            Add("A03", "East");

            Assert.Equal(2, screen.LookupPlantProcessCount("COMPANYCD = 'C01'"));
            Assert.Equal(2, screen.LookupAreaProcessCount("AREANM <> 'North'"));
            // The first argument acts as the number of rows skipped. Sorted descending, the areas
            // are A03, A02, A01, so skipping one leaves A02 and A01, fewer than the page size of
            // three.
            var page = (System.Collections.Generic.List<Mig_OE001010_S_Result>)screen.LookupAreaProcessFilter(1, 3, "PLANTCD = 'P01'", "AREACD DESC");
            Assert.Equal(new[] { "A02", "A01" }, page.Select(a => a.AREACD));

            // SetArea copies the picked lookup row into CurrentArea.
            screen.SetArea(page[0]);
            Assert.Equal("South", screen.CurrentArea.AREANM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheArea()
        {
            Add("A01", "North");
            Add("A02", "South");

            screen.CurrentArea.AREACD = "A01";
            screen.EditCommand.Execute(null);
            screen.CurrentArea.AREANM = "North Coast";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("North Coast", Common.service.MIG_OEM01_GetData_H("C01", "P01", "A01").Single().AREANM);

            screen.CurrentArea.AREACD = "A02";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Empty(Common.service.MIG_OEM01_GetData_H("C01", "P01", "A02"));
            Assert.Equal(1, screen.LookupAreaProcessCount(null));
        }

        [Fact]
        public void PrintHandsTheAreasAndCompanyToTheReport()
        {
            Add("A01", "North");
            Add("A02", "South");
            // ZZ is rejected and cleared, yet Print still hands over both areas, so the report
            // doesn't depend on the current selection.
            screen.CurrentArea.AREACD = "ZZ";

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM01.rpt");
            Assert.Equal(new[] { "A01", "A02" }, printed.Tables["OE001010"].Rows.Cast<System.Data.DataRow>().Select(r => (string)r["AREACD"]));
            Assert.Equal("NorreVex Trading", printed.Tables["SY100010"].Rows[0]["COMPANYNM"]);
            var formulas = Formulas(printed);
            Assert.Equal("ADMIN", formulas["strusrid"]);
            Assert.Equal("Jakarta", formulas["City"]);
        }

        [Fact]
        public void SaveWithoutNameOrWithAnExistingCodeStoresNothing()
        {
            Add("A01", "North");

            screen.NewCommand.Execute(null);
            screen.CurrentArea.AREACD = "A02";
            // A missing name refuses the save with a message naming AREANM.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("AREANM", screen.ValidationMessage);
            Assert.Equal(1, screen.LookupAreaProcessCount(null));

            // The duplicate code is refused at Save, and the stored name stays North.
            screen.CurrentArea.AREACD = "A01";
            screen.CurrentArea.AREANM = "Another";
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Area code A01 already exists", screen.ValidationMessage);
            Assert.Equal("North", Common.service.MIG_OEM01_GetData_H("C01", "P01", "A01").Single().AREANM);
        }
    }
}
