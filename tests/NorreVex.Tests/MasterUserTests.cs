/*
 * Drives the master user screen's view model as a user would, through its New, Edit, Save and
 * Delete commands and its lookups. Stored rows are read back through Common.service by user,
 * company, plant, business area and sales point. Each test builds users with Add and selects an
 * existing one with Look. It reads the messages a command raised from the list that Answering
 * returns around it.
 */
using System.Collections.Generic;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterUserTests : SecurityTest
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each fact. Every test therefore starts
        /// from its own view model, and the constructor's AdjustDefaultControl call runs before any
        /// command.
        /// </summary>
        readonly MasterUserViewModel screen = new MasterUserViewModel();

        public MasterUserTests()
        {
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Returns whatever Answering collects around Save, so callers can expect the saved
        /// message, or an empty list when validation stops the save. The name is derived from the
        /// code, so U01 is stored as User U01.
        /// </summary>
        List<string> Add(string code, string password, string retyped)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentMasterUser.USERCD = code;
            screen.CurrentMasterUser.USERNM = "User " + code;
            screen.CurrentMasterUser.USERPASS = password;
            screen.RetypePassword = retyped;
            return Answering(() => screen.SaveCommand.Execute(null));
        }

        void Look(string code)
        {
            // The filter is built by quoting the code, so U01 gives USERCD = 'U01'. Pick takes the
            // match from the ten-row page requested at offset 0.
            screen.CurrentLookMasterUser = Pick<Mig_SY109031_S_Result>(screen.LookupMasterUserProcessFilter(0, 10, "USERCD = '" + code + "'", null));
        }

        [Fact]
        public void AddStoresUsersAtTheLoginsOrAPickedLocation()
        {
            Assert.Equal(new[] { "Your data has been saved" }, Add("U01", "secret", "secret"));

            screen.NewCommand.Execute(null);
            screen.CurrentMasterUser.USERCD = "U02";
            screen.CurrentMasterUser.USERNM = "User U02";
            screen.CurrentPlant = Pick<Mig_SY101010_S_Result>(screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P02'", null));
            screen.CurrentBusinessArea = Pick<Mig_SY102010_S_Result>(screen.LookupBusinessAreaProcessFilter(0, 10, "PLANTCD = 'P02'", null));
            screen.CurrentSalesPoint = Pick<Mig_SY103010_S_Result>(screen.LookupSalesPointProcessFilter(0, 10, "PLANTCD = 'P02'", null));
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            Assert.Equal("secret", Common.service.GetSY109031ByID("U01", "C01", "P01", "BA1", "SP1").USERPASS);
            Assert.Equal("User U02", Common.service.GetSY109031ByID("U02", "C01", "P02", "BA1", "SP1").USERNM);
            // Two users are added here yet three are counted, so one user row exists before the
            // test.
            Assert.Equal(3, screen.LookupMasterUserProcessCount(null));
        }

        [Fact]
        public void EditChangesTheUserAndDeleteRemovesAnother()
        {
            Add("U01", "secret", "secret");
            Add("U02", "secret", "secret");

            Look("U01");
            // Looking a user up fills RetypePassword with the stored password, so an edit that
            // keeps the password still passes the confirmation check.
            Assert.Equal("secret", screen.RetypePassword);
            screen.EditCommand.Execute(null);
            screen.CurrentMasterUser.USERNM = "Renamed";
            screen.CurrentMasterUser.USERPASS = "changed";
            screen.RetypePassword = "changed";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            var stored = Common.service.GetSY109031ByID("U01", "C01", "P01", "BA1", "SP1");
            Assert.Equal("Renamed", stored.USERNM);
            Assert.Equal("changed", stored.USERPASS);

            Look("U02");
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Null(Common.service.GetSY109031ByID("U02", "C01", "P01", "BA1", "SP1"));
            Assert.Equal(2, screen.LookupMasterUserProcessCount(null));
        }

        [Fact]
        public void AConfirmPasswordThatDiffersStoresNothing()
        {
            // The confirmation differs by two swapped letters, so Save returns no message and
            // nothing is stored.
            Assert.Empty(Add("U01", "secret", "secrte"));

            Assert.Equal("'Confirm password' and 'Password' do not match", screen.ValidationMessage);
            Assert.Null(Common.service.GetSY109031ByID("U01", "C01", "P01", "BA1", "SP1"));
        }
    }
}
