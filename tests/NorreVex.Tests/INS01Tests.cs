/*
 * Tests a setup screen that stores flags per sales point for receiving, PO quantity and value, and
 * WMS expiry, together with its New, Edit and Delete state. Add creates the SP1 setup through the
 * screen, and Stored reads it back from the service, so each test checks both the screen and what
 * reached storage. The flags gate each other: RECEIVECHECK "Y" enables the receiving-PO options
 * and clears POVAL, and EXP_WMS "Y" enables the expiry check. Picking or typing a sales point
 * reloads that point's setup and switches between New and Edit.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class INS01Tests : ScreenTest
    {
        readonly INS01ViewModel screen = new INS01ViewModel();

        public INS01Tests()
        {
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Reads the stored setup of sales point SP1 under company C01, plant P01 and area BA1. The
        /// tests expect one row or none.
        /// </summary>
        static List<MIG_INS01_GetData_Result> Stored()
        {
            return Common.service.MIG_INS01_GetData("C01", "P01", "BA1", "SP1");
        }

        /// <summary>
        /// Creates the SP1 setup with all three flags at "Y". The tests that need an existing
        /// record call this first.
        /// </summary>
        void Add()
        {
            screen.NewCommand.Execute(null);
            screen.CurrentHeader.RECEIVECHECK = "Y";
            screen.CurrentHeader.EXP_WMS = "Y";
            screen.CurrentHeader.CHKEXPIREDT_WMS = "Y";
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void NewStoresTheSetupWithTheFlagsThatEnableEachOther()
        {
            Assert.True(screen.IsNewEnabled);
            Assert.False(screen.IsEditEnabled);
            screen.NewCommand.Execute(null);
            // A new header starts with POVAL "N". Setting RECEIVECHECK to "Y" enables the
            // receiving-PO fields and clears POVAL to null.
            Assert.Equal("N", screen.CurrentHeader.POVAL);
            screen.CurrentHeader.RECEIVECHECK = "Y";
            Assert.True(screen.IsReceivingPOEnabled);
            Assert.Null(screen.CurrentHeader.POVAL);
            screen.CurrentHeader.EXP_WMS = "Y";
            Assert.True(screen.IsCheckExpiredEnabled);
            screen.CurrentHeader.CHKEXPIREDT_WMS = "Y";
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));

            var stored = Stored().Single();
            // POQTY was never set here, yet it is stored as "Y" next to the flags that were set.
            Assert.Equal(new[] { "Y", "Y", null, "Y", "Y" }, new[] { stored.RECEIVECHECK, stored.POQTY, stored.POVAL, stored.EXP_WMS, stored.CHKEXPIREDT_WMS });
            Assert.Equal("ADMIN", stored.CREATEBY);
            // The creation date is the profile's open date, not the clock.
            Assert.Equal(LoginInstance.activeProfile.OpenDT, stored.CREATEDT);
            // Once the record exists, New turns off and Edit and Delete turn on.
            Assert.True(screen.IsEditEnabled && screen.IsDeleteEnabled);
            Assert.False(screen.IsNewEnabled);
        }

        [Fact]
        public void EditChangesTheSetupAndDeleteRemovesIt()
        {
            Add();

            screen.EditCommand.Execute(null);
            Assert.True(screen.IsReceivingPOEnabled && screen.IsCheckExpiredEnabled);
            screen.CurrentHeader.RECEIVECHECK = "N";
            screen.CurrentHeader.EXP_WMS = "N";
            // Turning both parent flags to "N" disables the options that depend on them.
            Assert.False(screen.IsReceivingPOEnabled || screen.IsCheckExpiredEnabled);
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));
            var stored = Stored().Single();
            // Only the parent flags were changed, yet the stored POQTY becomes null and
            // CHKEXPIREDT_WMS becomes "N".
            Assert.Equal(new[] { "N", null, "N", "N" }, new[] { stored.RECEIVECHECK, stored.POQTY, stored.EXP_WMS, stored.CHKEXPIREDT_WMS });

            Assert.Equal(new[] { "Delete Success!!" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Empty(Stored());
            Assert.True(screen.IsNewEnabled);
        }

        [Fact]
        public void PickingASalesPointLoadsItsSetupAndAnUnknownCodeIsNotSaved()
        {
            Add();

            // Picking SP2, which has no setup, leaves an empty header and turns New back on.
            // Typing SP1 again loads its stored flags and enables Edit.
            screen.CurrentStockPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "SalesPointCD = 'SP2'", null)).Single();
            Assert.Null(screen.CurrentHeader.RECEIVECHECK);
            Assert.True(screen.IsNewEnabled);
            screen.CurrentHeader.SALESPOINTCD = "SP1";
            Assert.Equal("Y", screen.CurrentHeader.RECEIVECHECK);
            Assert.True(screen.IsEditEnabled);

            screen.CurrentHeader.SALESPOINTCD = "ZZ";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.EditCommand.Execute(null);
            // With an unknown sales point, Save gives no answer and its message names
            // SALESPOINTCD, so the stored SP1 row keeps "Y".
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("SALESPOINTCD", screen.ValidationMessage);
            Assert.Equal("Y", Stored().Single().RECEIVECHECK);
        }

        [Fact]
        public void NewKeepsItsEntriesWhenItsSalesPointIsPicked()
        {
            Add();
            screen.CurrentStockPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "SalesPointCD = 'SP2'", null)).Single();

            screen.NewCommand.Execute(null);
            screen.CurrentHeader.EXP_WMS = "Y";
            screen.CurrentHeader.SALESPOINTCD = "SP1";
            // Typing SP1 while creating a new record does not load SP1's setup: the entered
            // EXP_WMS stays "Y" and RECEIVECHECK stays null.
            Assert.Equal(new[] { null, "Y" }, new[] { screen.CurrentHeader.RECEIVECHECK, screen.CurrentHeader.EXP_WMS });
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            // The new record is refused under SP1 because SP1 already has a setup.
            Assert.Equal("Data already exist!", screen.ValidationMessage);

            screen.CurrentHeader.SALESPOINTCD = "SP2";
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));
            var stored = Common.service.MIG_INS01_GetData("C01", "P01", "BA1", "SP2").Single();
            // Only EXP_WMS was set, yet SP2 stores POQTY "Y", POVAL "N" and CHKEXPIREDT_WMS "N",
            // and SP1's row is left as it was.
            Assert.Equal(new[] { "Y", "N", "Y", "N" }, new[] { stored.POQTY, stored.POVAL, stored.EXP_WMS, stored.CHKEXPIREDT_WMS });
            Assert.Equal("Y", Stored().Single().RECEIVECHECK);
        }
    }
}
