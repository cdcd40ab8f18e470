/*
 * Tests the screen that gives one user rights on several screen codes. AddRights picks the user,
 * adds a grid row per screen from the screen lookup, sets RDisplay on every row and saves. Stored
 * reads the user's rows for C01, P01, BA1 and SP1, sorted by screen code. Saves add rows, an edit
 * sets a right on every row, and Delete removes only the rows still marked when it runs.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterUserFormsTests : SecurityTest
    {
        readonly MasterUserFormsViewModel screen = new MasterUserFormsViewModel();

        public MasterUserFormsTests()
        {
            AddForms("OEM01", "OEM02", "OEM03");
            AddUsers("U01", "U02");
            screen.AdjustDefaultControl();
        }

        void Look(string user)
        {
            screen.CurrentLookMasterUser = Pick<Mig_SY109031_S_Result>(screen.LookupMasterUserProcessFilter(0, 10, "USERCD = '" + user + "'", null));
        }

        void AddRow(string form)
        {
            screen.AddNewGridRow();
            var row = screen.GridItemCollections.Last();
            // The row is added empty and filled from the screen just picked, so the pick must come
            // between AddNewGridRow and PopulateGridItem.
            screen.CurrentForm = Pick<Mig_SY109010bySY109032_S_Result>(screen.LookupFormProcessFilter(0, 10, "FORMCD = '" + form + "'", null));
            screen.PopulateGridItem(row);
        }

        void AddRights(string user, params string[] forms)
        {
            screen.NewCommand.Execute(null);
            Look(user);
            foreach (string form in forms)
                AddRow(form);
            screen.AdjustGridCell("RDisplay", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        static List<Mig_SY109032_S_Result> Stored(string user)
        {
            return Common.service.Mig_SY109032_S(null, null, "a.CompanyCD = 'C01' and a.PlantCD = 'P01' and a.BACD = 'BA1' and a.Salespointcd = 'SP1' and a.UserCD = '" + user + "'", "FORMCD");
        }

        [Fact]
        public void AddStoresTheUsersRightsAgainAndAgain()
        {
            AddRights("U01", "OEM01", "OEM02");
            AddRights("U01", "OEM03");

            // The second save adds OEM03 next to the two earlier rows.
            Assert.Equal(new[] { "OEM01", "OEM02", "OEM03" }, Stored("U01").Select(r => r.FORMCD));
            // The stored rows carry the user's name, "User U01" for U01.
            Assert.Equal("User U01", Stored("U01")[0].USERNM);
            Assert.All(Stored("U01"), r => Assert.Equal((short)1, r.RDISPLAY));
        }

        [Fact]
        public void EditSetsARightOnEveryRowAndDeleteRemovesOnlyTheMarkedRows()
        {
            AddRights("U01", "OEM01", "OEM02");
            AddRights("U02", "OEM01", "OEM02");

            Look("U01");
            screen.EditCommand.Execute(null);
            screen.AdjustGridCell("RDelete", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.All(Stored("U01"), r => Assert.Equal((short)1, r.RDELETE));

            Look("U01");
            // OEM01 is marked for U01, but picking U02 drops that mark: Delete removes only OEM02
            // from U02, and U01 keeps both rows.
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.FORMCD == "OEM01"), 0);
            Look("U02");
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.FORMCD == "OEM02"), 0);
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "OEM01" }, Stored("U02").Select(r => r.FORMCD));
            Assert.Equal(2, Stored("U01").Count);
        }

        [Fact]
        public void SaveWithoutAUserStoresNothing()
        {
            screen.NewCommand.Execute(null);
            AddRow("OEM01");

            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            // Nothing is stored at all; the count with no filter is 0.
            Assert.Equal(0, Common.service.Mig_SY109032_C(null));
        }
    }
}
