/*
 * Tests the block master screen, where each block belongs to a rayon. The constructor stores area
 * A01 and rayons R01 and R02 under it through the service, so typed rayon codes resolve. Codes are
 * checked on assignment: in add mode an existing block code is refused, outside it an unknown one
 * is. Stored blocks are read back by company, plant, block and rayon code.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class OEM03Tests : ScreenTest
    {
        readonly OEM03ViewModel screen = new OEM03ViewModel();

        public OEM03Tests()
        {
            // Both rayons sit under A01, so the first row of the printed area table is North.
            Common.service.OEM01Add(new OE001010 { COMPANYCD = "C01", PLANTCD = "P01", AREACD = "A01", AREANM = "North" });
            Common.service.OEM02Add(new OE001020 { COMPANYCD = "C01", PLANTCD = "P01", RAYONCD = "R01", RAYONNM = "Rayon One", AREACD = "A01" });
            Common.service.OEM02Add(new OE001020 { COMPANYCD = "C01", PLANTCD = "P01", RAYONCD = "R02", RAYONNM = "Rayon Two", AREACD = "A01" });
            screen.AdjustDefaultControl();
        }

        void Add(string code, string name, string rayon)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentBlock.BLOKCD = code;
            screen.CurrentBlock.BLOKNM = name;
            screen.CurrentBlock.RAYONCD = rayon;
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        [Fact]
        public void AddChecksTheTypedRayonAndStoresTheBlock()
        {
            Add("B01", "Block One", "R01");

            screen.NewCommand.Execute(null);
            // An unknown rayon code is rejected and cleared. R02 then loads CurrentRayon with its
            // name.
            screen.CurrentBlock.RAYONCD = "ZZ";
            Assert.Equal("Rayon not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentBlock.RAYONCD);
            screen.CurrentBlock.RAYONCD = "R02";
            Assert.Equal("Rayon Two", screen.CurrentRayon.RAYONNM);
            screen.CurrentBlock.BLOKCD = "B02";
            screen.CurrentBlock.BLOKNM = "Block Two";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            // The stored row carries the rayon name along with the block's own fields.
            var stored = Common.service.MIG_OEM03_GetData_H("C01", "P01", "B02", "R02").Single();
            Assert.Equal("Block Two", stored.BLOKNM);
            Assert.Equal("Rayon Two", stored.RAYONNM);
            Assert.Equal("ADMIN", stored.CREATEBY);
            Assert.Equal("N", stored.RUSE);
            // A successful save leaves the screen in the Normal state.
            Assert.Equal(StateForm.Normal, screen.State);
        }

        [Fact]
        public void TypingAnExistingCodeWhileAddingSaysItExists()
        {
            Add("B01", "Block One", "R01");

            screen.NewCommand.Execute(null);
            // In add mode the existing code is refused when typed, before any Save, with the
            // message shown and the code cleared.
            screen.CurrentBlock.BLOKCD = "B01";
            Assert.Equal("Block code already exist", screen.ValidationMessage);
            Assert.Null(screen.CurrentBlock.BLOKCD);
        }

        [Fact]
        public void TypingACodeLoadsTheBlockAndAnUnknownOneSaysNotFound()
        {
            Add("B01", "Block One", "R02");

            // Outside add mode the same assignment loads the block and its rayon and enables
            // Delete. ZZ is refused and disables it.
            screen.CurrentBlock.BLOKCD = "B01";
            Assert.Equal("Block One", screen.CurrentBlock.BLOKNM);
            Assert.Equal("Rayon Two", screen.CurrentRayon.RAYONNM);
            Assert.True(screen.IsDeleteEnabled);

            screen.CurrentBlock.BLOKCD = "ZZ";
            Assert.Equal("Block not found!", screen.ValidationMessage);
            Assert.Null(screen.CurrentBlock.BLOKCD);
            Assert.False(screen.IsDeleteEnabled);
        }

        [Fact]
        public void LookupsPageFilterAndPickABlock()
        {
            Add("B01", "Block One", "R01");
            Add("B02", "Block Two", "R02");
            Add("B03", "Block Three", "R01");

            Assert.Equal(2, screen.LookupRayonProcessCount("COMPANYCD = 'C01'"));
            Assert.Equal(2, screen.LookupBlockProcessCount("RAYONCD = 'R01'"));
            // With no filter and ascending order, skipping one row of B01, B02, B03 leaves B02 and
            // B03.
            var page = (List<Mig_OE001030_S_Result>)screen.LookupBlockProcessFilter(1, 3, null, "BLOKCD");
            Assert.Equal(new[] { "B02", "B03" }, page.Select(b => b.BLOKCD));

            // SetBlock loads the block and its rayon, Rayon Two.
            screen.SetBlock(page[0]);
            Assert.Equal("Block Two", screen.CurrentBlock.BLOKNM);
            Assert.Equal("Rayon Two", screen.CurrentRayon.RAYONNM);
        }

        [Fact]
        public void EditChangesTheNameAndDeleteRemovesTheBlock()
        {
            Add("B01", "Block One", "R01");
            Add("B02", "Block Two", "R02");

            screen.CurrentBlock.BLOKCD = "B01";
            screen.EditCommand.Execute(null);
            screen.CurrentBlock.BLOKNM = "Block First";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            // Rows are keyed by company, plant, block and rayon code, so B01 is read back under
            // R01.
            Assert.Equal("Block First", Common.service.MIG_OEM03_GetData_H("C01", "P01", "B01", "R01").Single().BLOKNM);

            screen.CurrentBlock.BLOKCD = "B02";
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));
            // Null arguments list the stored blocks, and only B01 remains after the delete.
            Assert.Equal(new[] { "B01" }, Common.service.Mig_OE001030_S(null, null, null, null).Select(b => b.BLOKCD));
        }

        [Fact]
        public void PrintHandsTheBlocksAreasRayonsAndCompanyToTheReport()
        {
            Add("B01", "Block One", "R01");
            Add("B02", "Block Two", "R02");

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEM03.rpt");
            // The report receives the blocks, the area, both rayons and the company row, plus an
            // address1 formula.
            Assert.Equal(new[] { "B01", "B02" }, printed.Tables["OE001030"].Rows.Cast<DataRow>().Select(r => (string)r["BLOKCD"]));
            Assert.Equal("North", printed.Tables["OE001010"].Rows[0]["AREANM"]);
            Assert.Equal(2, printed.Tables["OE001020"].Rows.Count);
            Assert.Equal("NorreVex Trading", printed.Tables["SY100010"].Rows[0]["COMPANYNM"]);
            Assert.Equal("Jalan Merdeka 1", Formulas(printed)["address1"]);
        }
    }
}
