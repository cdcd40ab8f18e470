/*
 * Plain data rows for the company setting and for the plant, business area and sales point
 * lookups, each stored and announced through EntityBase. No property here carries a validation
 * attribute, so IsValid is true and GetErrors returns an empty string for any of these rows,
 * whatever their values.
 */
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    /// <summary>
    /// Company setting (table SY100010).
    /// </summary>
    public class CompanySetting : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string COMPANYNM { get { return Get<string>(); } set { Set(value); } }
        public string ADDRESS1 { get { return Get<string>(); } set { Set(value); } }
        public string ADDRESS2 { get { return Get<string>(); } set { Set(value); } }
        public string CITY { get { return Get<string>(); } set { Set(value); } }
        public string POSTCODE { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Plant lookup row (SY101010).
    /// </summary>
    public class Mig_SY101010_S_Result : EntityBase
    {
        /// <summary>
        /// A plant row carries its company's code as well as its own.
        /// </summary>
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Business area lookup row (SY102010).
    /// </summary>
    public class Mig_SY102010_S_Result : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// A business area row repeats the company and plant codes above its own BACD.
        /// </summary>
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string BANM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Sales point lookup row (SY103010).
    /// </summary>
    public class Mig_SY103010_S_Result : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// A sales point row carries the full chain: company, plant, business area, then its own
        /// code.
        /// </summary>
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTNM { get { return Get<string>(); } set { Set(value); } }
    }
}
