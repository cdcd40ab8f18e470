/*
 * Drives the kecamatan screen, whose rows each belong to a kotamadya, through its view model, then
 * checks the stored rows and the report. The constructor seeds province 31 and kotamadya 3171 and
 * 3172 through the service before AdjustDefaultControl, so Add can type a kotamadya code that
 * exists. Typing a kotamadya code on the kecamatan loads CurrentKotaMadya, and typing a kecamatan
 * code loads the saved record with its kotamadya. Saved rows are read back by kecamatan and
 * kotamadya code through MIG_OEM07_GetData_H, which also returns the kotamadya name.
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
    public class OEM07Tests : ScreenTest
    {
        readonly OEM07ViewModel screen = new OEM07ViewModel();

        public OEM07Tests()
        {
            Common.service.OEM05Add(new ProvinceRecord { PROPCD = "31", PROPNM = "DKI Jakarta" });
            // Two kotamadya under one province let the tests count and filter kecamatan by KOTACD.
            Common.service.OEM06Add(new OE001060 { PROPCD = "31", KOTACD = "3171", KOTANM = "Jakarta Selatan" });
            Common.service.OEM06Add(new OE001060 { PROPCD = "31", KOTACD = "3172", KOTANM = "Jakarta Timur" });
            screen.AdjustDefaultControl();
        }

        void Add(string code, string name, string kotamadya)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentKecamatan.KCMCD = code;
            screen.CurrentKecamatan.KCMNM = name;
            screen.CurrentKecamatan.KOTACD = kotamadya;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddChecksTheTypedKotamadyaAndStoresTheKecamatan()
        {
            Assert.Equal("Kecamatan Name", screen.LabelName);
            // The kotamadya label is the bare caption, with no Code or Name added.
            Assert.Equal("Kotamadya", screen.LabelKotamadya);
            Add("317101", "Tebet", "3171");

            screen.NewCommand.Execute(null);
            // An unknown kotamadya code shows the message and is cleared to null.
            screen.CurrentKecamatan.KOTACD = "9999";
            Assert.Equal("Kotamadya not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKecamatan.KOTACD);
            // A known code loads CurrentKotaMadya at once, before any save.
            screen.CurrentKecamatan.KOTACD = "3172";
            Assert.Equal("Jakarta Timur", screen.CurrentKotaMadya.KOTANM);
            screen.CurrentKecamatan.KCMCD = "317201";
            screen.CurrentKecamatan.KCMNM = "Matraman";
            // JARAK is a decimal; the int 3 is stored and read back as 3m.
            screen.CurrentKecamatan.JARAK = 3;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            var stored = Common.service.MIG_OEM07_GetData_H("317201", "3172").Single();
            Assert.Equal("Matraman", stored.KCMNM);
            Assert.Equal("Jakarta Timur", stored.KOTANM);
            Assert.Equal(3m, stored.JARAK);
            // CREATEDT is the profile's OpenDT and RUSE starts as N, as on the province screen.
            Assert.Equal(LoginInstance.activeProfile.OpenDT, stored.CREATEDT);
            Assert.Equal("N", stored.RUSE);
            // After saving, this screen returns to StateForm.Default.
            Assert.Equal(StateForm.Default, screen.State);
        }

        [Fact]
        public void TypingACodeLoadsTheKecamatanAndAnUnknownOneSaysNotFound()
        {
            Add("317101", "Tebet", "3171");

            // Typing a saved code loads the name and its kotamadya and enables Edit.
            screen.CurrentKecamatan.KCMCD = "317101";
            Assert.Equal("Tebet", screen.CurrentKecamatan.KCMNM);
            Assert.Equal("Jakarta Selatan", screen.CurrentKotaMadya.KOTANM);
            Assert.True(screen.IsEditEnabled);

            screen.CancelCommand.Execute(null);
            // After Cancel, an unknown code is cleared to null and Edit stays off.
            screen.CurrentKecamatan.KCMCD = "999999";
            Assert.Equal("Kecamatan not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKecamatan.KCMCD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickAKecamatan()
        {
            Add("317101", "Tebet", "3171");
            Add("317102", "Setiabudi", "3171");
            Add("317201", "Matraman", "3172");

            // The kotamadya lookup filters by name here; only 3172 carries that name.
            Assert.Equal(1, screen.LookupKotaMadyaProcessCount("KOTANM = 'Jakarta Timur'"));
            Assert.Equal(2, screen.LookupKecamatanProcessCount("KOTACD = '3171'"));
            // Worked page: ordered by KCMNM, the names are Matraman, Setiabudi and Tebet, so
            // starting at row 0 returns the first two.
            var page = (List<MIG_OE001070_S_Result>)screen.LookupKecamatanProcessFilter(0, 2, null, "KCMNM");
            Assert.Equal(new[] { "Matraman", "Setiabudi" }, page.Select(k => k.KCMNM));

            // Picking the first row loads kecamatan 317201 together with its kotamadya 3172.
            screen.SetKecamatan(page[0]);
            Assert.Equal("317201", screen.CurrentKecamatan.KCMCD);
            Assert.Equal("Jakarta Timur", screen.CurrentKotaMadya.KOTANM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheKecamatan()
        {
            Add("317101", "Tebet", "3171");
            Add("317102", "Setiabudi", "3171");

            screen.CurrentKecamatan.KCMCD = "317101";
            screen.EditCommand.Execute(null);
            screen.CurrentKecamatan.KCMNM = "Tebet Barat";
            // Save after Edit changes the name in place under the same kecamatan and kotamadya
            // codes.
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Tebet Barat", Common.service.MIG_OEM07_GetData_H("317101", "3171").Single().KCMNM);

            // Typing 317102 loads it, and Delete leaves only 317101 among all kecamatan rows.
            screen.CurrentKecamatan.KCMCD = "317102";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "317101" }, Common.service.MIG_OE001070_S(null, null, null, null).Select(k => k.KCMCD));
        }

        [Fact]
        public void PrintHandsTheTerritoriesAndCaptionsToTheReport()
        {
            Add("317101", "Tebet", "3171");
            Add("317201", "Matraman", "3172");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM07.rpt");
            // The report gets both kotamadya, the province for their names, the kecamatan rows,
            // the captions, and the user id formula, which matches the ADMIN stored as CREATEBY on
            // the other screens.
            Assert.Equal(2, printed.Tables["OE001060"].Rows.Count);
            Assert.Equal("DKI Jakarta", printed.Tables["OE001050"].Rows[0]["PROPNM"]);
            Assert.Equal(new[] { "317101", "317201" }, printed.Tables["OE001070"].Rows.Cast<DataRow>().Select(r => (string)r["KCMCD"]));
            Assert.Equal("Kecamatan", printed.Tables["OE000010"].Rows[0]["TERRITORY3"]);
            Assert.Equal("ADMIN", Formulas(printed)["strusrid"]);
        }

        [Fact]
        public void SaveWithAnExistingCodeStoresNothing()
        {
            Add("317101", "Tebet", "3171");

            screen.NewCommand.Execute(null);
            screen.CurrentKecamatan.KCMCD = "317101";
            screen.CurrentKecamatan.KCMNM = "Another";
            screen.CurrentKecamatan.KOTACD = "3171";
            // A repeated code stores nothing and shows no message box; the refusal is in
            // ValidationMessage, and the first name stays.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Kecamatan code 317101 already exists", screen.ValidationMessage);
            Assert.Equal("Tebet", Common.service.MIG_OEM07_GetData_H("317101", "3171").Single().KCMNM);
        }
    }
}
