/*
 * Defines the entity shapes for two code hierarchies. The first is an area, rayon and block chain
 * keyed by company and plant, where each rayon names its AREACD and each block its RAYONCD;
 * markets sit beside it, keyed by business area. The second is a province, kotamadya and kecamatan
 * chain with postal codes and kelurahan under each kecamatan; each level names its parent's code,
 * and no company field appears. Most tables pair with a screen result subclass that inherits every
 * field and adds a parent's or plant's name, and with a lookup row that holds the code and usually
 * its parent code. Every property keeps its value through EntityBase's Get and Set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL.DomainObject
{
    #region Area (OE001010)
    /// <summary>
    /// An area is keyed within a company and plant and must have a name. RUSE is its only optional
    /// field, so a row validates with RUSE null.
    /// </summary>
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

    /// <summary>
    /// The class inherits every OE001010 field, so validating an instance still checks the
    /// inherited [Required] fields. The added PLANTNM is optional, so a row with no plant name
    /// still validates.
    /// </summary>
    public class MIG_OEM01_GetData_H_Result : OE001010
    {
        public string PLANTNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Unlike the other lookups here, this row also carries COMPANYCD and PLANTCD, so it tells
    /// which company and plant its area belongs to.
    /// </summary>
    public class Mig_OE001010_S_Result : EntityBase
    {
        public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        public string AREACD { get { return Get<string>(); } set { Set(value); } }
        public string AREANM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Territory captions (OE000010)
    /// <summary>
    /// Holds four optional caption strings in one row. Nothing in the class ties a TERRITORY number
    /// to a particular table.
    /// </summary>
    public class Mig_OE000010_S_Result : EntityBase
    {
        public string TERRITORY1 { get { return Get<string>(); } set { Set(value); } }
        public string TERRITORY2 { get { return Get<string>(); } set { Set(value); } }
        public string TERRITORY3 { get { return Get<string>(); } set { Set(value); } }
        public string TERRITORY4 { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Rayon (OE001020)
    /// <summary>
    /// AREACD is [Required], so every rayon must name an area. This class does not check whether
    /// that area exists.
    /// </summary>
    public class OE001020 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string RAYONCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string RAYONNM { get { return Get<string>(); } set { Set(value); } }
        [Required] public string AREACD { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Adds AREANM, the parent area's name, next to the inherited AREACD. It lacks [Required], so a
    /// row whose AREANM is null still validates.
    /// </summary>
    public class MIG_OEM02_GetData_H_Result : OE001020
    {
        public string AREANM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Because the row carries its parent AREACD, a rayon list can be narrowed to one area by
    /// comparing that field. The row has no company or plant field.
    /// </summary>
    public class Mig_OE001020_S_Result : EntityBase
    {
        public string RAYONCD { get { return Get<string>(); } set { Set(value); } }
        public string RAYONNM { get { return Get<string>(); } set { Set(value); } }
        public string AREACD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Block (OE001030)
    /// <summary>
    /// A block sits one level under a rayon: RAYONCD is [Required], so each block names exactly one
    /// rayon.
    /// </summary>
    public class OE001030 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BLOKCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BLOKNM { get { return Get<string>(); } set { Set(value); } }
        [Required] public string RAYONCD { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Adds RAYONNM, the parent rayon's name, which is optional like the other added names.
    /// </summary>
    public class MIG_OEM03_GetData_H_Result : OE001030
    {
        public string RAYONNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// The row holds BLOKCD and RAYONCD only, with no BLOKNM, so a list built from it can show
    /// block codes but not block names.
    /// </summary>
    public class Mig_OE001030_S_Result : EntityBase
    {
        public string BLOKCD { get { return Get<string>(); } set { Set(value); } }
        public string RAYONCD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Market (OE001040)
    /// <summary>
    /// A market sits beside the area chain, not inside it: it is keyed by company, plant and BACD
    /// rather than by an AREACD, RAYONCD or BLOKCD.
    /// </summary>
    public class OE001040 : EntityBase
    {
        [Required] public string COMPANYCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PLANTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string BACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string MARKETCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string MARKETNM { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// The row carries the code only, with neither MARKETNM nor any hierarchy field.
    /// </summary>
    public class Mig_OE001040_S_Result : EntityBase
    {
        public string MARKETCD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Province (OE001050)
    /// <summary>
    /// Province (table OE001050).
    /// </summary>
    public class ProvinceRecord : EntityBase
    {
        /// <summary>
        /// Provinces have no company, plant or business-area field, so this class does not scope a
        /// province code by them. PROPCD is the code that kotamadya rows refer to.
        /// </summary>
        [Required] public string PROPCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string PROPNM { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Province lookup row: the whole record, as the screen converts it to ProvinceRecord.
    /// </summary>
    public class MIG_OE001050_S_Result : ProvinceRecord
    {
    }
    #endregion

    #region Kotamadya (OE001060)
    /// <summary>
    /// A kotamadya sits under a province, with PROPCD and KOTACD required, JARAK an optional
    /// decimal and FLAG an optional string. Unlike most tables here, it has no RUSE field.
    /// </summary>
    public class OE001060 : EntityBase
    {
        [Required] public string PROPCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KOTACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KOTANM { get { return Get<string>(); } set { Set(value); } }
        public decimal? JARAK { get { return Get<decimal?>(); } set { Set(value); } }
        public string FLAG { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Adds PROPNM, the parent province's name, which is optional.
    /// </summary>
    public class MIG_OEM06_GetData_H_Result : OE001060
    {
        public string PROPNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Because the row carries PROPCD, a kotamadya list can be narrowed to one province.
    /// </summary>
    public class MIG_OE001060_S_Result : EntityBase
    {
        public string KOTACD { get { return Get<string>(); } set { Set(value); } }
        public string KOTANM { get { return Get<string>(); } set { Set(value); } }
        public string PROPCD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Kecamatan (OE001070)
    /// <summary>
    /// KOTACD names the kecamatan's kotamadya. The row keeps JARAK and FLAG as OE001060 does and
    /// also has RUSE.
    /// </summary>
    public class OE001070 : EntityBase
    {
        [Required] public string KOTACD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KCMCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KCMNM { get { return Get<string>(); } set { Set(value); } }
        public decimal? JARAK { get { return Get<decimal?>(); } set { Set(value); } }
        public string FLAG { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Adds KOTANM, the parent kotamadya's name, which is optional.
    /// </summary>
    public class MIG_OEM07_GetData_H_Result : OE001070
    {
        public string KOTANM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// Holds the code, the name and the parent KOTACD, the same shape as the kotamadya lookup one
    /// level up.
    /// </summary>
    public class MIG_OE001070_S_Result : EntityBase
    {
        public string KCMCD { get { return Get<string>(); } set { Set(value); } }
        public string KCMNM { get { return Get<string>(); } set { Set(value); } }
        public string KOTACD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Postal code (OE001080)
    /// <summary>
    /// A postal code sits under a kecamatan, and KCMCD, POSTCD and KELNM are all required. KELNM
    /// here is plain text, not a KELCD reference to an OE001090 row.
    /// </summary>
    public class OE001080 : EntityBase
    {
        [Required] public string KCMCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string POSTCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KELNM { get { return Get<string>(); } set { Set(value); } }
        public string RUSE { get { return Get<string>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Adds KCMNM, the parent kecamatan's name, which is optional.
    /// </summary>
    public class MIG_OEM08_GetData_H_Result : OE001080
    {
        public string KCMNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// The row returns POSTCD together with its KCMCD and KELNM, so choosing a postal code also
    /// brings the kelurahan name text.
    /// </summary>
    public class Mig_OE001080_S_Result : EntityBase
    {
        public string POSTCD { get { return Get<string>(); } set { Set(value); } }
        public string KCMCD { get { return Get<string>(); } set { Set(value); } }
        public string KELNM { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion

    #region Kelurahan (OE001090)
    /// <summary>
    /// Kelurahan (village); UDF1 holds its postal code.
    /// </summary>
    public class OE001090 : EntityBase
    {
        /// <summary>
        /// KCMCD, KELCD and KELNM are required, and the four fields after them are optional, so a
        /// kelurahan with no UDF1 postal code still validates.
        /// </summary>
        [Required] public string KCMCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KELCD { get { return Get<string>(); } set { Set(value); } }
        [Required] public string KELNM { get { return Get<string>(); } set { Set(value); } }
        public string UDF1 { get { return Get<string>(); } set { Set(value); } }
        public decimal? JARAK { get { return Get<decimal?>(); } set { Set(value); } }
        /// <summary>
        /// POPULASI and KEPKEL are int?, so each holds null or a whole number up to 2147483647.
        /// JARAK, by contrast, is a decimal? and takes fractions such as 2.5.
        /// </summary>
        public int? POPULASI { get { return Get<int?>(); } set { Set(value); } }
        public int? KEPKEL { get { return Get<int?>(); } set { Set(value); } }
        [Required] public string CREATEBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? CREATEDT { get { return Get<DateTime?>(); } set { Set(value); } }
        [Required] public string MODIFYBY { get { return Get<string>(); } set { Set(value); } }
        [Required] public DateTime? MODIFYDT { get { return Get<DateTime?>(); } set { Set(value); } }
    }

    /// <summary>
    /// Adds KCMNM and POSTALNM, both optional. POSTALNM sits beside the inherited UDF1, and
    /// validation checks neither added name.
    /// </summary>
    public class MIG_OEM24_GetData_H_Result : OE001090
    {
        public string KCMNM { get { return Get<string>(); } set { Set(value); } }
        public string POSTALNM { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>
    /// The row holds the code and its parent KCMCD only, with no KELNM, so it cannot show a
    /// kelurahan name by itself.
    /// </summary>
    public class Mig_OE001090_S_Result : EntityBase
    {
        public string KELCD { get { return Get<string>(); } set { Set(value); } }
        public string KCMCD { get { return Get<string>(); } set { Set(value); } }
    }
    #endregion
}
