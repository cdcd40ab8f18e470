using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    #region System setup (SY100020)
    /// <summary>
    /// System setup of one company, plant, business area and sales point (table SY100020).
    /// </summary>
    public class SY100020 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// The system setup the SYMS013 screen loads.
    /// </summary>
    public class Mig_SYMS013_GetData_H_Result : SY100020
    {
    }
    #endregion

    #region AR setup (AR100010, AR100012)
    /// <summary>
    /// AR setup of one company, plant, business area and sales point (table AR100010).
    /// </summary>
    public class AR100010 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// The AR setup the ARS01 screen loads.
    /// </summary>
    public class Mig_ARS01_GetData_H_Result : AR100010
    {
    }

    /// <summary>
    /// A GL account line of the AR setup (table AR100012): one line per account.
    /// </summary>
    public class AR100012 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public int? NO { get { return Get<int?>(); } set { Set(value); } }
        [Required] public string ACCOUNT { get { return Get<string>(); } set { Set(value); } }
        public string DESCRIPTION { get { return Get<string>(); } set { Set(value); } }
        public string ASSIGNTO { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// A grid line of the ARS01 screen. A line made on the screen is new (ISLOCAL) until it is stored.
    /// </summary>
    public class Mig_ARS01_GetData_D_Result : AR100012
    {
        public Mig_ARS01_GetData_D_Result()
        {
            ISLOCAL = true;
        }

        public bool ISLOCAL { get { return Get<bool>(); } set { Set(value); } }
        public bool HasErrosCustomValidation { get { return Get<bool>(); } set { Set(value); } }
    }

    /// <summary>
    /// GL account lookup row (GL001020).
    /// </summary>
    public class Mig_GL001020_S_Result : EntityBase
    {
        public decimal? ACTCD { get { return Get<decimal?>(); } set { Set(value); } }
        public string ACTNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Inventory setup (IN109010)
    /// <summary>
    /// Inventory setup of one company, plant, business area and sales point (table IN109010):
    /// the PO receipt check by quantity or value, and the WMS expiry checks.
    /// </summary>
    public class IN109010 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public string RECEIVECHECK { get { return Get<string>(); } set { Set(value); } }
        public string POQTY { get { return Get<string>(); } set { Set(value); } }
        public string POVAL { get { return Get<string>(); } set { Set(value); } }
        public string EXP_WMS { get { return Get<string>(); } set { Set(value); } }
        public string CHKEXPIREDT_WMS { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// The inventory setup the INS01 screen loads.
    /// </summary>
    public class MIG_INS01_GetData_Result : IN109010
    {
    }
    #endregion

    #region Inventory transaction-type setup (IN109020)
    /// <summary>
    /// Inventory setup of one transaction type at a sales point (table IN109020): the default
    /// site, whether it writes to GL, and its two debit and two credit GL accounts.
    /// </summary>
    public class IN109020 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string TRANSTP { get { return Get<string>(); } set { Set(value); } }
        public string SITECD { get { return Get<string>(); } set { Set(value); } }
        public string WRITETOGL { get { return Get<string>(); } set { Set(value); } }
        public decimal? ACTCDDB1 { get { return Get<decimal?>(); } set { Set(value); } }
        public decimal? ACTCDDB2 { get { return Get<decimal?>(); } set { Set(value); } }
        public decimal? ACTCDCR1 { get { return Get<decimal?>(); } set { Set(value); } }
        public decimal? ACTCDCR2 { get { return Get<decimal?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// The transaction-type setup the INS02 screen loads, with its default site's name.
    /// </summary>
    public class Mig_INS02_GetData_Result : IN109020
    {
        public string SITENM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Transaction type lookup row (IN109020).
    /// </summary>
    public class Mig_IN109020_S_Result : EntityBase
    {
        public string TRANSTP { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Site lookup row (IN000060).
    /// </summary>
    public class Mig_IN000060_S_Result : EntityBase
    {
        public string SITECD { get { return Get<string>(); } set { Set(value); } }
        public string SITENM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion
}
