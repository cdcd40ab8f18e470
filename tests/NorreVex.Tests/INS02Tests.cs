/*
 * Tests a screen that sets, for each sales point and transaction type, a default site, a
 * write-to-GL flag, and two debit and two credit accounts. PickType lists the transaction types of
 * a sales point through the lookup and selects one, which loads its stored setup into the header.
 * Stored rows are read back with Mig_INS02_GetData, keyed by company, plant, area, sales point and
 * type. An unknown sales point code blocks saving, and a type that has no setup at the current
 * sales point leaves Edit off.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class INS02Tests : ScreenTest
    {
        readonly INS02ViewModel screen = new INS02ViewModel();

        public INS02Tests()
        {
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Selects the type with the given code from the lookup rows of the sales point, sorted by
        /// TRANSTP. Single fails the test if the code is missing or repeated.
        /// </summary>
        void PickType(string salesPoint, string type)
        {
            var where = "SALESPOINTCD = '" + salesPoint + "'";
            var types = (List<Mig_IN109020_S_Result>)screen.LookupTransactionTypeProcessFilter(0, 10, where, "TRANSTP");
            screen.CurrentTransactionType = types.Single(t => t.TRANSTP == type);
        }

        [Fact]
        public void EditStoresTheSiteTheGLFlagAndTheFourAccounts()
        {
            // In the test data, SP1 has two transaction types.
            Assert.Equal(2, screen.LookupTransactionTypeProcessCount("SALESPOINTCD = 'SP1'"));
            PickType("SP1", "RCV");
            Assert.True(screen.IsEditEnabled);

            screen.EditCommand.Execute(null);
            // The account fields stay disabled until WRITETOGL is "Y".
            Assert.False(screen.IsWrittenEnabled);
            Assert.Equal(2, screen.LookupDefSiteCodeProcessCount("PLANTCD = 'P01'"));
            screen.CurrentDefSiteCode = ((List<Mig_IN000060_S_Result>)screen.LookupDefSiteCodeProcessFilter(0, 10, "PLANTCD = 'P01' and SITECD = 'WH2'", null)).Single();
            screen.CurrentHeader.WRITETOGL = "Y";
            Assert.True(screen.IsWrittenEnabled);
            // The first four accounts by ACTCD fill the two debit and then the two credit slots in
            // order, giving 1101, 1201, 2101 and 4101 below.
            var accounts = (List<Mig_GL001020_S_Result>)screen.LookupDebitKreditProcessFilter(0, 4, null, "ACTCD");
            screen.CurrentLookDebit1 = accounts[0];
            screen.CurrentLookDebit2 = accounts[1];
            screen.CurrentLookKredit1 = accounts[2];
            screen.CurrentLookKredit2 = accounts[3];
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));

            var stored = Common.service.Mig_INS02_GetData("C01", "P01", "BA1", "SP1", "RCV").Single();
            Assert.Equal("Transit Warehouse", stored.SITENM);
            Assert.Equal("Y", stored.WRITETOGL);
            Assert.Equal(new decimal?[] { 1101, 1201, 2101, 4101 }, new[] { stored.ACTCDDB1, stored.ACTCDDB2, stored.ACTCDCR1, stored.ACTCDCR2 });
            Assert.Equal("ADMIN", stored.MODIFYBY);
            // Only the edited RCV setup changed; the ISS setup of the same sales point keeps
            // WRITETOGL "N".
            Assert.Equal("N", Common.service.Mig_INS02_GetData("C01", "P01", "BA1", "SP1", "ISS").Single().WRITETOGL);

            // Picking the type again reloads the saved site into the site lookup.
            PickType("SP1", "RCV");
            Assert.Equal("Transit Warehouse", screen.CurrentDefSiteCode.SITENM);
        }

        [Fact]
        public void ATypedSalesPointLoadsItsTypeAndAnUnknownCodeIsNotSaved()
        {
            screen.CurrentHeader.SALESPOINTCD = "SP2";
            PickType("SP2", "RCV");
            // The typed SP2 is kept, and the SP2 RCV setup is loaded, recognised by its MODIFYBY
            // "SETUP2".
            Assert.Equal("SP2", screen.CurrentHeader.SALESPOINTCD);
            Assert.Equal("SETUP2", screen.CurrentHeader.MODIFYBY);

            screen.CurrentHeader.SALESPOINTCD = "ZZ";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.EditCommand.Execute(null);
            // With an unknown code, Save gives no answer and names SALESPOINTCD, and the stored
            // row keeps MODIFYBY "SETUP2".
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("SALESPOINTCD", screen.ValidationMessage);
            Assert.Equal("SETUP2", Common.service.Mig_INS02_GetData("C01", "P01", "BA1", "SP2", "RCV").Single().MODIFYBY);
        }

        [Fact]
        public void ATypeWithoutSetupAtTheSalesPointLeavesAnEmptyHeaderAndTheHierarchyCanChange()
        {
            screen.CurrentHeader.SALESPOINTCD = "SP2";
            // ISS is listed for SP1 but looked up at the typed SP2, which has no ISS setup, so
            // Edit stays off and the header keeps SP2.
            PickType("SP1", "ISS");
            Assert.False(screen.IsEditEnabled);
            Assert.Equal("SP2", screen.CurrentHeader.SALESPOINTCD);

            // Choosing SP1 through the stock-point lookup changes the sales point, and the same
            // type then loads SP1's setup, stamped "SETUP".
            screen.CurrentStockPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "PlantCD = 'P01' and SalesPointCD = 'SP1'", null)).Single();
            PickType("SP1", "ISS");
            Assert.True(screen.IsEditEnabled);
            Assert.Equal("SETUP", screen.CurrentHeader.MODIFYBY);
        }
    }
}
