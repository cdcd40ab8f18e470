/*
 * Prints the OEED45 vehicle report in summary and detail form and checks its data, header and
 * signature formulas. The vehicle range can come from the lookup or be typed, and setting the from
 * vehicle also fills the to vehicle. The last test blanks signature columns of the stored formula
 * row before printing, to show they arrive as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DAL.DomainObject;
using NorreVex.Stubs;
using NorreVex.ViewModel;
using Xunit;

namespace NorreVex.Tests
{
    public class OEED45Tests : ReportScreenTest
    {
        readonly OEED45ViewModel screen = new OEED45ViewModel();

        public OEED45Tests()
        {
            screen.AdjustDefaultControl();
        }

        [Fact]
        public void SummaryPrintsTheDeliveriesOfTheVehicleRangePickedFromTheLookup()
        {
            Assert.Equal(3, screen.LookupVehicleProcessCount("SALESPOINTCD = 'SP1'"));
            var vehicles = (List<Mig_IN002020_S_Result>)screen.LookupVehicleProcessFilter(0, 2, "SALESPOINTCD = 'SP1'", "VEHINO");
            // Picking the from vehicle copies it into VEHICLETO, so the range is that single
            // vehicle until a to vehicle is picked.
            screen.CurrentVehicleFrom = vehicles[0];
            Assert.Equal("B1001", screen.MainObject.VEHICLETO);
            screen.CurrentVehicleTo = vehicles[1];

            screen.PrintCommand.Execute(null);

            var printed = Printed("rptOEED45Sum.rpt");
            Assert.Equal(new[] { "5001", "5002", "5003" }, Column(printed.Tables[0], "DOCNO"));
            Assert.Equal(new[] { "Truck 1", "Truck 1", "Truck 2" }, Column(printed.Tables[0], "VEHINM"));
            var formulas = Formulas(printed);
            Assert.Equal("B1001", formulas["Vehichle1"]);
            Assert.Equal("B1002", formulas["Vehichle2"]);
            Assert.Equal("VEHICLE REPORT", formulas["Header1"]);
            Assert.Equal("Made by", formulas["Mark1"]);
        }

        [Fact]
        public void DetailPrintsTheTypedVehicleOverTheDateRange()
        {
            // D selects the detail report. Typing B1002 as the from vehicle fills the to vehicle
            // as well, so only that vehicle's deliveries from the date print.
            screen.MainObject.REPORTTYPE = "D";
            screen.MainObject.DATEFROM = new DateTime(2026, 11, 1);
            screen.MainObject.VEHICLEFROM = "B1002";
            Assert.Equal("B1002", screen.MainObject.VEHICLETO);

            screen.PrintCommand.Execute(null);

            Assert.Equal(new[] { "5003", "5005" }, Column(Printed("rptOEED45Det.rpt").Tables[0], "DOCNO"));
        }

        [Fact]
        public void AnUnknownVehicleSaysNotFoundAndNoPlantPrintsNothing()
        {
            screen.MainObject.VEHICLEFROM = "ZZ9";
            Assert.Equal("Vehicle not found!", screen.ValidationMessage);

            // An empty plant stops the print.
            screen.MainObject.PLANTCD = "";
            screen.PrintCommand.Execute(null);

            Assert.False(IsPrinted("rptOEED45Sum.rpt"));
        }

        [Fact]
        public void AHeaderRowWithEmptySignatureLinesStillPrints()
        {
            // Calls the service's non-public Execute through reflection, with the SQL text and an
            // empty parameter array. This sets MARK4, PIC4 and DEST5 of the OEED45 row to null.
            typeof(NorreVexService).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Common.service,
                new object[] { "UPDATE FORMULAREPORT SET MARK4 = NULL, PIC4 = NULL, DEST5 = NULL WHERE REPORTCD = 'OEED45'", new object[0] });

            screen.PrintCommand.Execute(null);

            var formulas = Formulas(Printed("rptOEED45Sum.rpt"));
            Assert.Equal("Made by", formulas["Mark1"]);
            Assert.Equal("", formulas["Mark4"]);
            Assert.Equal("", formulas["Dest5"]);
            Assert.Equal("VEHICLE REPORT", formulas["Header1"]);
        }
    }
}
