/*
 * Checks the GLR06 posting screen, which sets FLAG on the documents of a number range and dates,
 * answers "Data has been posted" and then empties its range. The constructor creates documents 1,
 * 2 and 3, all of which start with FLAG "0". Flags returns the FLAG of each document's first line
 * in that order.
 */
using System.Linq;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class GLR06Tests : CashBankTest
    {
        readonly GLR06ViewModel screen = new GLR06ViewModel();

        public GLR06Tests()
        {
            Create("2", new object[] { "2", 300, "B01", "G-1" });
            Create("1", new object[] { "0", 500 });
            Create("1", new object[] { "0", 200 });
            screen.AdjustDefaultControl();
        }

        string[] Flags()
        {
            return new[] { "1", "2", "3" }.Select(d => Lines(d)[0].FLAG).ToArray();
        }

        [Fact]
        public void PostingFlagsTheRangeOfTheDayAndResetsTheScreen()
        {
            screen.MainObject.DOCNFROM = "1";
            screen.MainObject.DOCNOTO = "3";
            // With DATEFROM a day before the open date the post is still answered but no flag
            // changes, and DOCNFROM is emptied afterwards.
            screen.MainObject.DATEFROM = LoginInstance.activeProfile.OpenDT.AddDays(-1);
            Assert.Equal(new[] { "Data has been posted" }, Answering(() => screen.PostingCommand.Execute(null)));
            Assert.Equal(new[] { "0", "0", "0" }, Flags());
            Assert.Null(screen.MainObject.DOCNFROM);

            screen.MainObject.DOCNFROM = "1";
            screen.MainObject.DOCNOTO = "2";
            // The range 1 to 2 then flags documents 1 and 2, leaves 3 and stamps the lines with
            // the ADMIN user.
            Assert.Equal(new[] { "Data has been posted" }, Answering(() => screen.PostingCommand.Execute(null)));
            Assert.Equal(new[] { "1", "1", "0" }, Flags());
            Assert.Equal("ADMIN", Lines("2")[0].MODIFYBY);
        }

        [Fact]
        public void PostingWithAnUnknownDocumentPostsNothing()
        {
            // An unknown start is reported, and nothing is copied into DOCNOTO.
            screen.MainObject.DOCNFROM = "9";
            Assert.Equal("Document Number not found", screen.ValidationMessage);
            Assert.Null(screen.MainObject.DOCNOTO);

            // With no valid start, posting gives no answer and flags nothing.
            Assert.Empty(Answering(() => screen.PostingCommand.Execute(null)));
            Assert.Equal(new[] { "0", "0", "0" }, Flags());

            // The unknown start was cleared, so a typed end alone still posts nothing.
            Assert.Null(screen.MainObject.DOCNFROM);
            screen.MainObject.DOCNOTO = "3";
            Assert.Empty(Answering(() => screen.PostingCommand.Execute(null)));
        }

        [Fact]
        public void ChangingTheSalesPointClearsTheRange()
        {
            screen.MainObject.DOCNFROM = "1";
            screen.MainObject.DOCNOTO = "3";
            // The sales-point change empties the range, and an empty range posts nothing.
            screen.MainObject.SALESPOINTCD = "SP2";
            screen.MainObject.SALESPOINTCD = "SP1";
            Assert.Null(screen.MainObject.DOCNFROM);
            Assert.Null(screen.MainObject.DOCNOTO);

            Assert.Empty(Answering(() => screen.PostingCommand.Execute(null)));
            Assert.Equal(new[] { "0", "0", "0" }, Flags());
        }
    }
}
