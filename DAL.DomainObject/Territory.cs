using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    #region Area (OE001010)
    public class OE001010 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string AREACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string AREANM { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    public class MIG_OEM01_GetData_H_Result : OE001010
    {
        public string PLANTNM { get { return Get<string>(); } set { Set(value); } }
    }

    public class Mig_OE001010_S_Result : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string AREACD { get { return Get<string>(); } set { Set(value); } }
        public string AREANM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion
}
