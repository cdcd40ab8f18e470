/*
 * Tests the OET36 view model, which records a customer's answers to every question of a survey
 * group. The constructor seeds group 1 of SP1 with questions 1 to 3, each offering options A, B
 * and C. Pick types the salesman and customer and chooses the group. Answer then starts New, flags
 * A on the first question and B on the second via Next, and saves. Stored reads a customer's
 * answers back in QUES_ID order.
 */
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class OET36Tests : ScreenTest
    {
        readonly OET36ViewModel screen = new OET36ViewModel();

        public OET36Tests()
        {
            foreach (var id in new[] { "1", "2", "3" })
                Question(id);
            screen.AdjustDefaultControl();
        }

        static void Question(string id)
        {
            Common.service.OEM36Add(new SY109060
            {
                TYPE_ID = "E", COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP1", GROUP_ID = "1", GROUP_DESC = "Store visit",
                QUES_ID = id, QUES_DESC = "Question " + id, OPT_A = "Yes", OPT_B = "No", OPT_C = "Maybe",
                CREATEBY = "ADMIN", CREATEDT = LoginInstance.activeProfile.OpenDT, MODIFYBY = "ADMIN", MODIFYDT = LoginInstance.activeProfile.OpenDT
            });
        }

        void Pick(string salesman, decimal customer)
        {
            screen.CurrentHeader.SLSCD = salesman;
            screen.CurrentHeader.CUSTCD = customer;
            // Choosing the group fills ListQuestion with its questions, as the first test checks.
            screen.CurrentGroup = ((List<Mig_SY109060DistinctGroupID_S_Result>)screen.LookupGroupProcessFilter(0, 1, "SALESPOINTCD = 'SP1'", null)).Single();
        }

        void Answer(string salesman, decimal customer)
        {
            Pick(salesman, customer);
            screen.NewCommand.Execute(null);
            screen.CurrentDetail.OPT_A = "1";
            screen.Next();
            screen.CurrentDetail.OPT_B = "1";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
        }

        static List<Mig_SY109061_S_Result> Stored(decimal customer)
        {
            // CUSTCD is numeric, so the filter has no quotes: 1001 gives CUSTCD = 1001.
            return Common.service.Mig_SY109061_S(null, null, "CUSTCD = " + customer, "QUES_ID");
        }

        [Fact]
        public void NewStoresTheAnswersOfEveryQuestion()
        {
            Pick("SL01", 1001);
            Assert.Equal(1001m, screen.CurrentCustomer.CUSTCD);
            Assert.Equal(new[] { "Question 1", "Question 2", "Question 3" }, screen.ListQuestion.Select(q => q.QUES_DESC));
            Assert.Equal("External Survey", screen.TextSurvey);

            Answer("SL01", 1001); // picks the group again: its questions show once

            var stored = Stored(1001);
            // Options not flagged are stored as 0: question 1 has only A, question 2 only B,
            // question 3 neither.
            Assert.Equal(new[] { "1", "0", "0" }, stored.Select(a => a.OPT_A));
            Assert.Equal(new[] { "0", "1", "0" }, stored.Select(a => a.OPT_B));
            // After a new save the screen moves to None and empties the question list.
            Assert.Equal(StateForm.None, screen.State);
            Assert.Empty(screen.ListQuestion);
        }

        [Fact]
        public void NewKeepsItsEntryForTheSameSalesPointAndStartsAfreshUnderAnother()
        {
            Common.service.OEM36Add(new SY109060
            {
                TYPE_ID = "E", COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP2", GROUP_ID = "5", GROUP_DESC = "Route check",
                QUES_ID = "1", QUES_DESC = "Question 1", OPT_A = "Yes", OPT_B = "No",
                CREATEBY = "ADMIN", CREATEDT = LoginInstance.activeProfile.OpenDT, MODIFYBY = "ADMIN", MODIFYDT = LoginInstance.activeProfile.OpenDT
            });
            var salesPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 1, "SALESPOINTCD = 'SP1'", null)).Single();
            screen.CurrentSalesPoint = salesPoint;
            Pick("SL01", 1001);
            screen.NewCommand.Execute(null);
            screen.CurrentSalesPoint = salesPoint; // the same sales point picked again
            // Picking the same sales point again keeps the list of 3 and the typed salesman. A
            // different SALESPOINTCD empties the list, so the entry is filled again under SP2.
            Assert.Equal(3, screen.ListQuestion.Count);
            Assert.Equal("SL01", screen.CurrentHeader.SLSCD);

            screen.CurrentHeader.SALESPOINTCD = "SP2";
            Assert.Empty(screen.ListQuestion);
            screen.CurrentHeader.SLSCD = "SL04";
            screen.CurrentHeader.CUSTCD = 2001;
            screen.CurrentGroup = ((List<Mig_SY109060DistinctGroupID_S_Result>)screen.LookupGroupProcessFilter(0, 1, "SALESPOINTCD = 'SP2'", null)).Single();
            screen.CurrentDetail.OPT_A = "1";
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            // Only the one answer typed for SP2's single question is stored, under customer 2001.
            Assert.Equal("1", Common.service.Mig_SY109061_S(null, null, "COMPANYCD = 'C01' AND PLANTCD = 'P01' AND BACD = 'BA1' AND SALESPOINTCD = 'SP2' AND CUSTCD = 2001", null).Single().OPT_A);
        }

        [Fact]
        public void NextAndPrevMoveThroughTheQuestionsInNumericOrderAndSayWhenThereIsNoMore()
        {
            // Question 10 checks numeric ordering: as text it would sort between 1 and 2.
            Question("10");
            Pick("SL01", 1001);
            // Pick leaves question 1 current, so Prev has nothing before it. Two Next calls reach
            // 3 and one more reaches 10; a further Next reports No Next Item without moving, as
            // the last Prev returning 3 shows.
            screen.Prev();
            Assert.Equal("No Previous Item", screen.ValidationMessage);
            screen.Next();
            screen.Next();
            Assert.Equal("3", screen.CurrentDetail.QUES_ID);
            screen.Next();
            Assert.Equal("10", screen.CurrentDetail.QUES_ID);
            screen.Next();
            Assert.Equal("No Next Item", screen.ValidationMessage);
            screen.Prev();
            Assert.Equal("3", screen.CurrentDetail.QUES_ID);
        }

        [Fact]
        public void NewWithoutACustomerAsksForTheWholeHeader()
        {
            screen.CurrentHeader.SLSCD = "SL01";
            screen.CurrentHeader.CUSTCD = 9999;
            // An unknown customer is cleared from the header as soon as it is typed.
            Assert.Null(screen.CurrentHeader.CUSTCD);
            screen.CurrentGroup = ((List<Mig_SY109060DistinctGroupID_S_Result>)screen.LookupGroupProcessFilter(0, 1, null, null)).Single();

            screen.NewCommand.Execute(null);

            // With CUSTCD cleared, New refuses to start and Save stays disabled.
            Assert.Equal("Complete Header Data", screen.ValidationMessage);
            Assert.False(screen.IsSaveEnabled);
        }

        [Fact]
        public void PickingAStoredSurveyLoadsItsAnswersAndEditSavesThem()
        {
            Answer("SL01", 1001);

            Pick("SL01", 1001);
            // Picking a customer with a stored survey loads its answers and enables Edit. Saving
            // an edit reports updated rather than saved and keeps the earlier OPT_A.
            Assert.True(screen.IsEditEnabled);
            Assert.Equal(new[] { "1", "0", "0" }, screen.ListQuestion.Select(q => q.OPT_A));
            screen.EditCommand.Execute(null);
            screen.ListQuestion[2].OPT_C = "1";
            Assert.Equal(new[] { "Your data has been updated" }, Answering(() => screen.SaveCommand.Execute(null)));

            Assert.Equal(new[] { "0", "0", "1" }, Stored(1001).Select(a => a.OPT_C));
            Assert.Equal("1", Stored(1001)[0].OPT_A);
        }

        [Fact]
        public void DeleteRemovesTheCustomersSurvey()
        {
            Answer("SL01", 1001);
            Answer("SL01", 1002);

            Pick("SL01", 1001);
            // Delete needs no Edit step and removes only the picked customer's three answers.
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));

            Assert.Empty(Stored(1001));
            Assert.Equal(3, Stored(1002).Count);
        }
    }
}
