/*
 * Holds the data shapes for surveys. SY109060 stores one question together with its group's
 * fields, and the header, question-lookup and group-lookup rows each expose part of those fields.
 * SurveyHeader stores one answered question of a customer's survey, and the entry-screen row pairs
 * each option's text with its answer flag. The customer lookup row supplies CUSTCD with the same
 * decimal? type that SurveyHeader uses, and PrintModelOEM37 carries the survey report's filters.
 * Every property keeps its value through EntityBase's Get and Set, and [Required] marks the fields
 * that a DataAnnotations validation pass checks.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    #region Survey questions (SY109060)
    /// <summary>
    /// Survey question (table SY109060): a question of a group, per company, plant, business area
    /// and sales point; the group's description and period repeat on each of its questions.
    /// </summary>
    public class SY109060 : EntityBase
    {
        /// <summary>
        /// TYPE_ID is the only field before GROUP_ID without [Required], so a null or empty TYPE_ID
        /// passes validation, while an empty COMPANYCD fails it.
        /// </summary>
        public string TYPE_ID { get { return Get<string>(); } set { Set(value); } }
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// On strings, [Required] rejects null, empty and, by default, whitespace-only text, so
        /// every question row must carry its group's ID and description, not just the first row of
        /// the group.
        /// </summary>
        [Required] public string GROUP_ID { get { return Get<string>(); } set { Set(value); } }
        [Required] public string GROUP_DESC { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// The period is optional: both dates are nullable and lack [Required], so a group
        /// validates with no start date, no end date, or neither.
        /// </summary>
        public DateTime? STARTDT { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? ENDDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string QUES_ID { get { return Get<string>(); } set { Set(value); } }
        [Required] public string QUES_DESC { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// OPT_A to OPT_G are seven optional option slots. A question with three options leaves
        /// OPT_D to OPT_G null or empty, and validation accepts that.
        /// </summary>
        public string OPT_A { get { return Get<string>(); } set { Set(value); } }
        public string OPT_B { get { return Get<string>(); } set { Set(value); } }
        public string OPT_C { get { return Get<string>(); } set { Set(value); } }
        public string OPT_D { get { return Get<string>(); } set { Set(value); } }
        public string OPT_E { get { return Get<string>(); } set { Set(value); } }
        public string OPT_F { get { return Get<string>(); } set { Set(value); } }
        public string OPT_G { get { return Get<string>(); } set { Set(value); } }
        public string UDF1 { get { return Get<string>(); } set { Set(value); } }
        public string UDF2 { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// All the audit fields are [Required], and a null DateTime? fails that check even though
        /// the type allows null, so CREATEDT and MODIFYDT must be set before the row validates.
        /// </summary>
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// A group's stored header: the group fields of its questions.
    /// </summary>
    public class MIG_OEM36_GETDATA_H_Result : EntityBase
    {
        /// <summary>
        /// These are the same nine group fields that open SY109060, but none of them carries
        /// [Required], so validating a header row checks none of them.
        /// </summary>
        public string TYPE_ID { get { return Get<string>(); } set { Set(value); } }
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public string GROUP_ID { get { return Get<string>(); } set { Set(value); } }
        public string GROUP_DESC { get { return Get<string>(); } set { Set(value); } }
        public DateTime? STARTDT { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? ENDDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Question lookup row (SY109060); OPT_A … OPT_G are the options' texts.
    /// </summary>
    public class Mig_SY109060_S_Result : EntityBase
    {
        /// <summary>
        /// The row carries the question's texts but no group or hierarchy field, so a row on its
        /// own does not say which group it belongs to.
        /// </summary>
        public string TYPE_ID { get { return Get<string>(); } set { Set(value); } }
        public string QUES_ID { get { return Get<string>(); } set { Set(value); } }
        public string QUES_DESC { get { return Get<string>(); } set { Set(value); } }
        public string OPT_A { get { return Get<string>(); } set { Set(value); } }
        public string OPT_B { get { return Get<string>(); } set { Set(value); } }
        public string OPT_C { get { return Get<string>(); } set { Set(value); } }
        public string OPT_D { get { return Get<string>(); } set { Set(value); } }
        public string OPT_E { get { return Get<string>(); } set { Set(value); } }
        public string OPT_F { get { return Get<string>(); } set { Set(value); } }
        public string OPT_G { get { return Get<string>(); } set { Set(value); } }
        public string UDF1 { get { return Get<string>(); } set { Set(value); } }
        public string UDF2 { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Question group lookup row (the distinct groups of SY109060).
    /// </summary>
    public class Mig_SY109060DistinctGroupID_S_Result : EntityBase
    {
        /// <summary>
        /// A row holds one group's fields once, where SY109060 repeats them on every question. The
        /// row carries no hierarchy field.
        /// </summary>
        public string GROUP_ID { get { return Get<string>(); } set { Set(value); } }
        public string GROUP_DESC { get { return Get<string>(); } set { Set(value); } }
        public DateTime? STARTDT { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? ENDDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }
    #endregion

    #region Survey answers (SY109061)
    /// <summary>
    /// A customer's survey (table SY109061): the header of the entry screen, and one answered
    /// question of it as a row sent to the service. OPT_A … OPT_G are the answer flags.
    /// </summary>
    public class SurveyHeader : EntityBase
    {
        /// <summary>
        /// The four hierarchy fields, GROUP_ID, SLSCD, CUSTCD, QUES_DT and QUES_ID are all
        /// [Required]. Of the fields that are not audit fields, only QUES_DESC, the flags, RUSE and
        /// FLAG may stay empty when a row validates.
        /// </summary>
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string GROUP_ID { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SLSCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// CUSTCD has the same decimal? type as the customer lookup row's CUSTCD, so a chosen code
        /// can be assigned without conversion. A null CUSTCD fails validation.
        /// </summary>
        [Required] public decimal? CUSTCD { get { return Get<decimal?>(); } set { Set(value); } }
        /// <summary>
        /// A null QUES_DT fails validation. Any time of day passes, because nothing in this class
        /// cuts the value down to a date.
        /// </summary>
        [Required] public DateTime? QUES_DT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string QUES_ID { get { return Get<string>(); } set { Set(value); } }
        public string QUES_DESC { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// These have the same names as the question table's option slots but hold answers here.
        /// Copying a question's OPT_A into this OPT_A would put option text where a flag belongs.
        /// </summary>
        public string OPT_A { get { return Get<string>(); } set { Set(value); } }
        public string OPT_B { get { return Get<string>(); } set { Set(value); } }
        public string OPT_C { get { return Get<string>(); } set { Set(value); } }
        public string OPT_D { get { return Get<string>(); } set { Set(value); } }
        public string OPT_E { get { return Get<string>(); } set { Set(value); } }
        public string OPT_F { get { return Get<string>(); } set { Set(value); } }
        public string OPT_G { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        public string FLAG { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// A question of the entry screen: QUES_A … QUES_G are the options' texts, OPT_A … OPT_G the
    /// answer flags ("0" not chosen).
    /// </summary>
    public class Mig_SY109061_S_Result : EntityBase
    {
        /// <summary>
        /// QUES_x is option x's text and OPT_x is its flag. For example, option C's text is QUES_C
        /// and its answer is OPT_C, while the question lookup row holds that same text in OPT_C.
        /// </summary>
        public string QUES_ID { get { return Get<string>(); } set { Set(value); } }
        public string QUES_DESC { get { return Get<string>(); } set { Set(value); } }
        public string QUES_A { get { return Get<string>(); } set { Set(value); } }
        public string QUES_B { get { return Get<string>(); } set { Set(value); } }
        public string QUES_C { get { return Get<string>(); } set { Set(value); } }
        public string QUES_D { get { return Get<string>(); } set { Set(value); } }
        public string QUES_E { get { return Get<string>(); } set { Set(value); } }
        public string QUES_F { get { return Get<string>(); } set { Set(value); } }
        public string QUES_G { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// The flags are strings, so a test for "0" compares text, and a null or empty flag is a
        /// different value from "0".
        /// </summary>
        public string OPT_A { get { return Get<string>(); } set { Set(value); } }
        public string OPT_B { get { return Get<string>(); } set { Set(value); } }
        public string OPT_C { get { return Get<string>(); } set { Set(value); } }
        public string OPT_D { get { return Get<string>(); } set { Set(value); } }
        public string OPT_E { get { return Get<string>(); } set { Set(value); } }
        public string OPT_F { get { return Get<string>(); } set { Set(value); } }
        public string OPT_G { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// ISLOCAL is a bool? and no constructor sets it, unlike the ARS01 grid line, whose
        /// constructor sets its bool ISLOCAL to true. A new row here therefore starts with whatever
        /// the base Get returns for an unset value.
        /// </summary>
        public bool? ISLOCAL { get { return Get<bool?>(); } set { Set(value); } }
    }
    #endregion

    #region Customer (OE003010)
    /// <summary>
    /// Customer lookup row (OE003010); CUSTCD is numeric.
    /// </summary>
    public class Mig_OE003010_S_Result : EntityBase
    {
        /// <summary>
        /// The row carries the code only, with no name to show beside it.
        /// </summary>
        public decimal? CUSTCD { get { return Get<decimal?>(); } set { Set(value); } }
    }
    #endregion

    #region Survey report (OEM37)
    /// <summary>
    /// What the survey report prints: the hierarchy, the period, the group and customer ranges,
    /// the report type ("1" summary, "2" detail) and the surveyed customers' total.
    /// </summary>
    public class PrintModelOEM37 : EntityBase
    {
        /// <summary>
        /// A null DATEFROM or DATETO fails validation despite the nullable type, so both dates must
        /// be set before a print model validates.
        /// </summary>
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public DateTime? DATETO { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// The range ends are optional strings, so validation passes with any end empty. The
        /// customer ends are text while CUSTCD is a decimal, so customer 1200 travels here as
        /// "1200".
        /// </summary>
        public string SURVEYFROM { get { return Get<string>(); } set { Set(value); } }
        public string SURVEYTO { get { return Get<string>(); } set { Set(value); } }
        public string CUSTOMERFROM { get { return Get<string>(); } set { Set(value); } }
        public string CUSTOMERTO { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// The report-type values are strings, so a test against "1" or "2" compares text exactly.
        /// </summary>
        [Required] public string REPORTTYPE { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// TOTCUS is optional, so a model validates while the total is still null. A total of 57
        /// customers is held as the decimal 57.
        /// </summary>
        public decimal? TOTCUS { get { return Get<decimal?>(); } set { Set(value); } }
    }
    #endregion
}
