/*
 * Tests a screen that assigns user groups to one screen code, with rights flags on each row.
 * AddGroups starts a new entry, picks the screen, appends one grid row per group filled from the
 * group lookup, sets RCreate on every row and saves. Stored reads a screen's group rows sorted by
 * group code. Saves add to the existing rows rather than replacing them, and Delete removes only
 * the rows still marked when it runs.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterFormByUserGroupTests : SecurityTest
    {
        readonly MasterFormByUserGroupViewModel screen = new MasterFormByUserGroupViewModel();

        public MasterFormByUserGroupTests()
        {
            AddForms("OEM01", "OEM02");
            screen.AdjustDefaultControl();
        }

        void Look(string form)
        {
            // Picks the lookup row with this FORMCD; setting CurrentLookForm loads that screen's
            // rows into the grid.
            screen.CurrentLookForm = Pick<Mig_SY109010_S_Result>(screen.LookupFormProcessFilter(0, 10, "FORMCD = '" + form + "'", null));
        }

        void AddGroups(string form, params string[] groups)
        {
            screen.NewCommand.Execute(null);
            Look(form);
            foreach (string group in groups)
            {
                // Each row is added empty and PopulateGridItem fills it from the group just
                // picked, so the pick must come between the two calls.
                screen.AddNewGridRow();
                var row = screen.GridItemCollections.Last();
                screen.CurrentGroupUser = Pick<Mig_SY109021bySY109022_S_Result>(screen.LookupGroupProcessFilter(0, 10, "USGRUPCD = '" + group + "'", null));
                screen.PopulateGridItem(row);
            }
            screen.AdjustGridCell("RCreate", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        static List<Mig_SY109022_S_Result> Stored(string form)
        {
            return Common.service.Mig_SY109022_S(null, null, "a.FormCD = '" + form + "'", "USGRUPCD");
        }

        [Fact]
        public void AddStoresTheGroupsOfTheScreenAgainAndAgain()
        {
            AddGroups("OEM01", "ADM", "SLS");
            AddGroups("OEM01", "FIN");

            // The second save for OEM01 adds FIN next to ADM and SLS instead of replacing them.
            Assert.Equal(new[] { "ADM", "FIN", "SLS" }, Stored("OEM01").Select(r => r.USGRUPCD));
            Assert.Equal("Sales", Stored("OEM01")[2].USGRUPNM);
            Assert.All(Stored("OEM01"), r => Assert.Equal((short)1, r.RCREATE));
        }

        [Fact]
        public void EditSetsARightOnEveryRowAndDeleteRemovesOnlyTheMarkedRows()
        {
            AddGroups("OEM01", "ADM", "SLS");
            AddGroups("OEM02", "ADM", "SLS");

            Look("OEM01");
            screen.EditCommand.Execute(null);
            screen.AdjustGridCell("RChange", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.All(Stored("OEM01"), r => Assert.Equal((short)1, r.RCHANGE));
            // The edit of OEM01 leaves OEM02's rows without RChange.
            Assert.All(Stored("OEM02"), r => Assert.Null(r.RCHANGE));

            Look("OEM01");
            // ADM is marked in OEM01, but picking OEM02 afterwards drops that mark: Delete removes
            // only SLS from OEM02, and OEM01 keeps both rows.
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.USGRUPCD == "ADM"), 0);
            Look("OEM02");
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.USGRUPCD == "SLS"), 0);
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "ADM" }, Stored("OEM02").Select(r => r.USGRUPCD));
            Assert.Equal(2, Stored("OEM01").Count);
        }

        [Fact]
        public void SaveWithoutAScreenSaysWhatIsMissing()
        {
            screen.NewCommand.Execute(null);

            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            // Without a picked screen, Save gives no answer and its message names FORMCD.
            Assert.Contains("FORMCD", screen.ValidationMessage);
        }
    }
}
