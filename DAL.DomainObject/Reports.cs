/*
 * Holds the inputs that several report screens collect before printing, the header lines a report
 * shows, and the single-code lookup rows. Each print model marks its mandatory inputs with
 * Required, so EntityBase validation reports a missing company, plant, date, type, year or period.
 * Business area, sales point and range bounds may be left empty. The header and lookup rows carry
 * no rules and pass validation whatever they hold.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    #region Print models
    /// <summary>
    /// Inputs of the vehicle report (OEED45).
    /// </summary>
    public class PrintModelOEED45 : EntityBase
    {
        /// <summary>
        /// Required rejects null and, because empty strings aren't allowed by default, an empty or
        /// blank code too: " " fails the same as null.
        /// </summary>
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// BACD and SALESPOINTCD have no rule, so validation passes with them null and no error
        /// names them.
        /// </summary>
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// The vehicle bounds are optional, and nothing here compares the two bounds.
        /// </summary>
        public string VEHICLEFROM { get { return Get<string>(); } set { Set(value); } }
        public string VEHICLETO { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// For a nullable date, Required fails only on null; any DateTime value, including
        /// DateTime.MinValue, passes.
        /// </summary>
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// DATEFROM and DATETO are each checked only for presence; no rule compares them, so
        /// validation alone doesn't order the range.
        /// </summary>
        [Required] public DateTime? DATETO { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// REPORTTYPE is free text to validation: any non-blank string passes.
        /// </summary>
        [Required] public string REPORTTYPE { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Inputs of the delivery expense report (OEED41).
    /// </summary>
    public class PrintModelOEED41 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public DateTime? DATETO { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// The same Required rule applies to TYPE in the OEM083, GLR07 and GLR03 inputs.
        /// </summary>
        [Required] public string TYPE { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Inputs of the period summary report (OEM083).
    /// </summary>
    public class PrintModelOEM083 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string TYPE { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// USER has no rule and may stay null.
        /// </summary>
        public string USER { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// YEAR and PERIOD are strings, so Required checks only that they are non-blank; any
        /// non-blank text passes, numeric or not.
        /// </summary>
        [Required] public string YEAR { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PERIOD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Inputs of the operational expense report (GLR07).
    /// </summary>
    public class PrintModelGLR07 : EntityBase
    {
        /// <summary>
        /// Same shape as the delivery expense inputs: company, plant, both dates and type are
        /// required.
        /// </summary>
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public DateTime? DATETO { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string TYPE { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Inputs of the operational expense journal (GLR04).
    /// </summary>
    public class PrintModelGLR04 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// GLR04 takes a single required DOCDATE rather than a date range.
        /// </summary>
        [Required] public DateTime? DOCDATE { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// The document number bounds are nullable decimals without rules, so either may be null
        /// and still pass validation.
        /// </summary>
        public decimal? DOCNOFROM { get { return Get<decimal?>(); } set { Set(value); } }
        public decimal? DOCNOTO { get { return Get<decimal?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Inputs of the expense report by staff (GLR03).
    /// </summary>
    public class PrintModelGLR03 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// GLR03 requires a date range and two type codes, REPORTTYPE and TYPE, while its document
        /// and person bounds are optional.
        /// </summary>
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public DateTime? DATETO { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string REPORTTYPE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string TYPE { get { return Get<string>(); } set { Set(value); } }
        public decimal? DOCNOFROM { get { return Get<decimal?>(); } set { Set(value); } }
        public decimal? DOCNOTO { get { return Get<decimal?>(); } set { Set(value); } }
        /// <summary>
        /// The person bounds are plain strings without rules; empty or null both pass.
        /// </summary>
        public string PERSONFROM { get { return Get<string>(); } set { Set(value); } }
        public string PERSONTO { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Report header (MIG_FormulaReport)
    /// <summary>
    /// A report's header lines: company, marks, signers and destinations.
    /// </summary>
    public class MIG_FormulaReport_Result : EntityBase
    {
        /// <summary>
        /// Every header field reads as null until set, since Get returns default(string) for a name
        /// never stored.
        /// </summary>
        public string COMPANYNM { get { return Get<string>(); } set { Set(value); } }
        public string ADDRESS1 { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// MARK, PIC and DEST come in five numbered sets of plain strings; no rule ties a MARK to
        /// its PIC or DEST.
        /// </summary>
        public string MARK1 { get { return Get<string>(); } set { Set(value); } }
        public string MARK2 { get { return Get<string>(); } set { Set(value); } }
        public string MARK3 { get { return Get<string>(); } set { Set(value); } }
        public string MARK4 { get { return Get<string>(); } set { Set(value); } }
        public string MARK5 { get { return Get<string>(); } set { Set(value); } }
        public string PIC1 { get { return Get<string>(); } set { Set(value); } }
        public string PIC2 { get { return Get<string>(); } set { Set(value); } }
        public string PIC3 { get { return Get<string>(); } set { Set(value); } }
        public string PIC4 { get { return Get<string>(); } set { Set(value); } }
        public string PIC5 { get { return Get<string>(); } set { Set(value); } }
        public string DEST1 { get { return Get<string>(); } set { Set(value); } }
        public string DEST2 { get { return Get<string>(); } set { Set(value); } }
        public string DEST3 { get { return Get<string>(); } set { Set(value); } }
        public string DEST4 { get { return Get<string>(); } set { Set(value); } }
        public string DEST5 { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// HEADER1 and HEADER2 are two further free lines with no rule.
        /// </summary>
        public string HEADER1 { get { return Get<string>(); } set { Set(value); } }
        public string HEADER2 { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Lookup rows
    /// <summary>
    /// Vehicle lookup row (IN002020).
    /// </summary>
    public class Mig_IN002020_S_Result : EntityBase
    {
        /// <summary>
        /// Each lookup row holds one code; setting it raises PropertyChanged for that name only
        /// when the code changes.
        /// </summary>
        public string VEHINO { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Expense document lookup row (OE201011).
    /// </summary>
    public class Mig_OE201011_S_Result : EntityBase
    {
        /// <summary>
        /// DOCNO is a nullable decimal here, as in the cash and bank document lookups, so an unset
        /// row reads null rather than zero.
        /// </summary>
        public decimal? DOCNO { get { return Get<decimal?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Manager lookup row (OE002030).
    /// </summary>
    public class Mig_OE002030_S_Result : EntityBase
    {
        /// <summary>
        /// Manager, supervisor and salesman rows each carry a single code with no validation rule.
        /// </summary>
        public string MGRCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Supervisor lookup row (OE002020).
    /// </summary>
    public class Mig_OE002020_S_Result : EntityBase
    {
        public string SPVCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Salesman lookup row (OE002010).
    /// </summary>
    public class Mig_OE002010_S_Result : EntityBase
    {
        public string SLSCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Delivery man lookup row (IN002040).
    /// </summary>
    public class Mig_IN002040_S_Result : EntityBase
    {
        /// <summary>
        /// Delivery man, driver and helper rows follow the same one-code shape.
        /// </summary>
        public string DLVMANCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Driver lookup row (IN002030).
    /// </summary>
    public class Mig_IN002030_S_Result : EntityBase
    {
        public string DRIVERCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Helper lookup row (IN002050).
    /// </summary>
    public class Mig_IN002050_S_Result : EntityBase
    {
        /// <summary>
        /// Like the others, a helper row carries no name field; only HELPERCD is stored.
        /// </summary>
        public string HELPERCD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion
}
