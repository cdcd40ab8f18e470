// Stand-in for the back-end service (see NorreVexService.cs): the report screens' lookups, report
// headers and report procedures (reports.p003.sql).
using System.Collections.Generic;
using System.Data;
using DAL.DomainObject;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        #region Vehicles, documents and staff
        public int Mig_IN002020_C(string Where) { return Count("Mig_IN002020_S", Where); }
        public List<Mig_IN002020_S_Result> Mig_IN002020_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_IN002020_S_Result>("Mig_IN002020_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE201011_C(string Where) { return Count("Mig_OE201011_S", Where); }
        public List<Mig_OE201011_S_Result> Mig_OE201011_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE201011_S_Result>("Mig_OE201011_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE002030_C(string Where) { return Count("Mig_OE002030_S", Where); }
        public List<Mig_OE002030_S_Result> Mig_OE002030_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE002030_S_Result>("Mig_OE002030_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE002020_C(string Where) { return Count("Mig_OE002020_S", Where); }
        public List<Mig_OE002020_S_Result> Mig_OE002020_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE002020_S_Result>("Mig_OE002020_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE002010_C(string Where) { return Count("Mig_OE002010_S", Where); }
        public List<Mig_OE002010_S_Result> Mig_OE002010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE002010_S_Result>("Mig_OE002010_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_IN002040_C(string Where) { return Count("Mig_IN002040_S", Where); }
        public List<Mig_IN002040_S_Result> Mig_IN002040_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_IN002040_S_Result>("Mig_IN002040_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_IN002030_C(string Where) { return Count("Mig_IN002030_S", Where); }
        public List<Mig_IN002030_S_Result> Mig_IN002030_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_IN002030_S_Result>("Mig_IN002030_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_IN002050_C(string Where) { return Count("Mig_IN002050_S", Where); }
        public List<Mig_IN002050_S_Result> Mig_IN002050_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_IN002050_S_Result>("Mig_IN002050_S", RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region Report header and report data
        /// <summary>
        /// The header lines set for a report at a company, plant, business area and sales point.
        /// </summary>
        public List<MIG_FormulaReport_Result> MIG_FormulaReport(string CompanyCD, string PlantCD, string BACD, string SalesPointCD, string ReportCD)
        {
            return Query<MIG_FormulaReport_Result>("SELECT * FROM MIG_FormulaReport WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND REPORTCD = @p4",
                CompanyCD, PlantCD, BACD, SalesPointCD, ReportCD);
        }

        /// <summary>
        /// Runs a report procedure that returns one table.
        /// </summary>
        public DataTable ExecuteSQLReport(bool isSettingChanged, string procedure, Dictionary<string, object> parameters)
        {
            return Report(procedure, parameters).Tables[0];
        }
        #endregion
    }
}
