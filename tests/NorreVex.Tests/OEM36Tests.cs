/*
 * Tests the OEM36 view model, which keeps question groups per sales point together with their
 * numbered questions and answer options. Question seeds rows directly through OEM36Add under C01,
 * P01, BA1 and sales point SP1. Stored reads a group's questions back in QUES_ID order,
 * TypeQuestion fills the current question, and PickGroup selects a group from the SP1 lookup. Each
 * test then drives New, Edit, Save, Delete, question deletion or Print and checks both the
 * messages raised and what the service holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DAL.DomainObject;
using NorreVex.ViewModel;
using WPF.Common;
using Xunit;

namespace NorreVex.Tests
{
    public class OEM36Tests : ScreenTest
    {
        readonly OEM36ViewModel screen = new OEM36ViewModel();

        public OEM36Tests()
        {
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// Every seeded question has options A and B, TYPE_ID E, and the profile's OpenDT as start,
        /// end and audit date. GROUP_DESC is built as Group plus the id, so group 2 becomes Group
        /// 2.
        /// </summary>
        static void Question(string group, string id, string description)
        {
            Common.service.OEM36Add(new SY109060
            {
                TYPE_ID = "E", COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP1", GROUP_ID = group,
                GROUP_DESC = "Group " + group, STARTDT = LoginInstance.activeProfile.OpenDT, ENDDT = LoginInstance.activeProfile.OpenDT,
                QUES_ID = id, QUES_DESC = description, OPT_A = "Yes", OPT_B = "No",
                CREATEBY = "ADMIN", CREATEDT = LoginInstance.activeProfile.OpenDT, MODIFYBY = "ADMIN", MODIFYDT = LoginInstance.activeProfile.OpenDT
            });
        }

        /// <summary>
        /// Filters by sales point and group with a concatenated expression and sorts by QUES_ID; a
        /// group with no questions yields an empty list.
        /// </summary>
        static List<Mig_SY109060_S_Result> Stored(string salesPoint, string group)
        {
            return Common.service.Mig_SY109060_S(null, null, "SALESPOINTCD = '" + salesPoint + "' AND GROUP_ID = '" + group + "'", "QUES_ID");
        }

        void TypeQuestion(string id, string description, string optionA, string optionB)
        {
            screen.CurrentHeader.QUES_ID = id;
            screen.CurrentHeader.QUES_DESC = description;
            screen.CurrentHeader.OPT_A = optionA;
            screen.CurrentHeader.OPT_B = optionB;
        }

        void PickGroup(int row)
        {
            // Lists the SP1 groups sorted by GROUP_ID, first ten only; with groups 1 and 2 seeded,
            // row 1 is group 2.
            screen.CurrentGroup = ((List<Mig_SY109060DistinctGroupID_S_Result>)screen.LookupGroupProcessFilter(0, 10, "SALESPOINTCD = 'SP1'", "GROUP_ID"))[row];
        }

        [Fact]
        public void NewAddsAGroupWithItsQuestionsUnderATypedSalesPoint()
        {
            screen.NewCommand.Execute(null);
            // Typing SP2 resolves the sales point name at once, before any group exists.
            screen.CurrentHeader.SALESPOINTCD = "SP2";
            Assert.Equal("Sales Point Timur", screen.CurrentSalesPoint.SALESPOINTNM);
            screen.CurrentHeader.GROUP_ID = "1";
            screen.CurrentGroup.GROUP_DESC = "Store visit";
            TypeQuestion("1", "Is the shelf full?", "Yes", "No");
            // the same sales point picked again from its lookup keeps what was typed
            screen.CurrentSalesPoint = ((List<Mig_SY103010_S_Result>)screen.LookupStockPointProcessFilter(0, 1, "SALESPOINTCD = 'SP2'", null)).Single();
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            // After a new save the question id resets to 00 while the group stays current, so
            // NewQuestion can add a second question to it and State remains New.
            Assert.Equal("00", screen.CurrentHeader.QUES_ID);

            screen.NewQuestion();
            TypeQuestion("2", "Is the price shown?", "Yes", "No");
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            Assert.Equal(new[] { "Is the shelf full?", "Is the price shown?" }, Stored("SP2", "1").Select(q => q.QUES_DESC));
            // The group header is keyed by company, plant, BACD, sales point and group, and keeps
            // the typed description and TYPE_ID E.
            var group = Common.service.MIG_OEM36_GETDATA_H("C01", "P01", "BA1", "SP2", "1");
            Assert.Equal("Store visit", group.GROUP_DESC);
            Assert.Equal("E", group.TYPE_ID);
            Assert.Equal(StateForm.New, screen.State);
        }

        [Fact]
        public void SaveRefusesTooFewChoicesANonNumericIdAndAnExistingQuestion()
        {
            Question("1", "1", "Is the shelf full?");
            screen.NewCommand.Execute(null);
            screen.CurrentHeader.GROUP_ID = "1";
            screen.CurrentGroup.GROUP_DESC = "Group 1";

            // The three refusals are checked in turn on one unsaved entry: a missing OPT_B, a
            // non-numeric id, then id 1, which the seeded row already uses; none of them reaches
            // the service.
            TypeQuestion("2", "Is the price shown?", "Yes", null);
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("A question must have  2 choices (A & B) at least", screen.ValidationMessage);

            TypeQuestion("A2", "Is the price shown?", "Yes", "No");
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Question ID must be a number", screen.ValidationMessage);

            TypeQuestion("1", "Another", "Yes", "No");
            Assert.Empty(Answering(() => screen.SaveCommand.Execute(null)));
            Assert.Equal("Question ID 1 already exists in group 1", screen.ValidationMessage);
            Assert.Equal(new[] { "Is the shelf full?" }, Stored("SP1", "1").Select(q => q.QUES_DESC));
        }

        [Fact]
        public void EditChangesAPickedQuestionAndTheGroupsPeriod()
        {
            Question("1", "1", "Is the shelf full?");
            Question("2", "1", "Is the shop clean?");
            Question("2", "2", "Is the price shown?");

            // Picking a group loads its header and enables Edit; typing QUES_ID 2 then loads that
            // question's text.
            PickGroup(1);
            Assert.Equal("Group 2", screen.CurrentHeader.GROUP_DESC);
            Assert.True(screen.IsEditEnabled);
            screen.CurrentHeader.QUES_ID = "2";
            Assert.Equal("Is the price shown?", screen.CurrentHeader.QUES_DESC);

            screen.EditCommand.Execute(null);
            screen.CurrentHeader.QUES_DESC = "Are the prices shown?";
            // Only ENDDT changes on the header. After the save the group's stored ENDDT matches
            // it, and the screen clears GROUP_ID, unlike a save from New.
            screen.CurrentHeader.ENDDT = new DateTime(2026, 12, 31);
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));

            Assert.Equal(new[] { "Is the shop clean?", "Are the prices shown?" }, Stored("SP1", "2").Select(q => q.QUES_DESC));
            Assert.Equal(new DateTime(2026, 12, 31), Common.service.MIG_OEM36_GETDATA_H("C01", "P01", "BA1", "SP1", "2").ENDDT);
            Assert.Null(screen.CurrentHeader.GROUP_ID);
        }

        [Fact]
        public void EditDeletesAQuestionAfterYesAndAddsANewOne()
        {
            Question("1", "1", "Is the shelf full?");
            Question("1", "2", "Is the price shown?");
            PickGroup(0);
            screen.EditCommand.Execute(null);
            screen.CurrentHeader.QUES_ID = "1";

            // ProcessDeleteQuestion asks first; with the answer Yes the question is removed and
            // the id resets to 00, ready for the next typed question.
            Assert.Equal(new[] { "Are you sure want to delete this Question ?", "Your Question has been deleted" },
                Answering(screen.ProcessDeleteQuestion, DialogResult.Yes));
            Assert.Equal("00", screen.CurrentHeader.QUES_ID);

            TypeQuestion("3", "Is the fridge cold?", "Yes", "No");
            Assert.Equal(new[] { "Your data has been saved" }, Answering(() => screen.SaveCommand.Execute(null)));
            // Question 1 is gone and 3 is added, while the group header keeps its description.
            Assert.Equal(new[] { "2", "3" }, Stored("SP1", "1").Select(q => q.QUES_ID));
            Assert.Equal("Group 1", Common.service.MIG_OEM36_GETDATA_H("C01", "P01", "BA1", "SP1", "1").GROUP_DESC);
        }

        [Fact]
        public void DeleteRemovesTheTypedGroup()
        {
            Question("1", "1", "Is the shelf full?");
            Question("1", "2", "Is the price shown?");
            Question("2", "1", "Is the shop clean?");

            // Typing a GROUP_ID loads the group without a lookup. Delete removes every question of
            // group 1 but leaves group 2, so one group is left to count.
            screen.CurrentHeader.GROUP_ID = "1";
            Assert.Equal("Group 1", screen.CurrentGroup.GROUP_DESC);
            Assert.Equal(new[] { "Your data has been deleted" }, Answering(() => screen.DeleteCommand.Execute(null)));

            Assert.Empty(Stored("SP1", "1"));
            Assert.Single(Stored("SP1", "2"));
            Assert.Equal(1, screen.LookupGroupProcessCount(null));
        }

        [Fact]
        public void PrintHandsTheSalesPointsQuestionsAndTheLogo()
        {
            Question("1", "1", "Is the shelf full?");
            Question("2", "1", "Is the shop clean?");

            screen.PrintCommand.Execute(null);

            var printed = Printed("RptOEM36.rpt");
            Assert.Equal(new[] { "Is the shelf full?", "Is the shop clean?" }, printed.Tables["SY109060"].Rows.Cast<DataRow>().Select(r => (string)r["QUES_DESC"]));
            Assert.Equal("NorreVex Trading", printed.Tables["Logo"].Rows[0]["COMPANYNM"]);
            // Periode is compared with the clock's current year, not with OpenDT.
            Assert.Equal(DateTime.Now.Year.ToString(), Formulas(printed)["Periode"]);
        }
    }
}
