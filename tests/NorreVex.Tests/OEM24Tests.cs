/*
 * Exercises the OEM24 view model for kelurahan records, each tied to a KCMCD and, through UDF1, to
 * a postal code stored under that same KCMCD. The constructor seeds a province, a city, two KCMCD
 * rows and one postal code per KCMCD, then calls AdjustDefaultControl. Tests then add, look up,
 * pick, edit, delete, print and reject duplicates through the screen's commands. They check the
 * outcome through Common.service, the captured messages and the printed data set.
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
    public class OEM24Tests : ScreenTest
    {
        readonly OEM24ViewModel screen = new OEM24ViewModel();

        public OEM24Tests()
        {
            Common.service.OEM05Add(new ProvinceRecord { PROPCD = "31", PROPNM = "DKI Jakarta" });
            Common.service.OEM06Add(new OE001060 { PROPCD = "31", KOTACD = "3171", KOTANM = "Jakarta Selatan" });
            Common.service.OEM07Add(new OE001070 { KOTACD = "3171", KCMCD = "317101", KCMNM = "Tebet" });
            Common.service.OEM07Add(new OE001070 { KOTACD = "3171", KCMCD = "317102", KCMNM = "Setiabudi" });
            Common.service.OEM08Add(new OE001080 { KCMCD = "317101", POSTCD = "12810", KELNM = "Tebet Barat" });
            Common.service.OEM08Add(new OE001080 { KCMCD = "317102", POSTCD = "12910", KELNM = "Karet" });
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Adds one kelurahan through New and Save with no UDF1, JARAK or POPULASI typed, and fails
        /// unless the saved message alone comes back.
        /// </summary>
        void Add(string code, string name, string kecamatan)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentKelurahan.KELCD = code;
            screen.CurrentKelurahan.KELNM = name;
            screen.CurrentKelurahan.KCMCD = kecamatan;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddChecksTheTypedKecamatanAndPostalCodeAndStoresTheKelurahan()
        {
            Assert.Equal("Kelurahan Code", screen.LabelCode);
            Assert.Equal("KM (From Kecamatan)", screen.LabelDistance);
            Add("1001", "Manggarai", "317101");

            screen.NewCommand.Execute(null);
            // Each reference is checked as it is typed: an unknown KCMCD is cleared with a message
            // before any postal code is tried.
            screen.CurrentKelurahan.KCMCD = "999999";
            Assert.Equal("Kecamatan not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKelurahan.KCMCD);
            screen.CurrentKelurahan.KCMCD = "317101";
            Assert.Equal("Tebet", screen.CurrentKecamatan.KCMNM);
            // 12910 exists, but under KCMCD 317102, so with 317101 chosen it is refused and UDF1
            // cleared; 12810, seeded under 317101, loads its KELNM.
            screen.CurrentKelurahan.UDF1 = "12910";
            Assert.Equal("Postalcode not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKelurahan.UDF1);
            screen.CurrentKelurahan.UDF1 = "12810";
            Assert.Equal("Tebet Barat", screen.CurrentPostalcode.KELNM);
            screen.CurrentKelurahan.KELCD = "1002";
            screen.CurrentKelurahan.KELNM = "Tebet Barat";
            screen.CurrentKelurahan.JARAK = 2;
            screen.CurrentKelurahan.POPULASI = 5000;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            // The stored row joins in the names of the KCMCD and the postal code. KEPKEL, never
            // typed, is stored as 0, and the screen ends in INQUIRY, where OEM08 ends in Index.
            var stored = Common.service.MIG_OEM24_GetData_H("1002", "317101").Single();
            Assert.Equal("Tebet", stored.KCMNM);
            Assert.Equal("Tebet Barat", stored.POSTALNM);
            Assert.Equal(2m, stored.JARAK);
            Assert.Equal(5000, stored.POPULASI);
            Assert.Equal(0, stored.KEPKEL);
            Assert.Equal("ADMIN", stored.CREATEBY);
            Assert.Equal(StateForm.INQUIRY, screen.State);
        }

        [Fact]
        public void TypingACodeLoadsTheKelurahanAndAnUnknownOneSaysNotFound()
        {
            Add("1001", "Manggarai", "317101");

            // Typing an existing KELCD loads the whole record, including its KCMCD, and enables
            // Delete.
            screen.CurrentKelurahan.KELCD = "1001";
            Assert.Equal("Manggarai", screen.CurrentKelurahan.KELNM);
            Assert.Equal("317101", screen.CurrentKecamatan.KCMCD);
            Assert.True(screen.IsDeleteEnabled);

            screen.CancelCommand.Execute(null);
            // After Cancel, an unknown KELCD is cleared and Delete stays disabled.
            screen.CurrentKelurahan.KELCD = "9999";
            Assert.Equal("Kelurahan not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentKelurahan.KELCD);
            Assert.False(screen.IsDeleteEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickAKelurahan()
        {
            Add("1001", "Manggarai", "317101");
            Add("1002", "Tebet Barat", "317101");
            Add("2001", "Karet", "317102");

            // Only 12910 is seeded under 317102, so the postal code lookup counts 1; the two
            // seeded KCMCD rows count 2 with no filter.
            Assert.Equal(1, screen.LookupPostalcodeProcessCount("KCMCD = '317102'"));
            Assert.Equal(2, screen.LookupKecamatanProcessCount(null));
            Assert.Equal(2, screen.LookupKelurahanProcessCount("KCMCD = '317101'"));
            // Start index 0, count 2 and descending KELCD order: of 2001, 1002 and 1001, the first
            // two come back.
            var page = (List<Mig_OE001090_S_Result>)screen.LookupKelurahanProcessFilter(0, 2, null, "KELCD DESC");
            Assert.Equal(new[] { "2001", "1002" }, page.Select(k => k.KELCD));

            // Picking 2001 also switches CurrentKecamatan to its KCMCD 317102, Setiabudi.
            screen.SetKelurahan(page[0]);
            Assert.Equal("Karet", screen.CurrentKelurahan.KELNM);
            Assert.Equal("Setiabudi", screen.CurrentKecamatan.KCMNM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheKelurahan()
        {
            Add("1001", "Manggarai", "317101");
            Add("1002", "Tebet Barat", "317101");

            screen.CurrentKelurahan.KELCD = "1001";
            screen.EditCommand.Execute(null);
            screen.CurrentKelurahan.KELNM = "Manggarai Selatan";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Manggarai Selatan", Common.service.MIG_OEM24_GetData_H("1001", "317101").Single().KELNM);

            // Delete works on the code loaded by typing, without Edit, leaving only 1001 in the
            // full listing.
            screen.CurrentKelurahan.KELCD = "1002";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "1001" }, Common.service.Mig_OE001090_S(null, null, null, null).Select(k => k.KELCD));
        }

        [Fact]
        public void PrintHandsTheTerritoriesAndCaptionsToTheReport()
        {
            Add("1001", "Manggarai", "317101");
            Add("2001", "Karet", "317102");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM24.rpt");
            Assert.Equal("Jakarta Selatan", printed.Tables["OE001060"].Rows[0]["KOTANM"]);
            Assert.Equal("DKI Jakarta", printed.Tables["OE001050"].Rows[0]["PROPNM"]);
            Assert.Equal(2, printed.Tables["OE001070"].Rows.Count);
            // Besides the kelurahan rows in KELCD order, the report gets the parent territory
            // tables and a caption table whose TERRITORY4 reads Kelurahan; the strusrid formula
            // holds the user.
            Assert.Equal(new[] { "1001", "2001" }, printed.Tables["OE001090"].Rows.Cast<DataRow>().Select(r => (string)r["KELCD"]));
            Assert.Equal("Kelurahan", printed.Tables["OE000010"].Rows[0]["TERRITORY4"]);
            Assert.Equal("ADMIN", Formulas(printed)["strusrid"]);
        }

        [Fact]
        public void SaveWithAnExistingCodeStoresNothing()
        {
            Add("1001", "Manggarai", "317101");

            screen.NewCommand.Execute(null);
            screen.CurrentKelurahan.KELCD = "1001";
            screen.CurrentKelurahan.KELNM = "Another";
            screen.CurrentKelurahan.KCMCD = "317101";
            // A duplicate KELCD shows no message box; the reason goes to ValidationMessage and the
            // stored row keeps its name.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Kelurahan code 1001 already exists", screen.ValidationMessage);
            Assert.Equal("Manggarai", Common.service.MIG_OEM24_GetData_H("1001", "317101").Single().KELNM);
        }
    }
}
