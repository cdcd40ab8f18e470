/*
 * Tests the screen that gives one user group rights on several screen codes. AddRights picks the
 * group, adds a grid row per screen, sets RDisplay on all rows and saves. Stored reads the group's
 * rows sorted by screen code. The tests also page the grid through ProcessGridDetailCount and
 * ProcessGridDetailFilter. They check that saves add rows, an edit sets a right on every row,
 * Delete removes only the rows still marked, and a save without a group stores nothing.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterUserGroupByFormTests : SecurityTest
    {
        readonly MasterUserGroupByFormViewModel screen = new MasterUserGroupByFormViewModel();

        public MasterUserGroupByFormTests()
        {
            AddForms("OEM01", "OEM02", "OEM03");
            screen.AdjustDefaultControl();
        }

        void Look(string group)
        {
            screen.CurrentLookGroupUser = Pick<Mig_SY109021_S_Result>(screen.LookupGroupProcessFilter(0, 10, "USGRUPCD = '" + group + "'", null));
        }

        void AddRights(string group, params string[] forms)
        {
            screen.NewCommand.Execute(null);
            Look(group);
            foreach (string form in forms)
            {
                screen.AddNewGridRow();
                // The row is added empty and filled from the screen just picked, so the pick must
                // come between the two calls.
                var row = screen.GridItemCollections.Last();
                screen.CurrentForm = Pick<Mig_SY109010bySY109022_S_Result>(screen.LookupFormProcessFilter(0, 10, "FORMCD = '" + form + "'", null));
                screen.PopulateGridItem(row);
            }
            screen.AdjustGridCell("RDisplay", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        static List<Mig_SY109022_S_Result> Stored(string group)
        {
            return Common.service.Mig_SY109022_S(null, null, "a.UsGrupCD = '" + group + "'", "FORMCD");
        }

        [Fact]
        public void AddStoresTheGroupsRightsAgainAndAgainAndTheGridPagesThem()
        {
            AddRights("SLS", "OEM01", "OEM02");
            AddRights("SLS", "OEM03");

            // The second save adds OEM03 to the group's two earlier rows.
            Assert.Equal(new[] { "OEM01", "OEM02", "OEM03" }, Stored("SLS").Select(r => r.FORMCD));
            Assert.All(Stored("SLS"), r => Assert.Equal((short)1, r.RDISPLAY));
            // The stored rows carry the screen name, "Screen OEM02" for OEM02.
            Assert.Equal("Screen OEM02", Stored("SLS")[1].FORMNM);

            Assert.Equal(3, screen.ProcessGridDetailCount("a.UsGrupCD = 'SLS' "));
            // Sorted descending, the codes are OEM03, OEM02, OEM01. Starting at 1 with 3 as the
            // second argument skips OEM03 and returns OEM02 and OEM01.
            screen.ProcessGridDetailFilter(1, 3, "a.UsGrupCD = 'SLS' ", "FORMCD DESC");
            Assert.Equal(new[] { "OEM02", "OEM01" }, screen.GridItemCollections.Select(r => r.FORMCD));
        }

        [Fact]
        public void EditSetsARightOnEveryRowAndDeleteRemovesOnlyTheMarkedRows()
        {
            AddRights("ADM", "OEM01", "OEM02");
            AddRights("SLS", "OEM01", "OEM02");

            Look("ADM");
            screen.EditCommand.Execute(null);
            screen.AdjustGridCell("RPrint", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.All(Stored("ADM"), r => Assert.Equal((short)1, r.RPRINT));

            Look("ADM");
            // OEM01 is marked for ADM, but picking SLS drops that mark: Delete removes only OEM02
            // from SLS, and ADM keeps both rows.
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.FORMCD == "OEM01"), 0);
            Look("SLS");
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.FORMCD == "OEM02"), 0);
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "OEM01" }, Stored("SLS").Select(r => r.FORMCD));
            Assert.Equal(2, Stored("ADM").Count);
        }

        [Fact]
        public void SaveWithoutAGroupStoresNothing()
        {
            screen.NewCommand.Execute(null);
            screen.AddNewGridRow();
            screen.CurrentForm = Pick<Mig_SY109010bySY109022_S_Result>(screen.LookupFormProcessFilter(0, 10, "FORMCD = 'OEM01'", null));
            screen.PopulateGridItem(screen.GridItemCollections.Single());

            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            // The grid count with no filter is 0, so nothing was stored for any group.
            Assert.Equal(0, screen.ProcessGridDetailCount(null));
        }
    }
}
