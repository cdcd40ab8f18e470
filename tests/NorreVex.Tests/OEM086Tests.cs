/*
 * Types cash and bank documents on the OEM086 view model and checks the stored lines, the grid's
 * row handling and the validation before save. Each document has a header TYPE and grid lines,
 * each with a payment type, an amount and an optional cheque bank and number. Saving numbers the
 * documents 1, 2, 3 in order across all types. On a type 2 document, picking payment type 1 fills
 * the amount from the type 1 documents saved before, and a later document no longer finds those
 * amounts once one has taken them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    /// <summary>
    /// The cash and bank screens' tests: documents are typed on OEM086 as a user would.
    /// </summary>
    public abstract class CashBankTest : ScreenTest
    {
        /// <summary>
        /// Presses New, picks the type and types one grid line a (payment type, amount, cheque bank,
        /// cheque or giro number); the new row comes from the grid's add-row job.
        /// </summary>
        protected static void Type(OEM086ViewModel screen, string type, params object[][] lines)
        {
            screen.NewCommand.Execute(null);
            screen.CurrentHeader.TYPE = type;
            foreach (var line in lines)
            {
                screen.AddNewGridRow();
                screen.Detail.PAYMENTTY = (string)line[0];
                screen.Detail.AMT = Convert.ToDecimal(line[1]);
                // Short lines leave the cheque bank and number null, which the cash lines rely on.
                screen.Detail.BANKCD_CHQ = line.Length > 2 ? (string)line[2] : null;
                screen.Detail.CHQGIRONO = line.Length > 3 ? (string)line[3] : null;
            }
        }

        /// <summary>
        /// Types and saves a document on a fresh OEM086 screen; returns the message boxes' texts.
        /// </summary>
        protected static List<string> Create(string type, params object[][] lines)
        {
            var screen = new OEM086ViewModel();
            screen.AdjustDefaultControl();
            Type(screen, type, lines);
            // The screen is thrown away after the save, so callers read its results only through
            // the service or the returned texts.
            return Answering(() => screen.SaveCommand.Execute(null));
        }

        protected static List<MIG_OEM086_GETDATA_Result> Lines(string docNo)
        {
            // Reads the lines of docNo under the fixed keys C01, P01, BA1 and SP1.
            return Common.service.MIG_OEM086_GETDATA("C01", "P01", "BA1", "SP1", docNo).ToList();
        }
    }

    public class OEM086Tests : CashBankTest
    {
        readonly OEM086ViewModel screen = new OEM086ViewModel();

        public OEM086Tests()
        {
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void SaveCreatesNumberedDocumentsWithTheirLines()
        {
            // A type 1 document with one line of payment type 0 becomes document 1.
            Assert.Equal(new[] { "Document Number : 1 Created" }, Create("1", new object[] { "0", 500 }));

            Type(screen, "2", new object[] { "2", 300, "B01", "G-1" }, new object[] { "3", 200, "B02", "C-1" });
            Assert.Equal(new[] { "Document Number : 2 Created" }, Answering(() => screen.SaveCommand.Execute(null)));

            var lines = Lines("2");
            Assert.Equal(new int?[] { 1, 2 }, lines.Select(l => l.SEQNO));
            Assert.Equal(new[] { "G-1", "C-1" }, lines.Select(l => l.CHQGIRONO));
            Assert.Equal(new decimal?[] { 300, 200 }, lines.Select(l => l.AMT));
            Assert.All(lines, l => Assert.Equal("2", l.TYPE));
            Assert.All(lines, l => Assert.Equal("0", l.STPRINT));
            Assert.All(lines, l => Assert.Equal(LoginInstance.activeProfile.OpenDT, l.DOCDATE));
            Assert.Equal("ADMIN", lines[0].CREATEBY);
            // After the save, the screen returns to Default and the grid is emptied for the next
            // document.
            Assert.Equal(StateForm.Default, screen.State);
            Assert.Empty(screen.GridItemCollections);
        }

        [Fact]
        public void GridRowsAreAddedFilledFromTheLookupsDeletedAndRestored()
        {
            // Saving cheque C-1 of bank B02 for 200 gives the cheque lookup below a row to pick.
            Create("2", new object[] { "3", 200, "B02", "C-1" });
            Type(screen, "2");
            var first = screen.Detail;
            // A type 2 document offers these payment types; 0, which the type 1 documents use, is
            // not among them.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "7", "9" }, first.ListItem.Select(i => i.Key));
            screen.AddNewGridRow();
            Assert.Single(screen.GridItemCollections);

            first.PAYMENTTY = "3";
            // Payment type 3 turns on the row's document fields.
            Assert.True(first.IsDocActive);
            // Worked count: two banks in the bank lookup have names starting with Bank.
            Assert.Equal(2, screen.LookupBankProcessCount("BANKNM LIKE 'Bank%'"));
            screen.CurrentBank = ((List<Mig_AP001060_S_Result>)screen.LookupBankProcessFilter(0, 10, "BANKCD = 'B01'", null)).Single();
            // PopulateGridItem copies the chosen bank's name into the row passed in.
            screen.PopulateGridItem(first);
            Assert.Equal("Bank Nusantara", first.BANKNM);
            screen.CurrentDetailCheckNoBank = ((List<Mig_OE201014_S_Result>)screen.LookupHeaderProcessFilter(0, 10, "CHQGIRONO = 'C-1'", null)).Single();
            // Picking cheque C-1 copies bank B02 and the amount 200, saved at the start of this
            // test, into the row.
            screen.PopulateGridContent(first, "CHQGIRONO");
            Assert.Equal("B02", first.BANKCD_CHQ);
            Assert.Equal(200, first.AMT);

            screen.AddNewGridRow();
            var second = screen.Detail;
            Assert.Equal(2, second.SEQNO);
            second.REMARKS = "typo";
            // SetDefaultCurrentItemValue throws away the unsaved edit, so the grid row's REMARKS
            // goes back to null.
            screen.SetDefaultCurrentItemValue(second);
            Assert.Null(screen.GridItemCollections[1].REMARKS);

            second = screen.GridItemCollections[1];
            // TableChild moves the row out of the grid into DeletedItem, and Canceled then takes
            // it back out of DeletedItem.
            screen.ManipulateGridItem(second, StateDetail.TableChild);
            Assert.Equal(new[] { first }, screen.GridItemCollections);
            Assert.Equal(new[] { second }, screen.DeletedItem);
            screen.ManipulateGridItem(second, StateDetail.Canceled);
            Assert.Empty(screen.DeletedItem);

            // ExtractDataFromGrid makes the grid row itself the Detail rather than a copy, so
            // later edits land on that row.
            screen.ExtractDataFromGrid(first);
            Assert.Same(first, screen.Detail);
        }

        [Fact]
        public void CashCollectionFillsTheLineAndRedisplayFillsTheGrid()
        {
            Create("1", new object[] { "0", 500 });
            // Worked sum: the two type 1 documents hold 500 and 200, which the type 2 cash line
            // below gathers as 700.
            Create("1", new object[] { "0", 200 });

            Type(screen, "2");
            screen.Detail.PAYMENTTY = "1";
            Assert.Equal(700, screen.Detail.AMT);
            // The gathered amount stays editable.
            Assert.True(screen.Detail.IsAmountActive);

            // Redisplay fills the grid with one line carrying the gathered 700, and that line's
            // payment type list is narrowed to the single Cash Collection choice.
            screen.PopulateRedisplay();
            var line = screen.GridItemCollections.Single();
            Assert.Equal("1", line.PAYMENTTY);
            Assert.Equal(700, line.AMT);
            Assert.Equal("1.Cash Collection", line.ListItem.Single().Value);
            Assert.Equal(new[] { "Document Number : 3 Created" }, Answering(() => screen.SaveCommand.Execute(null)));

            Type(screen, "2");
            // Once document 3 has taken the 700, redisplay finds nothing, and Save refuses an
            // empty grid through ValidationMessage with no message box.
            screen.PopulateRedisplay();
            Assert.Empty(screen.GridItemCollections);
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Grid should contains minimal 1 item", screen.ValidationMessage);
        }

        [Fact]
        public void CashCollectionFillsTheRowWhosePaymentTypeIsPicked()
        {
            Create("1", new object[] { "0", 500 });
            Create("1", new object[] { "0", 200 });

            Type(screen, "2", new object[] { "3", 200, "B02", "C-1" }, new object[] { "2", 300, "B01", "G-1" });
            var first = screen.GridItemCollections[0];
            // Changing the payment type of a row already in the grid fills that row and leaves the
            // other row's 300 untouched.
            first.PAYMENTTY = "1";
            Assert.Equal(700, first.AMT);
            Assert.Equal(300, screen.GridItemCollections[1].AMT);
        }

        [Fact]
        public void ARowAddedAfterAMiddleRowIsDeletedTakesTheNextNumber()
        {
            Type(screen, "2", new object[] { "2", 300, "B01", "G-1" }, new object[] { "3", 200, "B02", "C-1" }, new object[] { "4", 100, "B01", "T-1" });
            // Worked numbering: deleting row 2 from rows 1, 2 and 3 leaves 1 and 3. The new row
            // takes 4, one past the highest left, not the count plus one, which would give 3
            // again.
            screen.ManipulateGridItem(screen.GridItemCollections[1], StateDetail.TableChild);
            screen.AddNewGridRow();
            Assert.Equal(new int?[] { 1, 3, 4 }, screen.GridItemCollections.Select(r => r.SEQNO));
        }

        [Fact]
        public void ADocumentOpenedFromTheLookupIsEditedAndDeleted()
        {
            // Document 1 is type 2 with lines G-1 and C-1, and document 2 is type 1.
            Create("2", new object[] { "2", 300, "B01", "G-1" }, new object[] { "3", 200, "B02", "C-1" });
            Create("1", new object[] { "0", 500 });

            Assert.Equal(2, screen.LookupHeader2ProcessCount("COMPANYCD = 'C01'"));
            // Setting CurrentLookHeader loads the header and its two lines and enables Edit.
            screen.CurrentLookHeader = ((List<Mig_OE201014_2_S_Result>)screen.LookupHeader2ProcessFilter(0, 10, "TYPE = '2'", null)).Single();
            Assert.Equal("1", screen.DocNo.DocNo);
            Assert.Equal(2, screen.GridItemCollections.Count);
            Assert.True(screen.IsEditEnabled);

            screen.EditCommand.Execute(null);
            var giro = screen.GridItemCollections[0];
            screen.ExtractDataFromGrid(giro);
            giro.AMT = 350;
            // Removing C-1 and adding T-1 for 100 leaves only G-1 at 350 and T-1 after the save.
            screen.ManipulateGridItem(screen.GridItemCollections[1], StateDetail.TableChild);
            screen.AddNewGridRow();
            screen.Detail.PAYMENTTY = "4";
            screen.Detail.AMT = 100;
            screen.Detail.BANKCD_CHQ = "B01";
            screen.Detail.CHQGIRONO = "T-1";
            // The update's result is read from ValidationMessage and names document 1.
            screen.SaveCommand.Execute(null);
            Assert.Equal("Document Number : 1 Updated", screen.ValidationMessage);
            Assert.Equal(new[] { "G-1:350", "T-1:100" }, Lines("1").Select(l => l.CHQGIRONO + ":" + l.AMT.Value.ToString("0")));

            screen.CurrentLookHeader = ((List<Mig_OE201014_2_S_Result>)screen.LookupHeader2ProcessFilter(0, 10, "DOCNO = 1", null)).Single();
            // Delete removes the header and all its lines, leaving only document 2 in the lookup.
            screen.DeleteCommand.Execute(null);
            Assert.Equal("Document Number : 1 Deleted", screen.ValidationMessage);
            Assert.Empty(Lines("1"));
            Assert.Equal(1, screen.LookupHeader2ProcessCount(null));
        }

        [Fact]
        public void SaveRefusesAnUnknownSalesPointAChequeLineWithoutChequeAndDuplicates()
        {
            Type(screen, "2", new object[] { "3", 200 });
            // An unknown sales point shows Data Not Found, and Save then refuses with a message
            // naming SALESPOINTCD.
            screen.CurrentHeader.SALESPOINTCD = "XX";
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Contains("SALESPOINTCD", screen.ValidationMessage);

            // SP2 is known and loads CurrentStockPoint.
            screen.CurrentHeader.SALESPOINTCD = "SP2";
            Assert.Equal("Sales Point Timur", screen.CurrentStockPoint.SALESPOINTNM);
            // The type 3 line has no bank or number, so Save refuses and flags that grid row.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Cheque Giro / Bank Is Required", screen.ValidationMessage);
            Assert.True(screen.GridItemCollections[0].HasErrosCustomValidation);

            screen.GridItemCollections[0].BANKCD_CHQ = "B01";
            screen.GridItemCollections[0].CHQGIRONO = "C-9";
            screen.AddNewGridRow();
            screen.Detail.PAYMENTTY = "3";
            screen.Detail.BANKCD_CHQ = "B01";
            screen.Detail.CHQGIRONO = "C-9";
            // Two type 3 rows with the same bank B01 and number C-9 are refused as duplicates, and
            // no document header is stored.
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("There are duplicate data", screen.ValidationMessage);
            Assert.Equal(0, screen.LookupHeader2ProcessCount(null));
        }

        [Fact]
        public void SaveTakesSeveralCashRows()
        {
            // Two payment type 0 rows without a bank or number are not refused as duplicates, and
            // both amounts are stored.
            Assert.Equal(new[] { "Document Number : 1 Created" }, Create("1", new object[] { "0", 500 }, new object[] { "0", 200 }));
            Assert.Equal(new decimal?[] { 500, 200 }, Lines("1").Select(l => l.AMT));
        }
    }
}
