using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using DAL.DomainObject.CustomModel;

namespace DAL.DomainObject
{
    #region Cash and bank document (OE201014)
    /// <summary>
    /// Cash and bank document (table OE201014): one row a payment line, the header's fields
    /// repeated on every line. The screen also uses it for the header.
    /// </summary>
    public class OE201014 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public decimal? DOCNO { get { return Get<decimal?>(); } set { Set(value); } }
        public int? SEQNO { get { return Get<int?>(); } set { Set(value); } }
        [Required] public string TYPE { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? DOCDATE { get { return Get<DateTime?>(); } set { Set(value); } }
        public string REFERENCENO { get { return Get<string>(); } set { Set(value); } }
        public DateTime? REFERENCEDATE { get { return Get<DateTime?>(); } set { Set(value); } }
        public string PERSONTYPE { get { return Get<string>(); } set { Set(value); } }
        public string PERSONCODE { get { return Get<string>(); } set { Set(value); } }
        public string PERSONNAME { get { return Get<string>(); } set { Set(value); } }
        public string PAYMENTTY { get { return Get<string>(); } set { Set(value); } }
        public string BANKCD { get { return Get<string>(); } set { Set(value); } }
        public string BANKCD_CHQ { get { return Get<string>(); } set { Set(value); } }
        public string CHQGIRONO { get { return Get<string>(); } set { Set(value); } }
        public string ACCOUNTNO { get { return Get<string>(); } set { Set(value); } }
        public decimal? AMT { get { return Get<decimal?>(); } set { Set(value); } }
        // The amount a line had when it was loaded; not stored.
        public decimal HELPERAMT { get { return Get<decimal>(); } set { Set(value); } }
        public string REMARKS { get { return Get<string>(); } set { Set(value); } }
        public string FLAG { get { return Get<string>(); } set { Set(value); } }
        public string STGIRO { get { return Get<string>(); } set { Set(value); } }
        public string STPRINT { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// A document's header as OEM086 opens it, with the name of its bank.
    /// </summary>
    public class MIG_OEM086_GetData_H_Result : OE201014
    {
        public string BANKNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// A payment line in OEM086's grid. A row made on the screen is new (ISLOCAL) until it is
    /// loaded from a saved document.
    /// </summary>
    public class MIG_OEM086_GETDATA_Result : OE201014
    {
        public MIG_OEM086_GETDATA_Result()
        {
            ISLOCAL = true;
        }

        public string BANKNM { get { return Get<string>(); } set { Set(value); } }
        public bool ISLOCAL { get { return Get<bool>(); } set { Set(value); } }
        public bool IsAmountActive { get { return Get<bool>(); } set { Set(value); } }
        public bool IsDocActive { get { return Get<bool>(); } set { Set(value); } }
        public bool HasErrosCustomValidation { get { return Get<bool>(); } set { Set(value); } }
        public ObservableCollection<DictionaryOEM086> ListItem { get { return Get<ObservableCollection<DictionaryOEM086>>(); } set { Set(value); } }
    }

    /// <summary>
    /// Cash still to be collected at a sales point (OEM086's cash-collection fill).
    /// </summary>
    public class MIG_OEM086_Display_CashColl_Result : EntityBase
    {
        public decimal? Amt { get { return Get<decimal?>(); } set { Set(value); } }
        public string bankcd_chq { get { return Get<string>(); } set { Set(value); } }
        public string chqgirono { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// A payment line OEM086's redisplay puts in the grid of a new document.
    /// </summary>
    public class MIG_OEM086_REDISPLAY_Result : EntityBase
    {
        public string PAYMENTTY { get { return Get<string>(); } set { Set(value); } }
        public string BANKCD { get { return Get<string>(); } set { Set(value); } }
        public string BANKCD_CHQ { get { return Get<string>(); } set { Set(value); } }
        public string CHQGIRONO { get { return Get<string>(); } set { Set(value); } }
        public decimal? AMT { get { return Get<decimal?>(); } set { Set(value); } }
        public string REMARKS { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Cheque and giro lookup row (payment lines of OE201014 with a cheque or giro number).
    /// </summary>
    public class Mig_OE201014_S_Result : EntityBase
    {
        public string BANKCD_CHQ { get { return Get<string>(); } set { Set(value); } }
        public string CHQGIRONO { get { return Get<string>(); } set { Set(value); } }
        public decimal? AMT { get { return Get<decimal?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Document lookup row of OEM086 (one row a document).
    /// </summary>
    public class Mig_OE201014_2_S_Result : EntityBase
    {
        public decimal? DOCNO { get { return Get<decimal?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Document number lookup row of the print and posting screens (one row a document).
    /// </summary>
    public class Mig_OE201014_DOCNO_S_Result : EntityBase
    {
        public decimal? DOCNO { get { return Get<decimal?>(); } set { Set(value); } }
    }
    #endregion

    #region Bank (AP001060)
    /// <summary>
    /// Bank lookup row (AP001060).
    /// </summary>
    public class Mig_AP001060_S_Result : EntityBase
    {
        public string BANKCD { get { return Get<string>(); } set { Set(value); } }
        public string BANKNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Print and posting models
    /// <summary>
    /// What GLR01C prints: one day's document at a sales point.
    /// </summary>
    public class PrintModelGLR01C : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public string DOCNFROM { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// What GLR02C prints: a range of one day's documents at a sales point.
    /// </summary>
    public class PrintModelGLR02C : PrintModelGLR01C
    {
        public string DOCNOTO { get { return Get<string>(); } set { Set(value); } }
        public string DOCTYPE { get { return Get<string>(); } set { Set(value); } }
        public string USERID { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// What GLR06 posts: a range of one day's documents at a sales point.
    /// </summary>
    public class PostingModelGLR06 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string DOCNFROM { get { return Get<string>(); } set { Set(value); } }
        [Required] public string DOCNOTO { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? DATEFROM { get { return Get<DateTime?>(); } set { Set(value); } }
    }
    #endregion
}

namespace DAL.DomainObject.CustomModel
{
    /// <summary>
    /// A payment type choice in OEM086's grid.
    /// </summary>
    public class DictionaryOEM086 : EntityBase
    {
        public string Key { get { return Get<string>(); } set { Set(value); } }
        public string Value { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// The document number a screen shows: "*NEW*" until the service gives the real one.
    /// </summary>
    public class DocumentNumber : EntityBase
    {
        [Required] public string DocNo { get { return Get<string>(); } set { Set(value); } }
    }
}
