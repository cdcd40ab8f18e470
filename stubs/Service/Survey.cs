// Stand-in for the back-end service (see NorreVexService.cs): the survey questions (OEM36), the
// customers' survey answers (OET36) and the survey report's customer total (OEM37).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL.DomainObject;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        #region Company, salesman and customer lookups
        public int Mig_SY100000_C(string Where) { return Count("Mig_SY100000_S", Where); }
        public List<CompanySetting> Mig_SY100000_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<CompanySetting>("Mig_SY100000_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE003010_C(string Where) { return Count("Mig_OE003010_S", Where); }
        public List<Mig_OE003010_S_Result> Mig_OE003010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE003010_S_Result>("Mig_OE003010_S", RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// The columns of a table's rows that match a Where fragment (the report's sub-report data).
        /// </summary>
        public DataTable GetAllSpesificTable(bool isSettingChanged, string table, string columns, string Where)
        {
            return Table("SELECT " + columns + " FROM " + table + " WHERE " + Where, null);
        }
        #endregion

        #region Survey questions (OEM36)
        public int Mig_SY109060_C(string Where) { return Count("Mig_SY109060_S", Where); }
        public List<Mig_SY109060_S_Result> Mig_SY109060_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109060_S_Result>("Mig_SY109060_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY109060DistinctGroupID_C(string Where) { return Count("Mig_SY109060DistinctGroupID_S", Where); }
        public List<Mig_SY109060DistinctGroupID_S_Result> Mig_SY109060DistinctGroupID_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109060DistinctGroupID_S_Result>("Mig_SY109060DistinctGroupID_S", RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// The stored header of a group (DOCNM is the group ID), or null when there is none.
        /// </summary>
        public MIG_OEM36_GETDATA_H_Result MIG_OEM36_GETDATA_H(string CompanyCD, string PlantCD, string BACD, string SalesPointCD, string DOCNM)
        {
            return Query<MIG_OEM36_GETDATA_H_Result>("SELECT * FROM Mig_SY109060DistinctGroupID_S WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND GROUP_ID = @p4",
                CompanyCD, PlantCD, BACD, SalesPointCD, DOCNM).FirstOrDefault();
        }

        static readonly string[] QuestionKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "GROUP_ID", "QUES_ID" };

        /// <summary>
        /// Adds a question to its group (a new group with its first question, or a further one):
        /// "STATUS" tells why not, "DOCNO" is the text the screen shows.
        /// </summary>
        public Dictionary<string, string> OEM36Add(SY109060 question)
        {
            var result = new Dictionary<string, string>();
            if (Exists("SY109060", question, QuestionKeys))
                result["STATUS"] = "Question ID " + question.QUES_ID + " already exists in group " + question.GROUP_ID;
            else
            {
                Insert("SY109060", question);
                result["DOCNO"] = "Your data has been saved";
            }
            return result;
        }

        /// <summary>
        /// Adds a question to a stored group while it is edited; the same as OEM36Add.
        /// </summary>
        public Dictionary<string, string> OEM36Add2(SY109060 question)
        {
            return OEM36Add(question);
        }

        /// <summary>
        /// Saves a question, and the group's description and period on all its questions.
        /// </summary>
        public void OEM36Edit(SY109060 question)
        {
            Update("SY109060", question, QuestionKeys);
            Execute("UPDATE SY109060 SET GROUP_DESC = @p0, STARTDT = @p1, ENDDT = @p2 WHERE COMPANYCD = @p3 AND PLANTCD = @p4 AND BACD = @p5 AND SALESPOINTCD = @p6 AND GROUP_ID = @p7",
                question.GROUP_DESC, question.STARTDT, question.ENDDT, question.COMPANYCD, question.PLANTCD, question.BACD, question.SALESPOINTCD, question.GROUP_ID);
        }

        public void OEM36Delete(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, string GROUP_ID)
        {
            Execute("DELETE FROM SY109060 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND GROUP_ID = @p4",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, GROUP_ID);
        }

        public void OEM36DeleteQuest(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, string GROUP_ID, string QUES_ID)
        {
            Execute("DELETE FROM SY109060 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND GROUP_ID = @p4 AND QUES_ID = @p5",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, GROUP_ID, QUES_ID);
        }
        #endregion

        #region Survey answers (OET36)
        public List<Mig_SY109061_S_Result> Mig_SY109061_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109061_S_Result>("Mig_SY109061_S", RowStart, RowFinish, Where, OrderBy);
        }

        static readonly string[] SurveyKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "GROUP_ID", "SLSCD", "CUSTCD", "QUES_DT" };
        static readonly string[] AnswerKeys = SurveyKeys.Concat(new[] { "QUES_ID" }).ToArray();

        /// <summary>
        /// The latest stored survey of a customer by a salesman for a group, or null when there is none.
        /// </summary>
        public SurveyHeader GetSurveyAll(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, string GROUP_ID, string SLSCD, decimal CUSTCD)
        {
            return Query<SurveyHeader>("SELECT * FROM SY109061 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND GROUP_ID = @p4 AND SLSCD = @p5 AND CUSTCD = @p6 ORDER BY QUES_DT DESC LIMIT 1",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, GROUP_ID, SLSCD, CUSTCD).FirstOrDefault();
        }

        /// <summary>
        /// Stores a survey's answers, one row a question: "STATUS" tells why not (the survey of that
        /// date is stored already), "DOCNO" that it is saved.
        /// </summary>
        public Dictionary<string, string> OET36Add(SurveyHeader header, List<SurveyHeader> AddedItems)
        {
            var result = new Dictionary<string, string>();
            if (Exists("SY109061", header, SurveyKeys))
                result["STATUS"] = "The survey of customer " + header.CUSTCD + " for group " + header.GROUP_ID + " already exists";
            else
            {
                foreach (var item in AddedItems)
                    Insert("SY109061", item);
                result["DOCNO"] = "Your data has been saved";
            }
            return result;
        }

        /// <summary>
        /// Saves a stored survey's answers; a question added to the group since is stored too.
        /// </summary>
        public void OET36Edit(SurveyHeader header, List<SurveyHeader> AddedItems)
        {
            foreach (var item in AddedItems)
                if (Update("SY109061", item, AnswerKeys) == 0)
                    Insert("SY109061", item);
        }

        /// <summary>
        /// Deletes a survey: all answers of the customer by the salesman for the group on its date.
        /// QUES_ID is the header's, not a question of it, so it does not narrow the delete.
        /// </summary>
        public void OET36Delete(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, string GROUP_ID, string SLSCD, string CUSTCD, string QUES_ID, DateTime QUES_DT)
        {
            Execute("DELETE FROM SY109061 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND GROUP_ID = @p4 AND SLSCD = @p5 AND CUSTCD = @p6 AND QUES_DT = @p7",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, GROUP_ID, SLSCD, CUSTCD, QUES_DT);
        }
        #endregion

        #region Survey report (OEM37)
        /// <summary>
        /// The number of customers surveyed in the period for the group range.
        /// </summary>
        public decimal? Mig_TotalCustomerRptOEM37(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, DateTime DateFrom, DateTime DateTo, string GroupFrom, string GroupTo)
        {
            return Convert.ToDecimal(Scalar("SELECT COUNT(DISTINCT CUSTCD) FROM SY109061 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND date(QUES_DT) BETWEEN @p4 AND @p5 AND CAST(GROUP_ID AS INTEGER) BETWEEN CAST(@p6 AS INTEGER) AND CAST(@p7 AS INTEGER)",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, DateFrom.ToString("yyyy-MM-dd"), DateTo.ToString("yyyy-MM-dd"), GroupFrom, GroupTo));
        }
        #endregion
    }
}
