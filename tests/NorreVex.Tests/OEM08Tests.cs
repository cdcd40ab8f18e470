/*
 * Drives the OEM08 view model the way a user would: postal codes are added against an existing
 * KCMCD, loaded by typed code, paged through lookups, edited, deleted, printed and refused when
 * duplicated. The constructor seeds one province, one city and two KCMCD rows (317101 and 317102)
 * through Common.service before AdjustDefaultControl, so every postal code a test adds hangs off
 * that chain. Results are read back from the same service, while Answering captures the messages a
 * command raises and Printed and Formulas expose what reached a report.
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
    public class OEM08Tests : ScreenTest
    {
        /// <summary>
        /// xUnit builds a fresh class instance for each Fact, so each test gets its own view model,
        /// whose state carries across that test's steps.
        /// </summary>
        readonly OEM08ViewModel screen = new OEM08ViewModel();

        public OEM08Tests()
        {
            // Seeding follows the parent keys: PROPCD 31, then city 3171, then the two KCMCD rows
            // that Add and the lookups rely on.
            Common.service.OEM05Add(new ProvinceRecord { PROPCD = "31", PROPNM = "DKI Jakarta" });
            Common.service.OEM06Add(new OE001060 { PROPCD = "31", KOTACD = "3171", KOTANM = "Jakarta Selatan" });
            Common.service.OEM07Add(new OE001070 { KOTACD = "3171", KCMCD = "317101", KCMNM = "Tebet" });
            Common.service.OEM07Add(new OE001070 { KOTACD = "3171", KCMCD = "317102", KCMNM = "Setiabudi" });
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Goes through New, fills the three fields and saves, failing the test unless the saved
        /// message is the only one; kecamatan must be one of the seeded KCMCD codes.
        /// </summary>
        void Add(string code, string name, string kecamatan)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentPostalCode.POSTCD = code;
            screen.CurrentPostalCode.KELNM = name;
            screen.CurrentPostalCode.KCMCD = kecamatan;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddChecksTheTypedKecamatanAndStoresThePostalCode()
        {
            Assert.Equal("Kecamatan", screen.LabelKecamatan);
            Add("12810", "Tebet Barat", "317101");

            screen.NewCommand.Execute(null);
            // An unknown KCMCD is refused as soon as it is typed: the message is set and the field
            // cleared to null, so the later save cannot carry it.
            screen.CurrentPostalCode.KCMCD = "999999";
            Assert.Equal("Kecamatan not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentPostalCode.KCMCD);
            screen.CurrentPostalCode.KCMCD = "317102";
            Assert.Equal("Setiabudi", screen.CurrentKecamatan.KCMNM);
            screen.CurrentPostalCode.POSTCD = "12910";
            screen.CurrentPostalCode.KELNM = "Karet";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            // The row is read back by POSTCD and KCMCD; it also carries the KCMCD's name and the
            // ADMIN creator, and the screen returns to Index after a new save.
            var stored = Common.service.MIG_OEM08_GetData_H("12910", "317102").Single();
            Assert.Equal("Karet", stored.KELNM);
            Assert.Equal("Setiabudi", stored.KCMNM);
            Assert.Equal("ADMIN", stored.CREATEBY);
            Assert.Equal("N", stored.RUSE);
            Assert.Equal(StateForm.Index, screen.State);
        }

        [Fact]
        public void TypingACodeLoadsThePostalCodeAndAnUnknownOneSaysNotFound()
        {
            Add("12810", "Tebet Barat", "317101");

            screen.CurrentPostalCode.POSTCD = "12810";
            Assert.Equal("Tebet Barat", screen.CurrentPostalCode.KELNM);
            Assert.Equal("Tebet", screen.CurrentKecamatan.KCMNM);
            Assert.True(screen.IsEditEnabled);

            screen.CancelCommand.Execute(null);
            // After Cancel, an unknown code clears POSTCD and leaves Edit disabled, unlike the
            // loaded 12810 above.
            screen.CurrentPostalCode.POSTCD = "99999";
            Assert.Equal("Postal Code not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentPostalCode.POSTCD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickAPostalCode()
        {
            Add("12810", "Tebet Barat", "317101");
            Add("12820", "Tebet Timur", "317101");
            Add("12910", "Karet", "317102");

            Assert.Equal(2, screen.LookupKecamatanProcessCount(null));
            Assert.Equal(2, screen.LookupPostalCodeProcessCount("KCMCD = '317101'"));
            // The filter takes a start index and a count: sorted by POSTCD the rows are 12810,
            // 12820 and 12910, so starting at 1 with room for 3 returns just 12820 and 12910.
            var page = (List<Mig_OE001080_S_Result>)screen.LookupPostalCodeProcessFilter(1, 3, null, "POSTCD");
            Assert.Equal(new[] { "12820", "12910" }, page.Select(p => p.POSTCD));

            // Picking a lookup row fills the postal code and also resolves its KCMCD to Setiabudi.
            screen.SetPostalCode(page[1]);
            Assert.Equal("Karet", screen.CurrentPostalCode.KELNM);
            Assert.Equal("Setiabudi", screen.CurrentKecamatan.KCMNM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesThePostalCode()
        {
            Add("12810", "Tebet Barat", "317101");
            Add("12820", "Tebet Timur", "317101");

            screen.CurrentPostalCode.POSTCD = "12810";
            screen.EditCommand.Execute(null);
            screen.CurrentPostalCode.KELNM = "Tebet Barat Raya";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Tebet Barat Raya", Common.service.MIG_OEM08_GetData_H("12810", "317101").Single().KELNM);

            screen.CurrentPostalCode.POSTCD = "12820";
            // Delete acts on the code loaded by typing, with no Edit step, and leaves only 12810
            // in the full listing.
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "12810" }, Common.service.Mig_OE001080_S(null, null, null, null).Select(p => p.POSTCD));
        }

        [Fact]
        public void PrintHandsTheTerritoriesToTheReport()
        {
            Add("12810", "Tebet Barat", "317101");
            Add("12910", "Karet", "317102");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM08.rpt");
            // The report gets the postal codes in POSTCD order plus the parent territory tables,
            // whose first rows carry the seeded city and province names.
            Assert.Equal(new[] { "12810", "12910" }, printed.Tables["OE001080"].Rows.Cast<DataRow>().Select(r => (string)r["POSTCD"]));
            Assert.Equal(2, printed.Tables["OE001070"].Rows.Count);
            Assert.Equal("Jakarta Selatan", printed.Tables["OE001060"].Rows[0]["KOTANM"]);
            Assert.Equal("DKI Jakarta", printed.Tables["OE001050"].Rows[0]["PROPNM"]);
            Assert.Equal("Jakarta", Formulas(printed)["City"]);
        }

        [Fact]
        public void SaveWithAnExistingCodeStoresNothing()
        {
            Add("12810", "Tebet Barat", "317101");

            screen.NewCommand.Execute(null);
            screen.CurrentPostalCode.POSTCD = "12810";
            screen.CurrentPostalCode.KELNM = "Another";
            screen.CurrentPostalCode.KCMCD = "317101";
            // A duplicate code raises no message box: Answering returns nothing, the reason goes
            // to ValidationMessage, and the stored name stays Tebet Barat.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Postal code 12810 already exists", screen.ValidationMessage);
            Assert.Equal("Tebet Barat", Common.service.MIG_OEM08_GetData_H("12810", "317101").Single().KELNM);
        }
    }
}
