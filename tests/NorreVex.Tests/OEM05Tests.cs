/*
 * Drives the province master screen through its view model as a user would, then checks what
 * reaches the data service and the report. Each test builds its own screen and calls
 * AdjustDefaultControl before anything else. The Add helper runs New, fills in code and name, then
 * runs Save, and Stored reads a row back through the service. The tests cover the labels, loading
 * by a typed code, the paged lookup, edit, delete, print and the refusal of a repeated code.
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
    public class OEM05Tests : ScreenTest
    {
        readonly OEM05ViewModel screen = new OEM05ViewModel();

        public OEM05Tests()
        {
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Fails at once unless Save shows exactly one message box with the saved text, so a
        /// refused save stops the test at the Add call that caused it.
        /// </summary>
        void Add(string code, string name)
        {
            screen.NewCommand.Execute(null);
            screen.Province.PROPCD = code;
            screen.Province.PROPNM = name;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        /// <summary>
        /// Builds the filter text PROPCD = 'code'. Single throws unless exactly one row matches, so
        /// a read here also proves the code was stored once.
        /// </summary>
        static ProvinceRecord Stored(string code)
        {
            return Common.service.MIG_OE001050_S(null, null, "PROPCD = '" + code + "'", null).Single();
        }

        [Fact]
        public void AddStoresTheProvinceUnderTheCompanyCaptions()
        {
            // The labels carry the same Provinsi caption that the print test finds in TERRITORY1,
            // followed by Code or Name.
            Assert.Equal("Provinsi Code", screen.LabelCode);
            Assert.Equal("Provinsi Name", screen.LabelName);

            Add("31", "DKI Jakarta");
            Add("32", "Jawa Barat");

            Assert.Equal("Jawa Barat", Stored("32").PROPNM);
            Assert.Equal("ADMIN", Stored("32").CREATEBY);
            // The creation date must equal the active profile's OpenDT rather than the current
            // time, and RUSE starts as N.
            Assert.Equal(LoginInstance.activeProfile.OpenDT, Stored("32").CREATEDT);
            Assert.Equal("N", Stored("32").RUSE);
            Assert.Equal(StateForm.Normal, screen.State);
        }

        [Fact]
        public void TypingACodeLoadsTheProvinceAndAnUnknownOneSaysNotFound()
        {
            Add("31", "DKI Jakarta");

            screen.Province.PROPCD = "31";
            Assert.Equal("DKI Jakarta", screen.Province.PROPNM);
            Assert.True(screen.IsEditEnabled);

            screen.CancelCommand.Execute(null);
            screen.Province.PROPCD = "99";
            Assert.Equal("Province not found!", screen.ValidationMessage);
            // An unknown code is refused by clearing PROPCD back to null, which also leaves Edit
            // disabled.
            Assert.Null(screen.Province.PROPCD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupPagesFiltersAndPicksAProvince()
        {
            Add("31", "DKI Jakarta");
            Add("32", "Jawa Barat");
            Add("33", "Jawa Tengah");

            // Worked count: of codes 31, 32 and 33, only the two Jawa names match the LIKE filter.
            Assert.Equal(2, screen.LookupProvinceProcessCount("PROPNM LIKE 'Jawa%'"));
            // Starting at row 0 and taking two rows ordered by PROPCD DESC gives 33 and then 32,
            // so page[1] below is 32.
            var page = (List<MIG_OE001050_S_Result>)screen.LookupProvinceProcessFilter(0, 2, null, "PROPCD DESC");
            Assert.Equal(new[] { "33", "32" }, page.Select(p => p.PROPCD));

            // Picking a lookup row loads it as the current province and enables Delete.
            screen.setProvince(page[1]);
            Assert.Equal("Jawa Barat", screen.Province.PROPNM);
            Assert.True(screen.IsDeleteEnabled);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheProvince()
        {
            Add("31", "DKI Jakarta");
            Add("32", "Jawa Barat");

            screen.Province.PROPCD = "31";
            screen.EditCommand.Execute(null);
            screen.Province.PROPNM = "Jakarta Raya";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Jakarta Raya", Stored("31").PROPNM);
            // Editing changes the name in place and keeps the original CREATEBY.
            Assert.Equal("ADMIN", Stored("31").CREATEBY);

            // Typing code 32 loads that province, and Delete then removes it, leaving one of the
            // two rows.
            screen.Province.PROPCD = "32";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(1, screen.LookupProvinceProcessCount(null));
        }

        [Fact]
        public void PrintHandsTheProvincesAndCaptionsToTheReport()
        {
            Add("31", "DKI Jakarta");
            Add("32", "Jawa Barat");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM05.rpt");
            // The report gets both saved provinces in OE001050, the captions in OE000010, and the
            // company name as a formula field.
            Assert.Equal(new[] { "31", "32" }, printed.Tables["OE001050"].Rows.Cast<DataRow>().Select(r => (string)r["PROPCD"]));
            Assert.Equal("Provinsi", printed.Tables["OE000010"].Rows[0]["TERRITORY1"]);
            Assert.Equal("NorreVex Trading", Formulas(printed)["companynm"]);
        }

        [Fact]
        public void SaveWithAnExistingCodeStoresNothing()
        {
            Add("31", "DKI Jakarta");

            screen.NewCommand.Execute(null);
            screen.Province.PROPCD = "31";
            screen.Province.PROPNM = "Another";
            // A repeated code brings no message box; the refusal shows only in ValidationMessage,
            // and the stored name is unchanged.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Province code 31 already exists", screen.ValidationMessage);
            Assert.Equal("DKI Jakarta", Stored("31").PROPNM);
        }
    }
}
