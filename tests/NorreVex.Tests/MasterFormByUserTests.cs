/*
 * Tests a screen that assigns users to a screen code under a plant, business area and sales point,
 * with rights flags on each row. AddUsersTo adds one grid row per user from the user lookup, sets
 * RPrint on all rows and saves. Stored reads a screen's rows for C01, P01, BA1 and SP1, sorted by
 * user code. Picking the screen loads its users into the grid and enables Edit, but only when the
 * picked plant, area and sales point match those of the stored rows.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterFormByUserTests : SecurityTest
    {
        readonly MasterFormByUserViewModel screen = new MasterFormByUserViewModel();

        public MasterFormByUserTests()
        {
            AddForms("OEM01", "OEM02");
            AddUsers("U01", "U02");
            screen.AdjustDefaultControl();
        }

        void Look(string form)
        {
            screen.CurrentLookForm = Pick<Mig_SY109010_S_Result>(screen.LookupFormProcessFilter(0, 10, "FORMCD = '" + form + "'", null));
        }

        void AddUsersTo(string form, params string[] users)
        {
            screen.NewCommand.Execute(null);
            Look(form);
            foreach (string user in users)
            {
                // The row is added empty and PopulateGridItem fills it from the user just picked,
                // so the pick must come between the two calls.
                screen.AddNewGridRow();
                var row = screen.GridItemCollections.Last();
                screen.CurrentMasterUser = Pick<Mig_SY109031bySY109032_S_Result>(screen.LookupMasterUserProcessFilter(0, 10, "USERCD = '" + user + "'", null));
                screen.PopulateGridItem(row);
            }
            screen.AdjustGridCell("RPrint", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        static List<Mig_SY109032_S_Result> Stored(string form)
        {
            // The filter fixes the location these tests save under, so the rows of other plants or
            // sales points are not counted.
            return Common.service.Mig_SY109032_S(null, null, "a.CompanyCD = 'C01' and a.PlantCD = 'P01' and a.BACD = 'BA1' and a.Salespointcd = 'SP1' and a.FormCD = '" + form + "'", "USERCD");
        }

        [Fact]
        public void AddStoresTheUsersOfTheScreenAndPickingTheScreenShowsThem()
        {
            AddUsersTo("OEM01", "U01", "U02");
            // ADMIN, added by a second save, joins U01 and U02 rather than replacing them.
            AddUsersTo("OEM01", "ADMIN");

            Assert.Equal(new[] { "ADMIN", "U01", "U02" }, Stored("OEM01").Select(r => r.USERCD));
            Assert.All(Stored("OEM01"), r => Assert.Equal((short)1, r.RPRINT));

            Look("OEM01");
            Assert.Equal(3, screen.GridItemCollections.Count);
            // The grid rows carry the user's name, "Administrator" for ADMIN.
            Assert.Equal("Administrator", screen.GridItemCollections.Single(r => r.USERCD == "ADMIN").USERNM);
            Assert.True(screen.IsEditEnabled);
        }

        [Fact]
        public void EditSetsARightOnEveryRowAndDeleteRemovesOnlyTheMarkedRows()
        {
            AddUsersTo("OEM01", "U01", "U02");
            AddUsersTo("OEM02", "U01");

            Look("OEM01");
            screen.EditCommand.Execute(null);
            screen.AdjustGridCell("RDisplay", true);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            Assert.All(Stored("OEM01"), r => Assert.Equal((short)1, r.RDISPLAY));
            // Only OEM01's rows got RDisplay; OEM02's single row keeps null.
            Assert.Null(Stored("OEM02").Single().RDISPLAY);

            Look("OEM01");
            screen.ManipulateGridItem(screen.GridItemCollections.Single(r => r.USERCD == "U01"), 0);
            // Only the marked U01 is removed; U02 stays on OEM01, and OEM02 keeps its row.
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Equal(new[] { "U02" }, Stored("OEM01").Select(r => r.USERCD));
            Assert.Single(Stored("OEM02"));
        }

        [Fact]
        public void AScreenPickedBeforeTheBusinessAreaAndSalesPointLoadsOnceTheyArePicked()
        {
            AddUsersTo("OEM01", "U01");

            screen.CurrentPlant = Pick<Mig_SY101010_S_Result>(screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P02'", null));
            Look("OEM01");
            // OEM01 has no rows under plant P02, so the grid stays null and Edit is off.
            Assert.Null(screen.GridItemCollections);
            Assert.False(screen.IsEditEnabled);

            screen.CurrentPlant = Pick<Mig_SY101010_S_Result>(screen.LookupPlantProcessFilter(0, 10, "PLANTCD = 'P01'", null));
            screen.CurrentBusinessArea = Pick<Mig_SY102010_S_Result>(screen.LookupBusinessAreaProcessFilter(0, 10, "PLANTCD = 'P01' and BACD = 'BA1'", null));
            screen.CurrentSalesPoint = Pick<Mig_SY103010_S_Result>(screen.LookupSalesPointProcessFilter(0, 10, "PLANTCD = 'P01' and SALESPOINTCD = 'SP1'", null));
            // With plant, area and sales point set back to P01, BA1 and SP1, picking the screen
            // again loads U01.
            Look("OEM01");
            Assert.Equal(new[] { "U01" }, screen.GridItemCollections.Select(r => r.USERCD));
            Assert.True(screen.IsEditEnabled);
        }
    }
}
