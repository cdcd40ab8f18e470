/*
 * Tests a screen that shows and saves one sales point's setup, keyed by company C01, plant P01, a
 * BA and a sales point. The base constructor creates a new service with ADMIN logged in. Each test
 * builds its view model with its defaults loaded, then drives it through lookups, header fields
 * and the Edit and Save commands. Stored reads the saved row back through the service, and
 * Answering closes and captures the message boxes that Save raises.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class SYMS013Tests : ScreenTest
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own view model
        /// and service.
        /// </summary>
        readonly SYMS013ViewModel screen = new SYMS013ViewModel();

        public SYMS013Tests()
        {
            // The tests expect this to leave the header on SP1 of BA1, with MODIFYBY SETUP and
            // editing enabled.
            screen.AdjustDefaultControl();
        }

        static SY100020 Stored(string salesPoint)
        {
            // Single throws unless exactly one stored row matches C01/P01/BA1 and the given sales
            // point.
            return Common.service.Mig_SYMS013_GetData_H("C01", "P01", "BA1", salesPoint).Single();
        }

        [Fact]
        public void EditAndSaveStoresTheLoginsSetup()
        {
            Assert.Equal("SP1", screen.CurrentHeader.SALESPOINTCD);
            Assert.Equal("SETUP", screen.CurrentHeader.MODIFYBY);
            Assert.True(screen.IsEditEnabled);

            screen.EditCommand.Execute(null);
            Assert.True(screen.IsSaveEnabled);
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));

            // Save stamps the logged-in user and the profile's open date on SP1 only, so SP2's row
            // keeps SETUP2.
            Assert.Equal("ADMIN", Stored("SP1").MODIFYBY);
            Assert.Equal(LoginInstance.activeProfile.OpenDT, Stored("SP1").MODIFYDT);
            Assert.Equal("SETUP2", Stored("SP2").MODIFYBY);
            Assert.Equal(StateForm.StateNone, screen.State);
            Assert.Equal("ADMIN", screen.CurrentHeader.MODIFYBY);
        }

        [Fact]
        public void PickingOrTypingASalesPointLoadsItsSetup()
        {
            Assert.Equal(2, screen.LookupStockPointProcessCount("(CompanyCD = 'C01' and PlantCD = 'P01' and BACD = 'BA1')"));
            var page = (List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(1, 2, "PlantCD = 'P01'", "SALESPOINTCD");

            screen.CurrentStockPoint = page.Single();
            Assert.Equal("SP2", screen.CurrentHeader.SALESPOINTCD);
            Assert.Equal("SETUP2", screen.CurrentHeader.MODIFYBY);

            // Typing a code works the other way round: the lookup selection follows the header.
            screen.CurrentHeader.SALESPOINTCD = "SP1";
            Assert.Equal("SP1", screen.CurrentStockPoint.SALESPOINTCD);
            Assert.Equal("SETUP", screen.CurrentHeader.MODIFYBY);
        }

        [Fact]
        public void AnUnknownCodeIsNotFoundAndTheIncompleteSetupIsNotSaved()
        {
            screen.CurrentHeader.SALESPOINTCD = "ZZ";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Null(screen.CurrentStockPoint.SALESPOINTCD);
            screen.CurrentHeader.BACD = "ZZ";

            screen.EditCommand.Execute(null);
            // A failed validation raises no message box; the reason goes to ValidationMessage, and
            // the stored SP1 row is left unchanged.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("BACD", screen.ValidationMessage);
            Assert.Equal("SETUP", Stored("SP1").MODIFYBY);
        }

        [Fact]
        public void ASalesPointWithoutSetupShowsAnEmptyOneThatTheHierarchyCanLeave()
        {
            screen.CurrentBA = ((List<Mig_SY102010_S_Result>)screen.LookupBAProcessFilter(0, 10, "PlantCD = 'P01' and BACD = 'BA2'", null)).Single();
            screen.CurrentStockPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "SalesPointCD = 'SP3'", null)).Single();
            // SP3 has no stored setup, so the header holds only the chosen keys and editing stays
            // off.
            Assert.False(screen.IsEditEnabled);
            Assert.Equal(new[] { "P01", "BA2", "SP3" }, new[] { screen.CurrentHeader.PLANTCD, screen.CurrentHeader.BACD, screen.CurrentHeader.SALESPOINTCD });
            Assert.Null(screen.CurrentHeader.MODIFYBY);

            screen.CurrentBA = ((List<Mig_SY102010_S_Result>)screen.LookupBAProcessFilter(0, 10, "PlantCD = 'P01' and BACD = 'BA1'", null)).Single();
            screen.CurrentHeader.SALESPOINTCD = "SP2";
            Assert.Equal("SETUP2", screen.CurrentHeader.MODIFYBY);
            Assert.True(screen.IsEditEnabled);
        }
    }
}
