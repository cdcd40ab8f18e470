/*
 * Runs a console session in place of the views: it logs in through the service, drives an area
 * screen (OEM01ViewModel) through its commands and properties as a user would, and prints what the
 * screen reports after each step. The service goes into Common.service first and Login fills
 * LoginInstance, so both are set before the screen is created. Each step sets fields or executes a
 * command and then reads ValidationMessage, a lookup count or a field back.
 */
using System;
using System.Linq;
using DAL.DomainObject;
using NorreVex.Stubs;
using NorreVex.ViewModel;
using WPF.Common;

namespace NorreVex.Example
{
    /// <summary>
    /// Does the views' part: logs in, opens a screen, presses its buttons and types as a user would,
    /// and writes what came back. The screens' message boxes wait for OK.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Common.service = new NorreVexService();
            Common.service.Login("ADMIN");
            Console.WriteLine("Logged in as {0} at {1} / {2}", LoginInstance.UserCD, LoginInstance.CompanyNM, LoginInstance.PlantNM);

            Console.WriteLine("== Area (OEM01)");
            var area = new OEM01ViewModel();
            // ViewModelBase expects the host to call this once after creating the screen; the loop
            // below then starts from the screen's default state.
            area.AdjustDefaultControl();
            foreach (var item in new[] { new[] { "A01", "North" }, new[] { "A02", "South" } })
            {
                // NewCommand only sets State to New and calls AdjustControl, so the fields are
                // filled afterwards and nothing is stored until Save.
                area.NewCommand.Execute(null);
                area.CurrentArea.AREACD = item[0];
                area.CurrentArea.AREANM = item[1];
                // SaveCommand clears ValidationMessage before submitting, so the message printed
                // next is only what this save set; an empty one means the save raised no message.
                area.SaveCommand.Execute(null);
                Console.WriteLine("Added {0}: message '{1}'", item[0], area.ValidationMessage);
            }
            area.NewCommand.Execute(null);
            area.CurrentArea.AREACD = "A01";
            area.CurrentArea.AREANM = "Again";
            // A01 was already added in the loop, so the message printed here is whatever the
            // screen sets for a second A01.
            area.SaveCommand.Execute(null);
            Console.WriteLine("Added A01 again: '{0}'", area.ValidationMessage);
            // In the base, CancelCommand only runs AdjustDefaultControl; it does not reset State.
            area.CancelCommand.Execute(null);

            Console.WriteLine("Lookup: {0} areas", area.LookupAreaProcessCount(null));
            foreach (Mig_OE001010_S_Result row in (System.Collections.IEnumerable)area.LookupAreaProcessFilter(0, 10, null, "AREACD"))
                Console.WriteLine("  {0} {1}", row.AREACD, row.AREANM);

            area.CurrentArea.AREACD = "A01";
            Console.WriteLine("Typed A01: {0}", area.CurrentArea.AREANM);
            area.EditCommand.Execute(null);
            area.CurrentArea.AREANM = "North Coast";
            area.SaveCommand.Execute(null);
            area.CurrentArea.AREACD = "A01";
            Console.WriteLine("Edited A01: {0}", area.CurrentArea.AREANM);

            area.CurrentArea.AREACD = "A02";
            // DeleteCommand sets State to Delete and submits at once, with no Save step, so the
            // count on the next line already reflects the delete.
            area.DeleteCommand.Execute(null);
            Console.WriteLine("Deleted A02: {0} areas left", area.LookupAreaProcessCount(null));

            area.CurrentArea.AREACD = "ZZ";
            Console.WriteLine("Typed ZZ: '{0}'", area.ValidationMessage);
            // Print checks IsPrintValid, builds the report data and hands it to ReportViewer.Show,
            // which writes the file under ReportViewer.Folder.
            area.PrintCommand.Execute(null);
            Console.WriteLine("Printed {0} to {1}", area.ReportFileName, ReportViewer.Folder);
        }
    }
}
