using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    #region Screen (SY109010)
    /// <summary>
    /// A screen of the program (table SY109010).
    /// </summary>
    public class SY109010 : EntityBase
    {
        [Required] public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string FORMNM { get { return Get<string>(); } set { Set(value); } }
        public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Screen lookup row.
    /// </summary>
    public class Mig_SY109010_S_Result : EntityBase
    {
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Screen picked for a group's rights row.
    /// </summary>
    public class Mig_SY109010bySY109022_S_Result : EntityBase
    {
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        public string FORMNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Screen picked for a user's rights row.
    /// </summary>
    public class Mig_SY109010bySY109032_S_Result : EntityBase
    {
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        public string FORMNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region User group (SY109021)
    /// <summary>
    /// A user group (table SY109021).
    /// </summary>
    public class SY109021 : EntityBase
    {
        [Required] public string USGRUPCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string USGRUPNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// User group lookup row.
    /// </summary>
    public class Mig_SY109021_S_Result : EntityBase
    {
        public string USGRUPCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// User group picked for a screen's rights row.
    /// </summary>
    public class Mig_SY109021bySY109022_S_Result : EntityBase
    {
        public string USGRUPCD { get { return Get<string>(); } set { Set(value); } }
        public string USGRUPNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Group rights on screens (SY109022)
    /// <summary>
    /// A user group's rights on one screen (table SY109022).
    /// </summary>
    public class SY109022 : EntityBase
    {
        public string USGRUPCD { get { return Get<string>(); } set { Set(value); } }
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        public short? RDISPLAY { get { return Get<short?>(); } set { Set(value); } }
        public short? RCREATE { get { return Get<short?>(); } set { Set(value); } }
        public short? RCHANGE { get { return Get<short?>(); } set { Set(value); } }
        public short? RDELETE { get { return Get<short?>(); } set { Set(value); } }
        public short? RPRINT { get { return Get<short?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Grid row of group rights, with the group's and the screen's names.
    /// </summary>
    public class Mig_SY109022_S_Result : EntityBase
    {
        public string USGRUPCD { get { return Get<string>(); } set { Set(value); } }
        public string USGRUPNM { get { return Get<string>(); } set { Set(value); } }
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        public string FORMNM { get { return Get<string>(); } set { Set(value); } }
        public short? RDISPLAY { get { return Get<short?>(); } set { Set(value); } }
        public short? RCREATE { get { return Get<short?>(); } set { Set(value); } }
        public short? RCHANGE { get { return Get<short?>(); } set { Set(value); } }
        public short? RDELETE { get { return Get<short?>(); } set { Set(value); } }
        public short? RPRINT { get { return Get<short?>(); } set { Set(value); } }
    }
    #endregion

    #region Group members (SY109023)
    /// <summary>
    /// A user's membership of a user group at a company, plant, business area and sales point
    /// (table SY109023).
    /// </summary>
    public class SY109023 : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public string USGRUPCD { get { return Get<string>(); } set { Set(value); } }
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Grid row of a group's members.
    /// </summary>
    public class Mig_SY109023_S_Result : EntityBase
    {
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
        public string USERNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region User (SY109031)
    /// <summary>
    /// A user at a company, plant, business area and sales point (table SY109031).
    /// </summary>
    public class SY109031 : EntityBase
    {
        [Required] public string USERCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string USERNM { get { return Get<string>(); } set { Set(value); } }
        public string USERPASS { get { return Get<string>(); } set { Set(value); } }
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// User lookup row.
    /// </summary>
    public class Mig_SY109031_S_Result : EntityBase
    {
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// User picked for a group's member row.
    /// </summary>
    public class Mig_SY109031bySY109023_S_Result : EntityBase
    {
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
        public string USERNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// User picked for a screen's rights row.
    /// </summary>
    public class Mig_SY109031bySY109032_S_Result : EntityBase
    {
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
        public string USERNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region User rights on screens (SY109032)
    /// <summary>
    /// A user's rights on one screen at a company, plant, business area and sales point
    /// (table SY109032).
    /// </summary>
    public class SY109032 : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string BACD { get { return Get<string>(); } set { Set(value); } }
        public string SALESPOINTCD { get { return Get<string>(); } set { Set(value); } }
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        public short? RDISPLAY { get { return Get<short?>(); } set { Set(value); } }
        public short? RCREATE { get { return Get<short?>(); } set { Set(value); } }
        public short? RCHANGE { get { return Get<short?>(); } set { Set(value); } }
        public short? RDELETE { get { return Get<short?>(); } set { Set(value); } }
        public short? RPRINT { get { return Get<short?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Grid row of user rights, with the user's and the screen's names.
    /// </summary>
    public class Mig_SY109032_S_Result : EntityBase
    {
        public string USERCD { get { return Get<string>(); } set { Set(value); } }
        public string USERNM { get { return Get<string>(); } set { Set(value); } }
        public string FORMCD { get { return Get<string>(); } set { Set(value); } }
        public string FORMNM { get { return Get<string>(); } set { Set(value); } }
        public short? RDISPLAY { get { return Get<short?>(); } set { Set(value); } }
        public short? RCREATE { get { return Get<short?>(); } set { Set(value); } }
        public short? RCHANGE { get { return Get<short?>(); } set { Set(value); } }
        public short? RDELETE { get { return Get<short?>(); } set { Set(value); } }
        public short? RPRINT { get { return Get<short?>(); } set { Set(value); } }
    }
    #endregion
}
