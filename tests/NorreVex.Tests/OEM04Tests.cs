/*
 * Tests the market master screen, where markets are kept per plant and business area. Markets
 * typed without picking go under P01 and BA1. Picking another plant from the lookup clears the
 * business area, which is then picked again. Codes are checked on assignment: in add mode a stored
 * code is refused, otherwise an unknown one is. Stored markets are read back by company, plant,
 * business area and market code.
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
    public class OEM04Tests : ScreenTest
    {
        readonly OEM04ViewModel screen = new OEM04ViewModel();

        public OEM04Tests()
        {
            screen.AdjustDefaultControl();
        }

        void Add(string code, string name)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentMarket.MARKETCD = code;
            screen.CurrentMarket.MARKETNM = name;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddStoresTheMarketUnderThePlantAndBusinessAreaPicked()
        {
            Add("M01", "Market One");

            screen.NewCommand.Execute(null);
            // Choosing P02 clears the business area, so it must be picked again, and P02 has one.
            screen.CurrentPlant = ((List<Mig_SY101010_S_Result>)screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P02'", null)).Single();
            Assert.Null(screen.CurrentMarket.BACD);
            Assert.Equal(1, screen.LookupBusinessAreaProcessCount("PLANTCD = 'P02'"));
            screen.CurrentBusinessArea = ((List<Mig_SY102010_S_Result>)screen.LookupBusinessAreaProcessFilter(0, 10, "PLANTCD = 'P02'", null)).Single();
            // M01 is reused under P02 and saves, so the same code can exist under another plant.
            screen.CurrentMarket.MARKETCD = "M01";
            screen.CurrentMarket.MARKETNM = "Market Bandung";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            var stored = Common.service.MIG_OEM04_GetData_H("C01", "P02", "BA1", "M01").Single();
            Assert.Equal("Market Bandung", stored.MARKETNM);
            // A new row also has MODIFYBY set to the login user and RUSE N.
            Assert.Equal("ADMIN", stored.MODIFYBY);
            Assert.Equal("N", stored.RUSE);
            Assert.Equal("Market One", Common.service.MIG_OEM04_GetData_H("C01", "P01", "BA1", "M01").Single().MARKETNM);
            // After saving, the screen is in View state and back on plant P01.
            Assert.Equal(StateForm.View, screen.State);
            Assert.Equal("P01", screen.CurrentMarket.PLANTCD);
        }

        [Fact]
        public void TypingAnExistingCodeWhileAddingSaysItExists()
        {
            Add("M01", "Market One");

            screen.NewCommand.Execute(null);
            // In add mode an existing code is refused on assignment and cleared.
            screen.CurrentMarket.MARKETCD = "M01";
            Assert.Equal("Market code already exist", screen.ValidationMessage);
            Assert.Null(screen.CurrentMarket.MARKETCD);
        }

        [Fact]
        public void TypingACodeLoadsTheMarketAndAnUnknownOneSaysNotFound()
        {
            Add("M01", "Market One");

            // Outside add mode a known code loads the market and enables Edit. ZZ is refused,
            // cleared and disables Edit.
            screen.CurrentMarket.MARKETCD = "M01";
            Assert.Equal("Market One", screen.CurrentMarket.MARKETNM);
            Assert.True(screen.IsEditEnabled);

            screen.CurrentMarket.MARKETCD = "ZZ";
            Assert.Equal("Market not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentMarket.MARKETCD);
            Assert.False(screen.IsEditEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickAMarket()
        {
            Add("M01", "Market One");
            Add("M02", "Market Two");
            Add("M03", "Market Three");

            // Two plants exist with no filter.
            Assert.Equal(2, screen.LookupPlantProcessCount(null));
            Assert.Equal(2, screen.LookupMarketProcessCount("MARKETNM <> 'Market One'"));
            // From row 0, two rows sorted descending give M03 and M02. SetMarket on the second
            // loads M02.
            var page = (List<Mig_OE001040_S_Result>)screen.LookupMarketProcessFilter(0, 2, "BACD = 'BA1'", "MARKETCD DESC");
            Assert.Equal(new[] { "M03", "M02" }, page.Select(m => m.MARKETCD));

            screen.SetMarket(page[1]);
            Assert.Equal("Market Two", screen.CurrentMarket.MARKETNM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheMarket()
        {
            Add("M01", "Market One");
            Add("M02", "Market Two");

            screen.CurrentMarket.MARKETCD = "M01";
            screen.EditCommand.Execute(null);
            screen.CurrentMarket.MARKETNM = "Market First";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Market First", Common.service.MIG_OEM04_GetData_H("C01", "P01", "BA1", "M01").Single().MARKETNM);

            screen.CurrentMarket.MARKETCD = "M02";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            // Listing with null arguments shows only M01 left.
            Assert.Equal(new[] { "M01" }, Common.service.Mig_OE001040_S(null, null, null, null).Select(m => m.MARKETCD));
        }

        [Fact]
        public void PrintHandsTheMarketsAndCompanyToTheReport()
        {
            Add("M01", "Market One");
            Add("M02", "Market Two");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM04.rpt");
            // Print hands over both markets with the company row and a postcode formula.
            Assert.Equal(new[] { "M01", "M02" }, printed.Tables["OE001040"].Rows.Cast<DataRow>().Select(r => (string)r["MARKETCD"]));
            Assert.Equal("NorreVex Trading", printed.Tables["SY100010"].Rows[0]["COMPANYNM"]);
            Assert.Equal("10110", Formulas(printed)["postcode"]);
        }
    }
}
