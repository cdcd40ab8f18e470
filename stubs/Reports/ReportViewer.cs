// Stand-in for the report viewer (a Crystal-style renderer, not rebuilt here): it writes what would
// be printed, the report's data and its formula fields, as XML to one file per report.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NorreVex.Stubs
{
    public static class ReportViewer
    {
        /// <summary>
        /// The folder the reports go to: the setting NORREVEX_REPORTS, else "reports" beside the program.
        /// </summary>
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("NORREVEX_REPORTS") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reports"); }
        }

        /// <summary>
        /// Writes the report's tables, its sub-reports' tables (named after the sub-report) and a
        /// FormulaFields table to Folder/&lt;reportFileName&gt;.xml and returns the file's path.
        /// </summary>
        public static string Show(string reportFileName, DataSet data, Dictionary<string, object> subReports, Dictionary<string, object> formulaFields)
        {
            var report = data == null ? new DataSet("Report") : data.Copy();
            if (subReports != null)
                foreach (var subReport in subReports)
                {
                    var tables = subReport.Value is DataSet ? ((DataSet)subReport.Value).Tables.Cast<DataTable>() : new[] { subReport.Value as DataTable };
                    foreach (var table in tables.Where(t => t != null))
                    {
                        var copy = table.Copy();
                        copy.TableName = subReport.Key + (subReport.Value is DataSet ? "." + table.TableName : "");
                        report.Tables.Add(copy);
                    }
                }
            var fields = report.Tables.Add("FormulaFields");
            fields.Columns.Add("Name");
            fields.Columns.Add("Value");
            if (formulaFields != null)
                foreach (var field in formulaFields)
                    fields.Rows.Add(field.Key, Convert.ToString(field.Value));
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, reportFileName + ".xml");
            report.WriteXml(path, XmlWriteMode.WriteSchema);
            return path;
        }
    }
}
