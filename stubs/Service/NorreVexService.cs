// Stand-in for the back-end service behind Common.service and its SQL Server database: the real
// server cannot be had. It does the work on an in-process SQLite database (Mono.Data.Sqlite),
// created from schema*.sql and seed*.sql; reports*.sql hold the report procedures.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using DAL.DomainObject;
using WPF.Common;

namespace NorreVex.Stubs
{
    public partial class NorreVexService
    {
        readonly SqliteConnection connection;

        /// <summary>
        /// Opens the database named by the setting NORREVEX_DB (default: in memory), creating its
        /// tables and seed when it has none.
        /// </summary>
        public NorreVexService() : this(Environment.GetEnvironmentVariable("NORREVEX_DB") ?? ":memory:") { }

        public NorreVexService(string dataSource)
        {
            connection = new SqliteConnection("Data Source=" + dataSource);
            connection.Open();
            if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM sqlite_master")) == 0)
            {
                Execute(Resources("schema"));
                Execute(Resources("seed"));
            }
        }

        #region Helpers
        /// <summary>
        /// The text of the .sql files named kind.sql, then kind.*.sql (one a part), in name order.
        /// </summary>
        static string Resources(string kind)
        {
            var assembly = Assembly.GetExecutingAssembly();
            return String.Join(Environment.NewLine, assembly.GetManifestResourceNames()
                .Where(n => n == kind + ".sql" || n.StartsWith(kind + ".")).OrderBy(n => n != kind + ".sql").ThenBy(n => n, StringComparer.Ordinal)
                .Select(n => new StreamReader(assembly.GetManifestResourceStream(n)).ReadToEnd()));
        }

        SqliteCommand Command(string sql, IDictionary<string, object> parameters)
        {
            var command = new SqliteCommand(sql, connection);
            if (parameters != null)
                foreach (var p in parameters)
                    command.Parameters.Add(new SqliteParameter("@" + p.Key, p.Value ?? DBNull.Value));
            return command;
        }

        static Dictionary<string, object> Args(object[] values)
        {
            var result = new Dictionary<string, object>();
            for (int i = 0; i < values.Length; i++)
                result["p" + i] = values[i];
            return result;
        }

        int Execute(string sql, params object[] values)
        {
            using (var command = Command(sql, Args(values)))
                return command.ExecuteNonQuery();
        }

        object Scalar(string sql, params object[] values)
        {
            using (var command = Command(sql, Args(values)))
                return command.ExecuteScalar();
        }

        DataTable Table(string sql, IDictionary<string, object> parameters)
        {
            var table = new DataTable();
            using (var command = Command(sql, parameters))
            using (var reader = command.ExecuteReader())
                table.Load(reader);
            return table;
        }

        /// <summary>
        /// Runs a query with @p0, @p1 … and maps each row to T by column name.
        /// </summary>
        List<T> Query<T>(string sql, params object[] values) where T : new()
        {
            var rows = new List<T>();
            foreach (DataRow row in Table(sql, Args(values)).Rows)
            {
                T item = new T();
                foreach (DataColumn column in row.Table.Columns)
                {
                    var property = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (property != null && property.CanWrite)
                        property.SetValue(item, Utility.ConvertTo(row[column], property.PropertyType), null);
                }
                rows.Add(item);
            }
            return rows;
        }

        static string Filter(string query, string where)
        {
            return "SELECT * FROM (SELECT * FROM " + query + ") a" + (String.IsNullOrWhiteSpace(where) ? "" : " WHERE " + where);
        }

        /// <summary>
        /// Counts the rows of a result set's query that match the screen's Where fragment.
        /// </summary>
        int Count(string query, string where)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM (" + Filter(query, where) + ")"));
        }

        /// <summary>
        /// Pages a result set's query: rows after RowStart up to RowFinish (all when null), filtered
        /// and ordered by the screen's fragments.
        /// </summary>
        List<T> Page<T>(string query, int? rowStart, int? rowFinish, string where, string orderBy) where T : new()
        {
            string sql = Filter(query, where) + (String.IsNullOrWhiteSpace(orderBy) ? "" : " ORDER BY " + orderBy);
            if (rowFinish.HasValue)
                sql += " LIMIT " + Math.Max(0, rowFinish.Value - rowStart.GetValueOrDefault()) + " OFFSET " + rowStart.GetValueOrDefault();
            return Query<T>(sql);
        }

        List<string> Columns(string table)
        {
            return Table("PRAGMA table_info(" + table + ")", null).Rows.Cast<DataRow>().Select(r => (string)r["name"]).ToList();
        }

        Dictionary<string, object> Values(string table, object entity)
        {
            var values = new Dictionary<string, object>();
            foreach (var column in Columns(table))
            {
                var property = entity.GetType().GetProperty(column);
                if (property != null)
                    values[column] = property.GetValue(entity, null);
            }
            return values;
        }

        static string Match(IEnumerable<string> keys)
        {
            return String.Join(" AND ", keys.Select(k => k + " = @" + k));
        }

