// Stand-in for the back-end service (see NorreVexService.cs): the territory masters.
using System.Collections.Generic;
using DAL.DomainObject;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        #region Area (OEM01)
        public int Mig_OE001010_C(string Where) { return Count("Mig_OE001010_S", Where); }
        public List<Mig_OE001010_S_Result> Mig_OE001010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE001010_S_Result>("Mig_OE001010_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM01_GetData_H_Result> MIG_OEM01_GetData_H(string CompanyCD, string PLANTCD, string AREACD)
        {
            return Query<MIG_OEM01_GetData_H_Result>("SELECT * FROM MIG_OEM01_GetData_H WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND AREACD = @p2", CompanyCD, PLANTCD, AREACD);
        }

        static readonly string[] AreaKeys = { "COMPANYCD", "PLANTCD", "AREACD" };
        public string OEM01Add(OE001010 area)
        {
            if (Exists("OE001010", area, AreaKeys))
                return "Area code " + area.AREACD + " already exists";
            Insert("OE001010", area);
            return "";
        }
        public string OEM01Edit(OE001010 area) { Update("OE001010", area, AreaKeys); return ""; }
        public string OEM01Delete(OE001010 area) { Delete("OE001010", area, AreaKeys); return ""; }
        #endregion

        #region Territory captions
        public List<Mig_OE000010_S_Result> Mig_OE000010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE000010_S_Result>("Mig_OE000010_S", RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region Rayon (OEM02)
        public int Mig_OE001020_C(string Where) { return Count("Mig_OE001020_S", Where); }
        public List<Mig_OE001020_S_Result> Mig_OE001020_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE001020_S_Result>("Mig_OE001020_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM02_GetData_H_Result> MIG_OEM02_GetData_H(string CompanyCD, string PLANTCD, string RAYONCD, string AREACD)
        {
            return Query<MIG_OEM02_GetData_H_Result>("SELECT * FROM MIG_OEM02_GetData_H WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND RAYONCD = @p2 AND AREACD = @p3", CompanyCD, PLANTCD, RAYONCD, AREACD);
        }

        static readonly string[] RayonKeys = { "COMPANYCD", "PLANTCD", "RAYONCD" };
        public string OEM02Add(OE001020 rayon)
        {
            if (Exists("OE001020", rayon, RayonKeys))
                return "Rayon code " + rayon.RAYONCD + " already exists";
            Insert("OE001020", rayon);
            return "";
        }
        public string OEM02Edit(OE001020 rayon) { Update("OE001020", rayon, RayonKeys); return ""; }
        public string OEM02Delete(OE001020 rayon) { Delete("OE001020", rayon, RayonKeys); return ""; }
        #endregion

        #region Block (OEM03)
        public int Mig_OE001030_C(string Where) { return Count("Mig_OE001030_S", Where); }
        public List<Mig_OE001030_S_Result> Mig_OE001030_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE001030_S_Result>("Mig_OE001030_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM03_GetData_H_Result> MIG_OEM03_GetData_H(string CompanyCD, string PLANTCD, string BLOKCD, string RAYONCD)
        {
            return Query<MIG_OEM03_GetData_H_Result>("SELECT * FROM MIG_OEM03_GetData_H WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BLOKCD = @p2 AND RAYONCD = @p3", CompanyCD, PLANTCD, BLOKCD, RAYONCD);
        }

        static readonly string[] BlockKeys = { "COMPANYCD", "PLANTCD", "BLOKCD" };
        public string OEM03Add(OE001030 block)
        {
            if (Exists("OE001030", block, BlockKeys))
                return "Block code " + block.BLOKCD + " already exists";
            Insert("OE001030", block);
            return "";
        }
        public string OEM03Edit(OE001030 block) { Update("OE001030", block, BlockKeys); return ""; }
        public string OEM03Delete(OE001030 block) { Delete("OE001030", block, BlockKeys); return ""; }
        #endregion

        #region Market (OEM04)
        public int Mig_OE001040_C(string Where) { return Count("Mig_OE001040_S", Where); }
        public List<Mig_OE001040_S_Result> Mig_OE001040_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE001040_S_Result>("Mig_OE001040_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<OE001040> MIG_OEM04_GetData_H(string CompanyCD, string PLANTCD, string BACD, string MARKETCD)
        {
            return Query<OE001040>("SELECT * FROM OE001040 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND MARKETCD = @p3", CompanyCD, PLANTCD, BACD, MARKETCD);
        }

        static readonly string[] MarketKeys = { "COMPANYCD", "PLANTCD", "BACD", "MARKETCD" };
        public string OEM04Add(OE001040 market)
        {
            if (Exists("OE001040", market, MarketKeys))
                return "Market code " + market.MARKETCD + " already exists";
            Insert("OE001040", market);
            return "";
        }
        public string OEM04Edit(OE001040 market) { Update("OE001040", market, MarketKeys); return ""; }
        public string OEM04Delete(OE001040 market) { Delete("OE001040", market, MarketKeys); return ""; }
        #endregion

        #region Province (OEM05)
        public int MIG_OE001050_C(string Where) { return Count("MIG_OE001050_S", Where); }
        public List<MIG_OE001050_S_Result> MIG_OE001050_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<MIG_OE001050_S_Result>("MIG_OE001050_S", RowStart, RowFinish, Where, OrderBy);
        }

        static readonly string[] ProvinceKeys = { "PROPCD" };
        public string OEM05Add(ProvinceRecord province)
        {
            if (Exists("OE001050", province, ProvinceKeys))
                return "Province code " + province.PROPCD + " already exists";
            Insert("OE001050", province);
            return "";
        }
        public string OEM05Edit(ProvinceRecord province) { Update("OE001050", province, ProvinceKeys); return ""; }
        public string OEM05Delete(ProvinceRecord province) { Delete("OE001050", province, ProvinceKeys); return ""; }
        #endregion

        #region Kotamadya (OEM06)
        public int MIG_OE001060_C(string Where) { return Count("MIG_OE001060_S", Where); }
        public List<MIG_OE001060_S_Result> MIG_OE001060_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<MIG_OE001060_S_Result>("MIG_OE001060_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM06_GetData_H_Result> MIG_OEM06_GetData_H(string KOTACD, string PROPCD)
        {
            return Query<MIG_OEM06_GetData_H_Result>("SELECT * FROM MIG_OEM06_GetData_H WHERE KOTACD = @p0 AND PROPCD = @p1", KOTACD, PROPCD);
        }

        static readonly string[] KotamadyaKeys = { "KOTACD", "PROPCD" };
        public string OEM06Add(OE001060 kotamadya)
        {
            if (Exists("OE001060", kotamadya, KotamadyaKeys))
                return "Kotamadya code " + kotamadya.KOTACD + " already exists";
            Insert("OE001060", kotamadya);
            return "";
        }
        public string OEM06Edit(OE001060 kotamadya) { Update("OE001060", kotamadya, KotamadyaKeys); return ""; }
        public string OEM06Delete(OE001060 kotamadya) { Delete("OE001060", kotamadya, KotamadyaKeys); return ""; }
        #endregion

        #region Kecamatan (OEM07)
        public int MIG_OE001070_C(string Where) { return Count("MIG_OE001070_S", Where); }
        public List<MIG_OE001070_S_Result> MIG_OE001070_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<MIG_OE001070_S_Result>("MIG_OE001070_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM07_GetData_H_Result> MIG_OEM07_GetData_H(string KCMCD, string KOTACD)
        {
            return Query<MIG_OEM07_GetData_H_Result>("SELECT * FROM MIG_OEM07_GetData_H WHERE KCMCD = @p0 AND KOTACD = @p1", KCMCD, KOTACD);
        }

        static readonly string[] KecamatanKeys = { "KCMCD", "KOTACD" };
        public string OEM07Add(OE001070 kecamatan)
        {
            if (Exists("OE001070", kecamatan, KecamatanKeys))
                return "Kecamatan code " + kecamatan.KCMCD + " already exists";
            Insert("OE001070", kecamatan);
            return "";
        }
        public string OEM07Edit(OE001070 kecamatan) { Update("OE001070", kecamatan, KecamatanKeys); return ""; }
        public string OEM07Delete(OE001070 kecamatan) { Delete("OE001070", kecamatan, KecamatanKeys); return ""; }
        #endregion

        #region Postal code (OEM08)
        public int Mig_OE001080_C(string Where) { return Count("Mig_OE001080_S", Where); }
        public List<Mig_OE001080_S_Result> Mig_OE001080_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE001080_S_Result>("Mig_OE001080_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM08_GetData_H_Result> MIG_OEM08_GetData_H(string POSTCD, string KCMCD)
        {
            return Query<MIG_OEM08_GetData_H_Result>("SELECT * FROM MIG_OEM08_GetData_H WHERE POSTCD = @p0 AND KCMCD = @p1", POSTCD, KCMCD);
        }

        static readonly string[] PostalCodeKeys = { "POSTCD", "KCMCD" };
        public string OEM08Add(OE001080 postalCode)
        {
            if (Exists("OE001080", postalCode, PostalCodeKeys))
                return "Postal code " + postalCode.POSTCD + " already exists";
            Insert("OE001080", postalCode);
            return "";
        }
        public string OEM08Edit(OE001080 postalCode) { Update("OE001080", postalCode, PostalCodeKeys); return ""; }
        public string OEM08Delete(OE001080 postalCode) { Delete("OE001080", postalCode, PostalCodeKeys); return ""; }
        #endregion

        #region Kelurahan (OEM24)
        public int Mig_OE001090_C(string Where) { return Count("Mig_OE001090_S", Where); }
        public List<Mig_OE001090_S_Result> Mig_OE001090_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE001090_S_Result>("Mig_OE001090_S", RowStart, RowFinish, Where, OrderBy);
        }

        public List<MIG_OEM24_GetData_H_Result> MIG_OEM24_GetData_H(string KELCD, string KCMCD)
        {
            return Query<MIG_OEM24_GetData_H_Result>("SELECT * FROM MIG_OEM24_GetData_H WHERE KELCD = @p0 AND (@p1 IS NULL OR KCMCD = @p1)", KELCD, KCMCD);
        }

        static readonly string[] KelurahanKeys = { "KELCD", "KCMCD" };
        public string OEM24Add(OE001090 kelurahan)
        {
            if (Exists("OE001090", kelurahan, KelurahanKeys))
                return "Kelurahan code " + kelurahan.KELCD + " already exists";
            Insert("OE001090", kelurahan);
            return "";
        }
        public string OEM24Edit(OE001090 kelurahan) { Update("OE001090", kelurahan, KelurahanKeys); return ""; }
        public string OEM24Delete(OE001090 kelurahan) { Delete("OE001090", kelurahan, KelurahanKeys); return ""; }
        #endregion
    }
}
