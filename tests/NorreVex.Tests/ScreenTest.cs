using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DAL.DomainObject;
using NorreVex.Stubs;
using WPF.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorreVex.Tests
{
    /// <summary>
    /// Each test starts on a fresh database, logged in as the seeded user, as the login screen would.
    /// </summary>
    public abstract class ScreenTest
    {
        protected readonly string ReportFolder = Path.Combine(Path.GetTempPath(), "norrevex-reports-" + Guid.NewGuid().ToString("N"));

        protected ScreenTest()
        {
            Environment.SetEnvironmentVariable("NORREVEX_REPORTS", ReportFolder);
            Common.service = new NorreVexService();
            Common.service.Login("ADMIN");
        }

        /// <summary>
        /// Runs what a user does while another thread answers each message box that comes up, as the
        /// user would (OK, or the answer given for a question); returns the boxes' texts in order.
        /// </summary>
        protected static List<string> Answering(Action action, DialogResult answer = DialogResult.OK)
        {
            var texts = new List<string>();
            var done = new ManualResetEvent(false);
            var text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            var helper = new Thread(() =>
            {
                while (!done.WaitOne(50))
                {
                    Form[] forms;
                    try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                    catch (InvalidOperationException) { continue; }
                    foreach (var form in forms.Where(f => f.IsHandleCreated && f.Visible && text.DeclaringType.IsInstanceOfType(f)))
                        form.Invoke(new Action(() =>
                        {
                            texts.Add((string)text.GetValue(form));
                            form.DialogResult = answer;
                            form.Close();
                        }));
                }
            }) { IsBackground = true };
            helper.Start();
            try { action(); }
            finally { done.Set(); helper.Join(); }
            return texts;
        }

        /// <summary>
        /// Reads back what the report viewer stand-in received for a report.
        /// </summary>
        protected DataSet Printed(string reportFileName)
        {
            var data = new DataSet();
            data.ReadXml(Path.Combine(ReportFolder, reportFileName + ".xml"));
            return data;
        }

        protected static Dictionary<string, string> Formulas(DataSet printed)
        {
            return printed.Tables["FormulaFields"].Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"], r => r["Value"] as string);
        }
    }
}