        bool Exists(string table, object entity, params string[] keys)
        {
            using (var command = Command("SELECT COUNT(*) FROM " + table + " WHERE " + Match(keys), Values(table, entity)))
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        void Insert(string table, object entity)
        {
            var values = Values(table, entity);
            string sql = "INSERT INTO " + table + " (" + String.Join(", ", values.Keys) + ") VALUES (" + String.Join(", ", values.Keys.Select(k => "@" + k)) + ")";
            using (var command = Command(sql, values))
                command.ExecuteNonQuery();
        }

        int Update(string table, object entity, params string[] keys)
        {
            var values = Values(table, entity);
            string sql = "UPDATE " + table + " SET " + String.Join(", ", values.Keys.Except(keys).Select(k => k + " = @" + k)) + " WHERE " + Match(keys);
            using (var command = Command(sql, values))
                return command.ExecuteNonQuery();
        }

        int Delete(string table, object entity, params string[] keys)
        {
            using (var command = Command("DELETE FROM " + table + " WHERE " + Match(keys), Values(table, entity)))
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs a report procedure of reports.sql: one table per statement, in order.
        /// </summary>
        DataSet Report(string procedure, IDictionary<string, object> parameters)
        {
            var match = Regex.Match(Resources("reports"), @"^-- @" + Regex.Escape(procedure) + @"\s*$(.*?)(?=^-- @|\z)", RegexOptions.Multiline | RegexOptions.Singleline);
            if (!match.Success)
                throw new ArgumentException("Unknown report procedure " + procedure);
            var data = new DataSet(procedure);
            string body = Regex.Replace(match.Groups[1].Value, @"^\s*--.*$", "", RegexOptions.Multiline);
            foreach (string statement in body.Split(';').Where(s => !String.IsNullOrWhiteSpace(s)))
            {
                // Named by position: the name the provider takes from the source table would clash
                // when two statements read one table.
                var table = Table(statement, parameters);
                table.TableName = "Table" + data.Tables.Count;
                data.Tables.Add(table);
            }
            return data;
        }
        #endregion

        #region Login
        /// <summary>
        /// The seeded user's company, plant, business area, sales point and profile, as the login
        /// screen would fill LoginInstance.
        /// </summary>
        public void Login(string userCD)
        {
            var user = Table(@"SELECT u.*, c.COMPANYNM, c.ADDRESS1, p.PLANTNM, b.BANM, s.SALESPOINTNM FROM SY109031 u
                JOIN SY100010 c ON c.COMPANYCD = u.COMPANYCD
                JOIN SY101010 p ON p.COMPANYCD = u.COMPANYCD AND p.PLANTCD = u.PLANTCD
                JOIN SY102010 b ON b.COMPANYCD = u.COMPANYCD AND b.PLANTCD = u.PLANTCD AND b.BACD = u.BACD
                JOIN SY103010 s ON s.COMPANYCD = u.COMPANYCD AND s.PLANTCD = u.PLANTCD AND s.BACD = u.BACD AND s.SALESPOINTCD = u.SALESPOINTCD
                WHERE u.USERCD = @p0", Args(new object[] { userCD })).Rows.Cast<DataRow>().First();
            LoginInstance.UserCD = (string)user["USERCD"];
            LoginInstance.CompanyCD = (string)user["COMPANYCD"];
            LoginInstance.CompanyNM = (string)user["COMPANYNM"];
            LoginInstance.PlantCD = (string)user["PLANTCD"];
            LoginInstance.PlantNM = (string)user["PLANTNM"];
            LoginInstance.BACD = (string)user["BACD"];
            LoginInstance.BANM = (string)user["BANM"];
            LoginInstance.SalesPointCD = (string)user["SALESPOINTCD"];
            LoginInstance.SalesPointNM = (string)user["SALESPOINTNM"];
            LoginInstance.isHO = Convert.ToInt32(user["ISHO"]) == 1;
            LoginInstance.isCabang = Convert.ToInt32(user["ISCABANG"]) == 1;
            LoginInstance.activeProfile = new LoginProfile
            {
                CompanyCD = LoginInstance.CompanyCD,
                CompanyNM = LoginInstance.CompanyNM,
                Address = (string)user["ADDRESS1"],
                YEARCD = (string)user["YEARCD"],
                OpenDT = Convert.ToDateTime(user["OPENDT"]),
                PERSTART = Convert.ToDateTime(user["PERSTART"]),
                PEREND = Convert.ToDateTime(user["PEREND"])
            };
        }
        #endregion

        #region Company, plant, business area and sales point
        public CompanySetting GetSY100010ByID(string CompanyCD)
        {
            return Query<CompanySetting>("SELECT * FROM SY100010 WHERE COMPANYCD = @p0", CompanyCD).FirstOrDefault();
        }

        public int Mig_SY101010_C(string Where) { return Count("Mig_SY101010_S", Where); }
        public List<Mig_SY101010_S_Result> Mig_SY101010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY101010_S_Result>("Mig_SY101010_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY102010_C(string Where) { return Count("Mig_SY102010_S", Where); }
        public List<Mig_SY102010_S_Result> Mig_SY102010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY102010_S_Result>("Mig_SY102010_S", RowStart, RowFinish, Where, OrderBy);
        }

        public int Mig_SY103010_C(string Where) { return Count("Mig_SY103010_S", Where); }
        public List<Mig_SY103010_S_Result> Mig_SY103010_S(int? RowStart, int? RowFinish, string Where, string OrderBy)
        {
            return Page<Mig_SY103010_S_Result>("Mig_SY103010_S", RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region Reports
        public DataSet ExecuteSQLLinkReport(bool isSettingChanged, string procedure, Dictionary<string, object> parameters)
        {
            return Report(procedure, parameters);
        }
        #endregion
    }
}
