// Stand-in for the back-end service (see NorreVexService.cs): the setup screens.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DAL.DomainObject;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        static readonly string[] SetupKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD" };

        #region GL accounts, sites and transaction types
        public int Mig_GL001020_C(string Where) { return Count("Mig_GL001020_S", Where); }
        public List<Mig_GL001020_S_Result> Mig_GL001020_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_GL001020_S_Result>("Mig_GL001020_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_IN000060_C(string Where) { return Count("Mig_IN000060_S", Where); }
        public List<Mig_IN000060_S_Result> Mig_IN000060_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_IN000060_S_Result>("Mig_IN000060_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_IN109020_C(string Where) { return Count("Mig_IN109020_S", Where); }
        public List<Mig_IN109020_S_Result> Mig_IN109020_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_IN109020_S_Result>("Mig_IN109020_S", RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region System setup (SYMS013)
        public List<Mig_SYMS013_GetData_H_Result> Mig_SYMS013_GetData_H(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return Query<Mig_SYMS013_GetData_H_Result>("SELECT * FROM SY100020 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD);
        }

        public Dictionary<string, string> SYMS013Edit(SY100020 Header)
        {
            Update("SY100020", Header, SetupKeys);
            return new Dictionary<string, string>();
        }
        #endregion

        #region AR setup (ARS01)
        static readonly string[] ARLineKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "ACCOUNT" };

        public List<Mig_ARS01_GetData_H_Result> Mig_ARS01_GetData_H(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return Query<Mig_ARS01_GetData_H_Result>("SELECT * FROM AR100010 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD);
        }

        public ObservableCollection<Mig_ARS01_GetData_D_Result> Mig_ARS01_GetData_D(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return new ObservableCollection<Mig_ARS01_GetData_D_Result>(Query<Mig_ARS01_GetData_D_Result>(
                "SELECT * FROM AR100012 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 ORDER BY NO",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD));
        }

        /// <summary>
        /// Stores the header, then removes the deleted lines, rewrites the edited ones and adds the new ones.
        /// </summary>
        public Dictionary<string, string> ARS01Edit(AR100010 Header, List<AR100012> AddedDetail, List<AR100012> EditedDetail, List<AR100012> DeletedDetail)
        {
            Update("AR100010", Header, SetupKeys);
            foreach (var line in DeletedDetail)
                Delete("AR100012", line, ARLineKeys);
            foreach (var line in EditedDetail)
                Update("AR100012", line, ARLineKeys);
            foreach (var line in AddedDetail)
                Insert("AR100012", line);
            return new Dictionary<string, string>();
        }
        #endregion

        #region Inventory setup (INS01)
        public List<MIG_INS01_GetData_Result> MIG_INS01_GetData(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return Query<MIG_INS01_GetData_Result>("SELECT * FROM IN109010 WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD);
        }

        public Dictionary<string, string> INS01Add(IN109010 Header)
        {
            var result = new Dictionary<string, string>();
            if (Exists("IN109010", Header, SetupKeys))
                result["STATUS"] = "Data already exist!";
            else
                Insert("IN109010", Header);
            return result;
        }

        public Dictionary<string, string> INS01Edit(IN109010 Header)
        {
            Update("IN109010", Header, SetupKeys);
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> INS01Delete(IN109010 Header)
        {
            Delete("IN109010", Header, SetupKeys);
            return new Dictionary<string, string>();
        }
        #endregion

        #region Inventory transaction-type setup (INS02)
        static readonly string[] TransactionTypeKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "TRANSTP" };

        public List<Mig_INS02_GetData_Result> Mig_INS02_GetData(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, string TRANSTP)
        {
            return Query<Mig_INS02_GetData_Result>("SELECT * FROM Mig_INS02_GetData WHERE COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3 AND TRANSTP = @p4",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, TRANSTP);
        }

        public Dictionary<string, string> INS02Edit(IN109020 Header)
        {
            Update("IN109020", Header, TransactionTypeKeys);
            return new Dictionary<string, string>();
        }
        #endregion
    }
}
