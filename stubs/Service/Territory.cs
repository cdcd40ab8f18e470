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
    }
}
