/*
 * Drives the ARS01 view model as a user would, through its Edit, Save and Cancel commands, its
 * lookup count and filter methods and typed codes, and checks both the screen's state and the
 * lines the service stores. xUnit builds a new instance for each test, so every test starts with a
 * fresh view model on which the constructor has run AdjustDefaultControl. TypeLine and Save are
 * the shared input steps. Save opens edit mode, types lines with assign-to CASH and expects the
 * single answer "Submit Success!!", and Stored reads back what that save wrote.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class ARS01Tests : ScreenTest
    {
        readonly ARS01ViewModel screen = new ARS01ViewModel();

        public ARS01Tests()
        {
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Reads the stored detail lines for company C01, plant P01, BA BA1 and sales point SP1,
        /// the key the saves in these tests are checked under; the tests compare its rows in order.
        /// </summary>
        static List<Mig_ARS01_GetData_D_Result> Stored()
        {
            return Common.service.Mig_ARS01_GetData_D("C01", "P01", "BA1", "SP1").ToList();
        }

        /// <summary>
        /// The grid row is added before typing, so the account goes into the new row held in
        /// Detail; the assign-to is set after the account, through PopulateAssignTo.
        /// </summary>
        void TypeLine(string account, string assignTo)
        {
            screen.AddNewGridRow();
            screen.Detail.ACCOUNT = account;
            screen.PopulateAssignTo(screen.Detail, assignTo);
        }

        /// <summary>
        /// With no accounts it only saves the lines already in the grid, which is how the Cancel
        /// check in the second test uses it.
        /// </summary>
        void Save(params string[] accounts)
        {
            screen.EditCommand.Execute(null);
            foreach (var account in accounts)
                TypeLine(account, "CASH");
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void EditAddsLinesPickedOrTypedWithTheirAssignTo()
        {
            Assert.True(screen.IsEditEnabled);
            // The first Edit leaves exactly one empty row, which the picked account then fills; of
            // the two accounts named Trade, the first by ACTCD is 1201, Trade Receivable, and it
            // is stored first.
            screen.EditCommand.Execute(null);
            var row = screen.GridItemCollections.Single();

            Assert.Equal(2, screen.LookupAccountProcessCount("ACTNM like 'Trade%'"));
            screen.CurrentAccount = ((List<Mig_GL001020_S_Result>)screen.LookupAccountProcessFilter(0, 10, "ACTNM like 'Trade%'", "ACTCD")).First();
            screen.PopulateGridItem(row);
            screen.PopulateAssignTo(row, "CUSTOMER");
            Assert.Equal("CUSTOMER", screen.GetAssignTo(row));
            TypeLine("4101", "SALES");
            Assert.Equal("", screen.ValidationMessage);

            // On save the lines are numbered 1 and 2 in grid order, each keeps the assign-to
            // chosen for it, and the header is stamped with the ADMIN user; the grid still holds
            // both rows afterwards.
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));
            var stored = Stored();
            Assert.Equal(new[] { "1201", "4101" }, stored.Select(l => l.ACCOUNT));
            Assert.Equal(new int?[] { 1, 2 }, stored.Select(l => l.NO));
            Assert.Equal(new[] { "CUSTOMER", "SALES" }, stored.Select(l => l.ASSIGNTO));
            Assert.Equal("Trade Receivable", stored[0].DESCRIPTION);
            Assert.Equal("ADMIN", Common.service.Mig_ARS01_GetData_H("C01", "P01", "BA1", "SP1").Single().MODIFYBY);
            Assert.Equal(2, screen.GridItemCollections.Count);
        }

        [Fact]
        public void SaveSendsEditedAndDeletedLinesAndKeepsAnUndeletedOne()
        {
            Save("1101", "1201", "2101");

            screen.EditCommand.Execute(null);
            var lines = screen.GridItemCollections.ToList();
            screen.PopulateAssignTo(lines[0], "BANK");
            screen.ManipulateGridItem(lines[1], StateDetail.Delete);
            screen.ManipulateGridItem(lines[2], StateDetail.Delete);
            screen.ManipulateGridItem(lines[2], StateDetail.UndoDelete);
            Assert.Equal(new[] { "Submit Success!!" }, Answering(() => screen.SaveCommand.Execute(null)));

            var stored = Stored();
            Assert.Equal(new[] { "1101", "2101" }, stored.Select(l => l.ACCOUNT));
            Assert.Equal("BANK", stored[0].ASSIGNTO);

            screen.EditCommand.Execute(null);
            // A delete made in edit mode is dropped by Cancel: the following save, which adds no
            // lines, leaves both accounts stored.
            screen.ManipulateGridItem(screen.GridItemCollections.First(), StateDetail.Delete);
            screen.CancelCommand.Execute(null);
            Save();
            Assert.Equal(new[] { "1101", "2101" }, Stored().Select(l => l.ACCOUNT));
        }

        [Fact]
        public void UnknownAndDuplicateAccountsAreReportedAndNotStored()
        {
            screen.EditCommand.Execute(null);
            // An unknown account is reported at once; retyping that row to 1101 and then adding a
            // second 1101 row gives the duplicate message.
            TypeLine("9999", "CASH");
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.Detail.ACCOUNT = "1101";
            TypeLine("1101", "BANK");
            Assert.Equal("Data already exist!", screen.ValidationMessage);

            // The save gives no answer, reports the duplicate instead and stores nothing, not even
            // the valid 1101 line.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("There are duplicate data", screen.ValidationMessage);
            Assert.Empty(Stored());
        }

        [Fact]
        public void PickingOrTypingASalesPointLoadsItsSetupAndAnUnknownCodeIsNotSaved()
        {
            Save("1101");

            // Picking SP2 loads that sales point's own setup, stamped SETUP2, with no lines;
            // typing SP1 back reloads the line saved before.
            screen.CurrentStockPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "SalesPointCD = 'SP2'", null)).Single();
            Assert.Equal("SETUP2", screen.CurrentHeader.MODIFYBY);
            Assert.Empty(screen.GridItemCollections);
            screen.CurrentHeader.SALESPOINTCD = "SP1";
            Assert.Equal("1101", screen.GridItemCollections.Single().ACCOUNT);

            // An unknown BA or sales point is rejected when typed and again on save, where the
            // message names the field and nothing is answered.
            screen.CurrentHeader.BACD = "ZZ";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.EditCommand.Execute(null);
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("BACD", screen.ValidationMessage);

            screen.CancelCommand.Execute(null);
            screen.CurrentHeader.SALESPOINTCD = "ZZ";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.EditCommand.Execute(null);
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("SALESPOINTCD", screen.ValidationMessage);
        }

        [Fact]
        public void ASalesPointWithoutSetupShowsNoLinesAndCannotBeEdited()
        {
            Save("1101");

            // BA2 with SP3 has no setup, so the grid is empty and Edit is disabled until a known
            // pair is chosen again.
            screen.CurrentBA = ((List<Mig_SY102010_S_Result>)screen.LookupBAProcessFilter(0, 10, "PlantCD = 'P01' and BACD = 'BA2'", null)).Single();
            screen.CurrentStockPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 10, "SalesPointCD = 'SP3'", null)).Single();
            Assert.False(screen.IsEditEnabled);
            Assert.Empty(screen.GridItemCollections);

            screen.CurrentBA = ((List<Mig_SY102010_S_Result>)screen.LookupBAProcessFilter(0, 10, "PlantCD = 'P01' and BACD = 'BA1'", null)).Single();
            screen.CurrentHeader.SALESPOINTCD = "SP1";
            Assert.Equal("1101", screen.GridItemCollections.Single().ACCOUNT);
            Assert.True(screen.IsEditEnabled);
        }
    }
}
