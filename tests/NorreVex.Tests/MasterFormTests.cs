/*
 * Tests the screen that keeps screen codes and names. Add creates one through New and Save, and
 * Look picks one through the lookup, which loads it into CurrentForm and enables Edit. Edit
 * renames a screen and stamps MODIFYBY, and Delete removes the screen that is picked. Save refuses
 * a missing name or an existing code and leaves storage as it was.
 */
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class MasterFormTests : SecurityTest
    {
        readonly MasterFormViewModel screen = new MasterFormViewModel();

        public MasterFormTests()
        {
            screen.AdjustDefaultControl();
        }

        void Add(string code, string name)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentForm.FORMCD = code;
            screen.CurrentForm.FORMNM = name;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        void Look(string code)
        {
            screen.CurrentLookForm = Pick<Mig_SY109010_S_Result>(screen.LookupFormProcessFilter(0, 10, "FORMCD = '" + code + "'", null));
        }

        [Fact]
        public void AddStoresTheScreensAndTheLookupPicksOne()
        {
            Add("OEM01", "Area");
            Add("OEM02", "Territory");

            Assert.Equal(2, screen.LookupFormProcessCount(null));
            // After a save the screen returns to state None with no current form until one is
            // picked.
            Assert.Equal(StateForm.None, screen.State);
            Assert.Null(screen.CurrentForm);
            Look("OEM02");
            Assert.Equal("Territory", screen.CurrentForm.FORMNM);
            Assert.True(screen.IsEditEnabled);
        }

        [Fact]
        public void EditRenamesAndStampsTheScreenAndDeleteRemovesIt()
        {
            Add("OEM01", "Area");
            Add("OEM02", "Territory");

            Look("OEM01");
            screen.EditCommand.Execute(null);
            screen.CurrentForm.FORMNM = "Area master";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            var stored = Common.service.GetSY109010ByID("OEM01");
            Assert.Equal("Area master", stored.FORMNM);
            // The edit stamps MODIFYBY with the current user, ADMIN here.
            Assert.Equal("ADMIN", stored.MODIFYBY);

            Look("OEM02");
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            Assert.Null(Common.service.GetSY109010ByID("OEM02"));
            // The lookup count drops from 2 to 1.
            Assert.Equal(1, screen.LookupFormProcessCount(null));
        }

        [Fact]
        public void SaveWithoutNameOrWithAnExistingCodeStoresNothing()
        {
            Add("OEM01", "Area");

            screen.NewCommand.Execute(null);
            screen.CurrentForm.FORMCD = "OEM02";
            // A new record with a code but no name is not saved.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Null(Common.service.GetSY109010ByID("OEM02"));

            screen.CurrentForm.FORMCD = "OEM01";
            screen.CurrentForm.FORMNM = "Another";
            // Reusing the code OEM01 fails with a message and keeps the stored name "Area".
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.NotEmpty(screen.ValidationMessage);
            Assert.Equal("Area", Common.service.GetSY109010ByID("OEM01").FORMNM);
        }
    }
}
