/*
 * Tests the screen that places users in a user group under a plant, business area and sales point.
 * AddMembers picks the group, adds a grid row per user from the user lookup and saves. Where
 * builds the filter for a group at C01, P01, BA1 and SP1, and it is used both to read storage and
 * to page the grid. Saves add members, an edit with no change keeps them, and Delete removes only
 * the rows still marked. A group picked under another plant shows no rows until the location
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterUserGroupTests : SecurityTest
    {
        readonly MasterUserGroupViewModel screen = new MasterUserGroupViewModel();

        public MasterUserGroupTests()
        {
            AddUsers("U01", "U02");
            screen.AdjustDefaultControl();
        }

        void Look(string group)
        {
            screen.CurrentLookGroup = Pick<Mig_SY109021_S_Result>(screen.LookupUserGroupProcessFilter(0, 10, "USGRUPCD = '" + group + "'", null));
        }

        void AddRow(string user)
        {
            screen.AddNewGridRow();
            var row = screen.GridItemCollections.Last();
            // The row is added empty and filled from the user just picked, so the pick must come
            // between AddNewGridRow and PopulateGridItem.
            screen.CurrentUserGroup = Pick<Mig_SY109031bySY109023_S_Result>(screen.LookupUserByGrupProcessFilter(0, 10, "USERCD = '" + user + "'", null));
            screen.PopulateGridItem(row);
        }

        void AddMembers(string group, params string[] users)
        {
            screen.NewCommand.Execute(null);
            Look(group);
            foreach (string user in users)
                AddRow(user);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        static string Where(string group)
        {
            // Stored and the grid paging share this filter, so both see the same rows of one group
            // at one location.
            return "a.CompanyCD = 'C01' and a.PlantCD = 'P01' and a.BACD = 'BA1' and a.Salespointcd = 'SP1' and a.UsGrupCD = '" + group + "'";
        }

        static List<Mig_SY109023_S_Result> Stored(string group)
        {
            return Common.service.Mig_SY109023_S(null, null, Where(group), "USERCD");
        }

        [Fact]
        public void AddStoresTheMembersAgainAndAgainAndTheGridPagesThem()
        {
            AddMembers("SLS", "U01", "U02");
            AddMembers("SLS", "ADMIN");

            // ADMIN, added by the second save, joins U01 and U02.
            Assert.Equal(new[] { "ADMIN", "U01", "U02" }, Stored("SLS").Select(r => r.USERCD));
            // Sorted by user code, the third row is U02, stored with the name "User U02".
            Assert.Equal("User U02", Stored("SLS")[2].USERNM);

            Assert.Equal(3, screen.ProcessGridDetailCount(Where("SLS")));
            screen.ProcessGridDetailFilter(1, 3, Where("SLS"), "USERCD DESC");
            // Sorted descending, the codes are U02, U01, ADMIN. Starting at 1 with 3 skips U02 and
            // returns U01 and ADMIN.
            Assert.Equal(new[] { "U01", "ADMIN" }, screen.GridItemCollections.Select(r => r.USERCD));
        }

        [Fact]
        public void EditKeepsTheMembersAndDeleteRemovesOnlyTheMarkedRows()
        {
            AddMembers("SLS", "U01", "U02");
            AddMembers("FIN", "U01", "U02");

            Look("SLS");
            screen.EditCommand.Execute(null);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            // Saving an edit without changes keeps both members.
            Assert.Equal(new[] { "U01", "U02" }, Stored("SLS").Select(r => r.USERCD));

            Look("SLS");
            // U01 is marked in SLS, but picking FIN drops that mark: Delete removes only U02 from
            // FIN, and SLS keeps both members.
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.USERCD == "U01"), 0);
            Look("FIN");
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.USERCD == "U02"), 0);
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "U01" }, Stored("FIN").Select(r => r.USERCD));
            Assert.Equal(2, Stored("SLS").Count);
        }

        [Fact]
        public void AGroupPickedBeforeTheBusinessAreaAndSalesPointLoadsOnceTheyArePicked()
        {
            AddMembers("SLS", "U01");

            screen.CurrentPlant = Pick<Mig_SY101010_S_Result>(screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P02'", null));
            Look("SLS");
            // SLS has no members under plant P02, so the grid stays null and Edit is off.
            Assert.Null(screen.GridItemCollections);
            Assert.False(screen.IsEditEnabled);

            screen.CurrentPlant = Pick<Mig_SY101010_S_Result>(screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P01'", null));
            screen.CurrentBusinessArea = Pick<Mig_SY102010_S_Result>(screen.LookupBusinessAreaProcessFilter(0, 10, "PLANTCD = 'P01' and BACD = 'BA1'", null));
            screen.CurrentSalesPoint = Pick<Mig_SY103010_S_Result>(screen.LookupSalesPointProcessFilter(0, 10, "PLANTCD = 'P01' and SALESPOINTCD = 'SP1'", null));
            // With plant, area and sales point set back to P01, BA1 and SP1, picking the group
            // again loads U01.
            Look("SLS");
            Assert.Equal(new[] { "U01" }, screen.GridItemCollections.Select(r => r.USERCD));
            Assert.True(screen.IsEditEnabled);
        }

        [Fact]
        public void SaveWithoutAGroupStoresNothing()
        {
            screen.NewCommand.Execute(null);
            AddRow("U01");

            // Without a picked group, Save gives no answer.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            // No membership rows are stored at all; the count with no filter is 0.
            Assert.Equal(0, Common.service.Mig_SY109023_C(null));
        }
    }
}
