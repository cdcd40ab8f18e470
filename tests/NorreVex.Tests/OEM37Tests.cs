/*
 * Checks the two reports of the OEM37 view model: a summary of answer counts per question and a
 * detail listing per customer. The constructor seeds groups 2 and 12 of SP1, each with questions 1
 * and 2. It then stores surveys for customers 1001 and 1002 in group 2 and for 1003 in group 12,
 * with option A given by 1001 and 1003 only.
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
    public class OEM37Tests : ScreenTest
    {
        readonly OEM37ViewModel screen = new OEM37ViewModel();

        public OEM37Tests()
        {
            foreach (var group in new[] { "2", "12" })
                foreach (var id in new[] { "1", "2" })
                    Common.service.OEM36Add(new SY109060
                    {
                        COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP1", GROUP_ID = group, GROUP_DESC = "Group " + group,
                        QUES_ID = id, QUES_DESC = "Question " + group + "." + id, OPT_A = "Yes", OPT_B = "No"
                    });
            Survey(1001, "2", "1");
            Survey(1002, "2", "0");
            Survey(1003, "12", "1");
            screen.AdjustDefaultControl();
        }

        /// <summary>
        /// A customer's stored answers to both questions of a group: option A flagged as given.
        /// </summary>
        static void Survey(decimal customer, string group, string optionA)
        {
            // The header row carries no QUES_ID. Each answer row sets OPT_B to the opposite of
            // OPT_A, so 1 gives B 0 and anything else gives B 1.
            var header = new SurveyHeader { COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP1", GROUP_ID = group, SLSCD = "SL01", CUSTCD = customer, QUES_DT = LoginInstance.activeProfile.OpenDT };
            var answers = new[] { "1", "2" }.Select(id => new SurveyHeader
            {
                COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP1", GROUP_ID = group, SLSCD = "SL01", CUSTCD = customer,
                QUES_DT = LoginInstance.activeProfile.OpenDT, QUES_ID = id, OPT_A = optionA, OPT_B = optionA == "1" ? "0" : "1"
            }).ToList();
            Common.service.OET36Add(header, answers);
        }

        static IEnumerable<string> Column(DataSet printed, string table, string column)
        {
            // Converts every cell to string so numeric counts and codes compare as text.
            return printed.Tables[table].Rows.Cast<DataRow>().Select(r => System.Convert.ToString(r[column]));
        }

        [Fact]
        public void SummaryPrintsTheAnswerCountsOfAllGroupsAndTheSurveyedCustomers()
        {
            screen.PrintCommand.Execute(null);

            var printed = Printed("RptOEM37_Summary.rpt");
            // Groups come out in numeric order, 2 before 12, which text order would reverse.
            Assert.Equal(new[] { "Question 2.1", "Question 2.2", "Question 12.1", "Question 12.2" }, Column(printed, "tmpOEM37", "QUES_DESC"));
            // Group 2 has 1001 answering A and 1002 answering B, so each question shows TOT_A 1 of
            // TOTAL 2; group 12 has only 1003, so 1 of 1. CustSurv counts the three distinct
            // customers.
            Assert.Equal(new[] { "1", "1", "1", "1" }, Column(printed, "tmpOEM37", "TOT_A"));
            Assert.Equal(new[] { "2", "2", "1", "1" }, Column(printed, "tmpOEM37", "TOTAL"));
            Assert.False(printed.Tables.Contains("Logo"));
            var formulas = Formulas(printed);
            Assert.Equal("3", formulas["CustSurv"]);
            Assert.Equal("ADMIN", formulas["User"]);
        }

        [Fact]
        public void DetailPrintsTheCustomersQuestionsAndAnswersOfTheTypedRanges()
        {
            screen.MainObject.REPORTTYPE = "2";
            Assert.True(screen.IsCustomerEnabled);
            screen.MainObject.SURVEYFROM = "2";
            // Setting SURVEYFROM copies it into SURVEYTO until the end of the range is typed.
            Assert.Equal("2", screen.MainObject.SURVEYTO);
            screen.MainObject.SURVEYTO = "12";
            screen.MainObject.CUSTOMERFROM = "1001";
            screen.MainObject.CUSTOMERTO = "1009";
            // An upper customer bound of 1009 is answered with Data Not Found, and 1003 is typed
            // instead.
            Assert.Equal("Data Not Found", screen.ValidationMessage);
            screen.MainObject.CUSTOMERTO = "1003";

            screen.PrintCommand.Execute(null);

            var printed = Printed("RptOEM37.rpt");
            Assert.Equal(new[] { "1001", "1002", "1003" }, Column(printed, "OE003010", "CUSTCD"));
            Assert.Equal(new[] { "Question 2.1", "Question 2.2", "Question 12.1", "Question 12.2" }, Column(printed, "SY109060", "QUES_DESC"));
            // There are two answer rows per customer, in CUSTCD order: 1001 gave A, 1002 did not,
            // 1003 did.
            Assert.Equal(new[] { "1", "1", "0", "0", "1", "1" }, Column(printed, "SY109061", "OPT_A"));
            Assert.Equal("NorreVex Trading", printed.Tables["Logo"].Rows[0]["COMPANYNM"]);
            Assert.Equal("3", Formulas(printed)["CustSurv"]);
        }
    }
}
