// Stand-in for the back-end service (see NorreVexService.cs): cash and bank documents, their
// printing and posting.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DAL.DomainObject;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        #region Bank
        public int Mig_AP001060_C(string Where) { return Count("Mig_AP001060_S", Where); }
        public List<Mig_AP001060_S_Result> Mig_AP001060_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_AP001060_S_Result>("Mig_AP001060_S", RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region Cash and bank document lookups
        public int Mig_OE201014_DOCNO_C(string Where) { return Count("Mig_OE201014_DOCNO_S", Where); }
        public List<Mig_OE201014_DOCNO_S_Result> Mig_OE201014_DOCNO_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE201014_DOCNO_S_Result>("Mig_OE201014_DOCNO_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE201014_2_C(string Where) { return Count("Mig_OE201014_2_S", Where); }
        public List<Mig_OE201014_2_S_Result> Mig_OE201014_2_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE201014_2_S_Result>("Mig_OE201014_2_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_OE201014_C(string Where) { return Count("Mig_OE201014_S", Where); }
        public List<Mig_OE201014_S_Result> Mig_OE201014_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_OE201014_S_Result>("Mig_OE201014_S", RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region Cash and bank document (OEM086)
        const string DocumentWhere = "COMPANYCD = @p0 AND PLANTCD = @p1 AND BACD = @p2 AND SALESPOINTCD = @p3";
        static readonly string[] LineKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "DOCNO", "SEQNO" };

        public MIG_OEM086_GetData_H_Result MIG_OEM086_GetData_H(string CompanyCD, string PlantCD, string BACD, string SalesPointCD, string DocCD)
        {
            return Query<MIG_OEM086_GetData_H_Result>("SELECT * FROM MIG_OEM086_GETDATA WHERE " + DocumentWhere + " AND DOCNO = @p4 ORDER BY SEQNO LIMIT 1",
                CompanyCD, PlantCD, BACD, SalesPointCD, DocCD).FirstOrDefault();
        }

        public ObservableCollection<MIG_OEM086_GETDATA_Result> MIG_OEM086_GETDATA(string CompanyCD, string PlantCD, string BACD, string SalesPointCD, string DocCD)
        {
            return new ObservableCollection<MIG_OEM086_GETDATA_Result>(Query<MIG_OEM086_GETDATA_Result>(
                "SELECT * FROM MIG_OEM086_GETDATA WHERE " + DocumentWhere + " AND DOCNO = @p4 ORDER BY SEQNO", CompanyCD, PlantCD, BACD, SalesPointCD, DocCD));
        }

        public ObservableCollection<MIG_OEM086_Display_CashColl_Result> MIG_OEM086_Display_CashColl(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return new ObservableCollection<MIG_OEM086_Display_CashColl_Result>(Query<MIG_OEM086_Display_CashColl_Result>(
                "SELECT AMT AS Amt FROM MIG_OEM086_CashColl WHERE " + DocumentWhere + " AND AMT > 0", COMPANYCD, PLANTCD, BACD, SALESPOINTCD));
        }

        public ObservableCollection<MIG_OEM086_REDISPLAY_Result> MIG_OEM086_REDISPLAY(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return new ObservableCollection<MIG_OEM086_REDISPLAY_Result>(Query<MIG_OEM086_REDISPLAY_Result>(
                "SELECT '1' AS PAYMENTTY, AMT FROM MIG_OEM086_CashColl WHERE " + DocumentWhere + " AND AMT > 0", COMPANYCD, PLANTCD, BACD, SALESPOINTCD));
        }

        /// <summary>
        /// Stores a new document under the next number of its sales point, its lines numbered from 1.
        /// </summary>
        public Dictionary<string, string> OEM086Add(OE201014 header, List<OE201014> addedItems)
        {
            decimal docNo = Convert.ToDecimal(Scalar("SELECT COALESCE(MAX(DOCNO), 0) + 1 FROM OE201014 WHERE " + DocumentWhere,
                header.COMPANYCD, header.PLANTCD, header.BACD, header.SALESPOINTCD));
            int seqNo = 1;
            foreach (var item in addedItems)
            {
                item.DOCNO = docNo;
                item.SEQNO = seqNo++;
                Insert("OE201014", item);
            }
            return new Dictionary<string, string> { { "DOCNO", docNo.ToString() } };
        }

        /// <summary>
        /// Deletes, updates and adds a document's lines; added lines take the next line numbers.
        /// </summary>
        public Dictionary<string, string> OEM086Edit(OE201014 header, List<OE201014> addedItems, List<OE201014> editedItems, List<OE201014> deletedItems)
        {
            foreach (var item in deletedItems)
                Delete("OE201014", item, LineKeys);
            foreach (var item in editedItems)
                Update("OE201014", item, LineKeys);
            int seqNo = Convert.ToInt32(Scalar("SELECT COALESCE(MAX(SEQNO), 0) + 1 FROM OE201014 WHERE " + DocumentWhere + " AND DOCNO = @p4",
                header.COMPANYCD, header.PLANTCD, header.BACD, header.SALESPOINTCD, header.DOCNO));
            foreach (var item in addedItems)
            {
                item.DOCNO = header.DOCNO;
                item.SEQNO = seqNo++;
                Insert("OE201014", item);
            }
            return new Dictionary<string, string> { { "STATUS", "Document Number : " + header.DOCNO + " Updated" } };
        }

        public Dictionary<string, string> OEM086Delete(List<OE201014> editedItems, string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, string DOCNO)
        {
            Execute("DELETE FROM OE201014 WHERE " + DocumentWhere + " AND DOCNO = @p4", COMPANYCD, PLANTCD, BACD, SALESPOINTCD, DOCNO);
            return new Dictionary<string, string> { { "STATUS", "Document Number : " + DOCNO + " Deleted" } };
        }
        #endregion

        #region Printing and posting (GLR01C, GLR02C, GLR06)
        /// <summary>
        /// Sets one column of the rows a screen's Where fragment selects (the print flag).
        /// </summary>
        public void Mig_UpdateFlagingDocument(string Table, string Column, string Value, string Where)
        {
            Execute("UPDATE " + Table + " SET " + Column + " = @p0 WHERE " + Where, Value);
        }

        /// <summary>
        /// Posts a range of one day's documents of a sales point: their lines are flagged posted.
        /// </summary>
        public void SP_GLR06(string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD, decimal DOCNOFROM, decimal DOCNOTO, DateTime? DATEFROM, string USERCD)
        {
            Execute("UPDATE OE201014 SET FLAG = '1', MODIFYBY = @p7, MODIFYDT = @p8 WHERE " + DocumentWhere + " AND DOCNO BETWEEN @p4 AND @p5 AND DOCDATE = @p6",
                COMPANYCD, PLANTCD, BACD, SALESPOINTCD, DOCNOFROM, DOCNOTO, DATEFROM.HasValue ? DATEFROM.Value.ToString("yyyy-MM-dd") : null, USERCD, DateTime.Now);
        }
        #endregion
    }
}
