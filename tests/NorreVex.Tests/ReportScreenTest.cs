using System.Data;
using System.IO;
using System.Linq;

namespace NorreVex.Tests
{
    /// <summary>
    /// The report screens' tests: what a printed table holds, and whether a report was printed at all.
    /// </summary>
    public abstract class ReportScreenTest : ScreenTest
    {
        protected static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => System.Convert.ToString(r[column], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        protected bool IsPrinted(string reportFileName)
        {
            return File.Exists(Path.Combine(ReportFolder, reportFileName + ".xml"));
        }
    }
}
