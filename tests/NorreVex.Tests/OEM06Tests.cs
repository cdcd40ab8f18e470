/*
 * Drives the kotamadya screen, whose rows each belong to a province, through its view model, then
 * checks the stored rows and the report. The constructor seeds provinces 31 and 32 directly
 * through the service before AdjustDefaultControl, so every test can type or pick them. Add types
 * the code, name and province code and saves. A province can be chosen either by typing its code
 * or by setting CurrentProvince from the province lookup, and both fill the kotamadya's PROPCD.
 * Stored rows are read back by kotamadya and province code through MIG_OEM06_GetData_H, which also
 * returns the province name.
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
    public class OEM06Tests : ScreenTest
    {
        readonly OEM06ViewModel screen = new OEM06ViewModel();

        public OEM06Tests()
        {
            // Seeded through the service rather than the province screen, so each kotamadya has a
            // parent province to point to.
            Common.service.OEM05Add(new ProvinceRecord { PROPCD = "31", PROPNM = "DKI Jakarta" });
            Common.service.OEM05Add(new ProvinceRecord { PROPCD = "32", PROPNM = "Jawa Barat" });
            screen.AdjustDefaultControl();
        }

        void Add(string code, string name, string province)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentKotaMadya.KOTACD = code;
            screen.CurrentKotaMadya.KOTANM = name;
            screen.CurrentKotaMadya.PROPCD = province;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddChecksTheTypedProvinceAndStoresTheKotamadyaWithItsDistance()
        {
            Assert.Equal("Kotamadya Code", screen.LabelCode);
            // The distance label is phrased from the province caption.
            Assert.Equal("KM (From Provinsi)", screen.LabelDistance);
            Add("3171", "Jakarta Selatan", "31");

            screen.NewCommand.Execute(null);
            screen.CurrentKotaMadya.PROPCD = "99";
            // An unknown province code shows the message and clears PROPCD to null instead of
            // keeping the typed value.
            Assert.Equal("Province not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKotaMadya.PROPCD);
            // Setting CurrentProvince from the lookup row for 32 writes its code into the
            // kotamadya being typed, with no typing of PROPCD.
            screen.CurrentProvince = ((List<MIG_OE001050_S_Result>)screen.LookupProvinceProcessFilter(0, 10, "PROPCD = '32'", null)).Single();
            Assert.Equal("32", screen.CurrentKotaMadya.PROPCD);
            screen.CurrentKotaMadya.KOTACD = "3273";
            screen.CurrentKotaMadya.KOTANM = "Bandung";
            screen.CurrentKotaMadya.JARAK = 12.5m;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            // The read-back joins the province, so PROPNM holds the name of province 32 although
            // only its code was typed.
            var stored = Common.service.MIG_OEM06_GetData_H("3273", "32").Single();
            Assert.Equal("Bandung", stored.KOTANM);
            Assert.Equal("Jawa Barat", stored.PROPNM);
            Assert.Equal(12.5m, stored.JARAK);
            Assert.Equal("N", stored.FLAG);
            // A kotamadya saved without a distance, as Add saved 3171, stores 0 for JARAK.
            Assert.Equal(0m, Common.service.MIG_OEM06_GetData_H("3171", "31").Single().JARAK);
            Assert.Equal(StateForm.StateDefault, screen.State);
        }

        [Fact]
        public void TypingACodeLoadsTheKotamadyaAndAnUnknownOneSaysNotFound()
        {
            Add("3171", "Jakarta Selatan", "31");

            // Typing the code of a saved kotamadya loads it together with its province and enables
            // Edit.
            screen.CurrentKotaMadya.KOTACD = "3171";
            Assert.Equal("Jakarta Selatan", screen.CurrentKotaMadya.KOTANM);
            Assert.Equal("DKI Jakarta", screen.CurrentProvince.PROPNM);
            Assert.True(screen.IsEditEnabled);

            screen.CancelCommand.Execute(null);
            // After Cancel, an unknown code is cleared to null and Edit stays off.
            screen.CurrentKotaMadya.KOTACD = "9999";
            Assert.Equal("Kotamadya not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKotaMadya.KOTACD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickAKotamadya()
        {
            Add("3171", "Jakarta Selatan", "31");
            Add("3172", "Jakarta Timur", "31");
            Add("3273", "Bandung", "32");

            // Both seeded provinces count, and the filter PROPCD = '31' finds 3171 and 3172 but
            // not 3273.
            Assert.Equal(2, screen.LookupProvinceProcessCount(null));
            Assert.Equal(2, screen.LookupKotaMadyaProcessCount("PROPCD = '31'"));
            // Worked page: ordered by KOTACD, the rows are 3171, 3172 and 3273. Starting at row 1
            // skips 3171, and the remaining two come back.
            var page = (List<MIG_OE001060_S_Result>)screen.LookupKotaMadyaProcessFilter(1, 3, null, "KOTACD");
            Assert.Equal(new[] { "3172", "3273" }, page.Select(k => k.KOTACD));

            // Picking a kotamadya also sets CurrentProvince from its PROPCD, here 32.
            screen.SetKotaMadya(page[1]);
            Assert.Equal("Bandung", screen.CurrentKotaMadya.KOTANM);
            Assert.Equal("Jawa Barat", screen.CurrentProvince.PROPNM);
        }

        [Fact]
        public void EditChangesTheDistanceAndDeleteRemovesTheKotamadya()
        {
            Add("3171", "Jakarta Selatan", "31");
            Add("3172", "Jakarta Timur", "31");

            screen.CurrentKotaMadya.KOTACD = "3171";
            screen.EditCommand.Execute(null);
            // JARAK is a decimal; the int 8 converts and is read back as 8m.
            screen.CurrentKotaMadya.JARAK = 8;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal(8m, Common.service.MIG_OEM06_GetData_H("3171", "31").Single().JARAK);

            // Typing 3172 loads it, and Delete removes only that row, as the read of every
            // kotamadya row through the service shows.
            screen.CurrentKotaMadya.KOTACD = "3172";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "3171" }, Common.service.MIG_OE001060_S(null, null, null, null).Select(k => k.KOTACD));
        }

        [Fact]
        public void PrintHandsTheKotamadyasProvincesAndCaptionsToTheReport()
        {
            Add("3171", "Jakarta Selatan", "31");
            Add("3273", "Bandung", "32");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM06.rpt");
            // The report gets the kotamadya rows, every province for the names, the captions in
            // OE000010, and the address formula field.
            Assert.Equal(new[] { "3171", "3273" }, printed.Tables["OE001060"].Rows.Cast<DataRow>().Select(r => (string)r["KOTACD"]));
            Assert.Equal(2, printed.Tables["OE001050"].Rows.Count);
            Assert.Equal("Kotamadya", printed.Tables["OE000010"].Rows[0]["TERRITORY2"]);
            Assert.Equal("Blok A", Formulas(printed)["address2"]);
        }

        [Fact]
        public void SaveWithAnExistingCodeStoresNothing()
        {
            Add("3171", "Jakarta Selatan", "31");

            screen.NewCommand.Execute(null);
            screen.CurrentKotaMadya.KOTACD = "3171";
            screen.CurrentKotaMadya.KOTANM = "Another";
            screen.CurrentKotaMadya.PROPCD = "31";
            // A repeated code stores nothing and shows no message box; the refusal is in
            // ValidationMessage, and the first name stays.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Kotamadya code 3171 already exists", screen.ValidationMessage);
            Assert.Equal("Jakarta Selatan", Common.service.MIG_OEM06_GetData_H("3171", "31").Single().KOTANM);
        }
    }
}
