/*
 * Tests the rayon master screen, where each rayon belongs to an area. The constructor stores areas
 * A01 North and A02 South directly through the service before AdjustDefaultControl, so area codes
 * typed on the screen can resolve. Stored rayons are read back by company, plant, rayon and area
 * code, and the rows carry the area name.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class OEM02Tests : ScreenTest
    {
        readonly OEM02ViewModel screen = new OEM02ViewModel();

        public OEM02Tests()
        {
            // Seeding goes through OEM01Add, so these tests depend only on the service for their
            // areas.
            Common.service.OEM01Add(new OE001010 { COMPANYCD = "C01", PLANTCD = "P01", AREACD = "A01", AREANM = "North" });
            Common.service.OEM01Add(new OE001010 { COMPANYCD = "C01", PLANTCD = "P01", AREACD = "A02", AREANM = "South" });
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// The helper asserts the saved message, so the area code passed in must resolve.
        /// </summary>
        void Add(string code, string name, string area)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentRayon.RAYONCD = code;
            screen.CurrentRayon.RAYONNM = name;
            screen.CurrentRayon.AREACD = area;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddChecksTheTypedAreaAndStoresTheRayon()
        {
            Add("R01", "Rayon One", "A01");

            screen.NewCommand.Execute(null);
            // An unknown area code is rejected as soon as it is assigned. A known one loads
            // CurrentArea.
            screen.CurrentRayon.AREACD = "ZZ";
            Assert.Equal("Area not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentRayon.AREACD);
            screen.CurrentRayon.AREACD = "A02";
            Assert.Equal("South", screen.CurrentArea.AREANM);
            screen.CurrentRayon.RAYONCD = "R02";
            screen.CurrentRayon.RAYONNM = "Rayon Two";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            var stored = Common.service.MIG_OEM02_GetData_H("C01", "P01", "R02", "A02").Single();
            Assert.Equal("Rayon Two", stored.RAYONNM);
            Assert.Equal("South", stored.AREANM);
            Assert.Equal("ADMIN", stored.CREATEBY);
            Assert.Equal("N", stored.RUSE);
            // After a save the state is NORMAL, and two rayons exist for C01.
            Assert.Equal(StateForm.NORMAL, screen.State);
            Assert.Equal(2, screen.LookupRayonProcessCount("COMPANYCD = 'C01'"));
        }

        [Fact]
        public void TypingACodeLoadsTheRayonAndAnUnknownOneSaysNotFound()
        {
            Add("R01", "Rayon One", "A02");

            // Typing a stored rayon code loads the rayon together with its area and enables Edit.
            screen.CurrentRayon.RAYONCD = "R01";
            Assert.Equal("Rayon One", screen.CurrentRayon.RAYONNM);
            Assert.Equal("South", screen.CurrentArea.AREANM);
            Assert.True(screen.IsEditEnabled);

            screen.CurrentRayon.RAYONCD = "ZZ";
            Assert.Equal("Rayon not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentRayon.RAYONCD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickARayon()
        {
            Add("R01", "Rayon One", "A01");
            Add("R02", "Rayon Two", "A02");
            Add("R03", "Rayon Three", "A01");

            Assert.Equal(1, screen.LookupAreaProcessCount("AREANM = 'South'"));
            // The filter text is passed with its a. alias as written. Two of the three rayons lie
            // in A01.
            Assert.Equal(2, screen.LookupRayonProcessCount("a.AREACD = 'A01'"));
            // Starting at row 0 with two rows sorted descending yields R03 then R02.
            var page = (List<Mig_OE001020_S_Result>)screen.LookupRayonProcessFilter(0, 2, "PLANTCD = 'P01'", "RAYONCD DESC");
            Assert.Equal(new[] { "R03", "R02" }, page.Select(r => r.RAYONCD));

            // SetRayon on R02 also loads its area, South.
            screen.SetRayon(page[1]);
            Assert.Equal("Rayon Two", screen.CurrentRayon.RAYONNM);
            Assert.Equal("South", screen.CurrentArea.AREANM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheRayon()
        {
            Add("R01", "Rayon One", "A01");
            Add("R02", "Rayon Two", "A02");

            screen.CurrentRayon.RAYONCD = "R01";
            screen.EditCommand.Execute(null);
            screen.CurrentRayon.RAYONNM = "Rayon First";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Rayon First", Common.service.MIG_OEM02_GetData_H("C01", "P01", "R01", "A01").Single().RAYONNM);

            screen.CurrentRayon.RAYONCD = "R02";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            // Passing null for all four arguments lists the stored rayons, leaving only R01.
            Assert.Equal(new[] { "R01" }, Common.service.Mig_OE001020_S(null, null, null, null).Select(r => r.RAYONCD));
        }

        [Fact]
        public void PrintHandsTheRayonsCompanyAndAreasToTheReport()
        {
            Add("R01", "Rayon One", "A01");
            Add("R02", "Rayon Two", "A02");
            // The rejected ZZ doesn't narrow the print: both rayons and both seeded areas reach
            // the report.
            screen.CurrentRayon.RAYONCD = "ZZ";

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM02.rpt");
            // Report tables are named after the stored tables: OE001020 for rayons, OE001010 for
            // areas, SY100010 for the company.
            Assert.Equal(new[] { "R01", "R02" }, printed.Tables["OE001020"].Rows.Cast<DataRow>().Select(r => (string)r["RAYONCD"]));
            Assert.Equal("NorreVex Trading", printed.Tables["SY100010"].Rows[0]["COMPANYNM"]);
            Assert.Equal(2, printed.Tables["OE001010"].Rows.Count);
            Assert.Equal("ADMIN", Formulas(printed)["strusrid"]);
        }

        [Fact]
        public void SaveWithAnExistingCodeStoresNothing()
        {
            Add("R01", "Rayon One", "A01");

            screen.NewCommand.Execute(null);
            // R01 is refused even under a different area, so a rayon code can't repeat across
            // areas, and the first rayon's name stays.
            screen.CurrentRayon.RAYONCD = "R01";
            screen.CurrentRayon.RAYONNM = "Another";
            screen.CurrentRayon.AREACD = "A02";
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Rayon code R01 already exists", screen.ValidationMessage);
            Assert.Equal("Rayon One", Common.service.Mig_OE001020_S(null, null, null, null).Single().RAYONNM);
        }
    }
}
