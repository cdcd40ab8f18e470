// Stand-in for the back-end service (see NorreVexService.cs): the security masters (screens,
// users, user groups, their members and their rights on screens).
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        #region Screen (SY109010)
        public int Mig_SY109010_C(string Where) { return Count("Mig_SY109010_S", Where); }
        public List<Mig_SY109010_S_Result> Mig_SY109010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109010_S_Result>("Mig_SY109010_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY109010bySY109022_C(string Where) { return Count("Mig_SY109010bySY109022_S", Where); }
        public List<Mig_SY109010bySY109022_S_Result> Mig_SY109010bySY109022_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109010bySY109022_S_Result>("Mig_SY109010bySY109022_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY109010bySY109032_C(string Where) { return Count("Mig_SY109010bySY109032_S", Where); }
        public List<Mig_SY109010bySY109032_S_Result> Mig_SY109010bySY109032_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109010bySY109032_S_Result>("Mig_SY109010bySY109032_S", RowStart, RowFinish, Where, OrderBy);
        }

        public SY109010 GetSY109010ByID(string FORMCD)
        {
            return Query<SY109010>("SELECT * FROM SY109010 WHERE FORMCD = @p0", FORMCD).FirstOrDefault();
        }

        public void AddSY109010(SY109010 form) { Insert("SY109010", form); }
        public void UpdateSY109010(SY109010 form) { Update("SY109010", form, "FORMCD"); }
        public void DeleteSY109010(string FORMCD) { Execute("DELETE FROM SY109010 WHERE FORMCD = @p0", FORMCD); }
        #endregion

        #region User group (SY109021)
        public int Mig_SY109021_C(string Where) { return Count("Mig_SY109021_S", Where); }
        public List<Mig_SY109021_S_Result> Mig_SY109021_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109021_S_Result>("Mig_SY109021_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY109021bySY109022_C(string Where) { return Count("Mig_SY109021bySY109022_S", Where); }
        public List<Mig_SY109021bySY109022_S_Result> Mig_SY109021bySY109022_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109021bySY109022_S_Result>("Mig_SY109021bySY109022_S", RowStart, RowFinish, Where, OrderBy);
        }

        public SY109021 GetSY109021ByID(string USGRUPCD)
        {
            return Query<SY109021>("SELECT * FROM SY109021 WHERE USGRUPCD = @p0", USGRUPCD).FirstOrDefault();
        }
        #endregion

        #region Group rights on screens (SY109022)
        public int Mig_SY109022_C(string Where) { return Count("Mig_SY109022_S", Where); }
        public List<Mig_SY109022_S_Result> Mig_SY109022_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109022_S_Result>("Mig_SY109022_S", RowStart, RowFinish, Where, OrderBy);
        }

        static readonly string[] GroupRightKeys = { "USGRUPCD", "FORMCD" };
        public void AddSY109022(List<SY109022> rights) { rights.ForEach(r => Insert("SY109022", r)); }
        public void UpdateSY109022(List<SY109022> rights) { rights.ForEach(r => Update("SY109022", r, GroupRightKeys)); }
        public void DeleteSY109022(List<SY109022> rights) { rights.ForEach(r => Delete("SY109022", r, GroupRightKeys)); }
        #endregion

        #region Group members (SY109023)
        public int Mig_SY109023_C(string Where) { return Count("Mig_SY109023_S", Where); }
        public List<Mig_SY109023_S_Result> Mig_SY109023_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109023_S_Result>("Mig_SY109023_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY109031bySY109023_C(string Where) { return Count("Mig_SY109031bySY109023_S", Where); }
        public List<Mig_SY109031bySY109023_S_Result> Mig_SY109031bySY109023_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109031bySY109023_S_Result>("Mig_SY109031bySY109023_S", RowStart, RowFinish, Where, OrderBy);
        }

        static readonly string[] MemberKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "USGRUPCD", "USERCD" };
        public void SYMS003Add(List<SY109023> members) { members.ForEach(m => Insert("SY109023", m)); }
        // A member row holds only its keys, so an edit stores each row as sent.
        public void SYMS003Edit(List<SY109023> members) { members.ForEach(m => { Delete("SY109023", m, MemberKeys); Insert("SY109023", m); }); }
        public void SYMS003Delete(List<SY109023> members) { members.ForEach(m => Delete("SY109023", m, MemberKeys)); }
        #endregion

        #region User (SY109031)
        public int Mig_SY109031_C(string Where) { return Count("Mig_SY109031_S", Where); }
        public List<Mig_SY109031_S_Result> Mig_SY109031_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109031_S_Result>("Mig_SY109031_S", RowStart, RowFinish, Where, OrderBy);
        }

        public SY109031 GetSY109031ByID(string USERCD, string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            return Query<SY109031>("SELECT * FROM SY109031 WHERE USERCD = @p0 AND COMPANYCD = @p1 AND PLANTCD = @p2 AND BACD = @p3 AND SALESPOINTCD = @p4",
                USERCD, COMPANYCD, PLANTCD, BACD, SALESPOINTCD).FirstOrDefault();
        }

        static readonly string[] UserKeys = { "USERCD", "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD" };
        public void SYMS001Add(SY109031 user) { Insert("SY109031", user); }
        public void SYMS001Edit(SY109031 user) { Update("SY109031", user, UserKeys); }
        public void SYMS001Delete(string USERCD, string COMPANYCD, string PLANTCD, string BACD, string SALESPOINTCD)
        {
            Execute("DELETE FROM SY109031 WHERE USERCD = @p0 AND COMPANYCD = @p1 AND PLANTCD = @p2 AND BACD = @p3 AND SALESPOINTCD = @p4",
                USERCD, COMPANYCD, PLANTCD, BACD, SALESPOINTCD);
        }
        #endregion

        #region User rights on screens (SY109032)
        public int Mig_SY109032_C(string Where) { return Count("Mig_SY109032_S", Where); }
        public List<Mig_SY109032_S_Result> Mig_SY109032_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109032_S_Result>("Mig_SY109032_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY109031bySY109032_C(string Where) { return Count("Mig_SY109031bySY109032_S", Where); }
        public List<Mig_SY109031bySY109032_S_Result> Mig_SY109031bySY109032_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY109031bySY109032_S_Result>("Mig_SY109031bySY109032_S", RowStart, RowFinish, Where, OrderBy);
        }

        static readonly string[] UserRightKeys = { "COMPANYCD", "PLANTCD", "BACD", "SALESPOINTCD", "USERCD", "FORMCD" };
        public void AddSY109032(List<SY109032> rights) { rights.ForEach(r => Insert("SY109032", r)); }
        public void UpdateSY109032(List<SY109032> rights) { rights.ForEach(r => Update("SY109032", r, UserRightKeys)); }
        public void DeleteSY109032(List<SY109032> rights) { rights.ForEach(r => Delete("SY109032", r, UserRightKeys)); }
        #endregion
    }
}
