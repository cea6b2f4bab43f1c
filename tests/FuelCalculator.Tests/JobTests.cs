/*
 * Drives the app through the text screen as a user would, and checks both what the screen prints
 * and what lands in the test's own data folder: history.fcr, Settings.fcr and Pictures. Each test
 * calls Start first, which sets the screen that Do and AddRecord then feed. Dates and numbers are
 * read and printed in AppTest's en-GB culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.RangeNavigator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace FuelCalculator.Tests
{
    public class JobTests : AppTest
    {
        [Fact]
        public void StartShowsAddFuelRecordWithTheDefaultSettings()
        {
            string shown = Start();

            // A fresh folder has no Settings.fcr, so the add page shows these starting values.
            Assert.StartsWith("== Add Fuel Record ==", shown);
            Assert.Contains("FuelPrice: 107.9", shown);
            Assert.Contains("OdometerReading: 0", shown);
        }

        [Fact]
        public void MenuOpensEachPageAndGraphNeedsHistory()
        {
            Start();
            // Rows are joined with Environment.NewLine, so carriage returns are dropped to compare
            // the same way on any platform.
            Assert.Contains("1. Add Fuel Record\n2. Journey Cost\n3. History\n4. Graph\n5. Settings", Do("menu").Replace("\r", ""));

            Assert.StartsWith("== Add Fuel Record ==", Do("select 1"));
            Assert.StartsWith("== JourneyCost ==", Do("menu", "select 2"));
            Assert.StartsWith("== History ==", Do("menu", "select 3"));
            Assert.StartsWith("== SettingsPage ==", Do("menu", "select 5"));
            Assert.Contains("! No History", Do("menu", "select 4"));
            Assert.DoesNotContain("! No History", Do("tap Cancel"));

            // An empty list in the history file counts as no history too. No menu line comes first
            // here, because the list tapped is on the page still shown after the Cancel above.
            File.WriteAllText(PathOf("history.fcr"), "[]");
            Assert.Contains("! No History", Do("select 4"));
        }

        [Fact]
        public async Task AddFuelRecordSavesRecordsAndTheOdometer()
        {
            Start();
            // Miles travelled is the new reading less the saved one, which is 0 at first.
            Assert.Contains("MilesTravelled: 1000", Do("set OdometerReading 1000"));
            // The expected 98.1 agrees with this arithmetic: £50 at 107.9p a litre buys about
            // 46.34 litres, which is 10.19 imperial gallons, and 1000 / 10.19 ≈ 98.1.
            Assert.Contains("MPG: 98.1", Do("set TotalSpend 50"));
            Do("set datePicker 2026-12-01");
            Assert.Contains("! Record Saved: Record saved successfully [OK]", Do("tap Save"));

            // Saving stored 1000 as the odometer reading, which the add page shows when it is
            // opened again.
            Assert.Contains("OdometerReading: 1000", Do("tap OK", "menu", "select 1"));
            Do("set OdometerReading 1400", "set FuelPrice 120");
            string shown = Do("set TotalSpend 40");
            // 400 is 1400 less the 1000 saved. £40 at 120p a litre buys about 7.33 gallons, and
            // 400 / 7.33 ≈ 54.55.
            Assert.Contains("MilesTravelled: 400", shown);
            Assert.Contains("MPG: 54.55", shown);
            Do("tap Save", "tap OK");

            List<FuelRecord> records = History();
            Assert.Equal(new[] { 98.1, 54.55 }, records.Select(record => record.MilesPerGallon));
            Assert.Equal(new DateTime(2026, 12, 1), records[0].Date);
            Assert.Contains("\"OdometerReading\":1400", File.ReadAllText(PathOf("Settings.fcr")));
            Assert.StartsWith("== History ==", Do("tap History"));
            Assert.StartsWith("== SettingsPage ==", Do("back", "tap Settings"));

            var loaded = new FuelRecord();
            // A new FuelRecord's Load is expected to pick up the saved odometer and the MPG of the
            // last record.
            await loaded.Load();
            Assert.Equal(1400, loaded.OdometerReading);
            Assert.Equal(54.55, loaded.MilesPerGallon);

            // The page fills in the settings on the main thread, as Android allows
            File.WriteAllText(PathOf("Settings.fcr"), "{\"DefaultFuelPrice\":120.5,\"OdometerReading\":2000.0,\"HistoryFontSize\":\"Small\"}");
            var offMainThread = new List<string>();
            Entry price = null;
            // Run returns only once the app is idle, so the settings load that the page starts has
            // finished before the asserts read the price.
            MainThread.Instance.Run(() =>
            {
                price = new AddFuelRecord().FindByName<Entry>("FuelPrice");
                price.PropertyChanged += (sender, e) => { if (MainThread.Instance.IsInvokeRequired) offMainThread.Add(e.PropertyName); };
            });

            Assert.Equal("120.5", price.Text);
            Assert.Empty(offMainThread);
        }

        [Fact]
        public void JourneyCostShowsTheCost()
        {
            Start();
            // 100 miles at 50 mpg is 2 gallons, or about 9.09 litres, which at 130p a litre costs
            // £11.82.
            Assert.Contains("TotalCost: £11.82", Do("menu", "select 2", "set MilesTravelled 100", "set MPG 50", "set FuelPrice 130"));
        }

        [Fact]
        public void HistoryListsNewestFirstAndDeletes()
        {
            Start();
            AddRecord("2026-12-01", "1000", "50");
            AddRecord("2026-12-10", "1400", "40");

            // Small has no case in the platform's GetNamedSize, so rows print at the default size
            // 14. The newest record is row 1.
            string shown = Do("menu", "select 5", "set fontSize Small", "menu", "select 3");
            Assert.Matches("1\\. +10/12/2026 +£40.00 @ 107.9p/l +49.05mpg  \\(size 14\\)", shown);
            Assert.Matches("2\\. +01/12/2026 +£50.00", shown);
            Assert.Contains("! Delete Record", Do("select 1"));
            Assert.Contains("2. ", Do("tap No"));

            // Row 2 is the older record, so only the one dated 10 December is left.
            shown = Do("select 2", "tap Yes");
            Assert.DoesNotContain("2. ", shown);
            Assert.Equal(new DateTime(2026, 12, 10), History().Single().Date);

            Assert.Contains("! Delete History", Do("tap Clear"));
            Assert.Contains("No history found", Do("tap Yes"));
            Assert.False(File.Exists(PathOf("history.fcr")));
            Assert.Contains("! No History", Do("tap Graph"));
        }

        [Fact]
        public void GraphPlotsTheHistoryAndSavesAPicture()
        {
            Start();
            AddRecord("2026-12-01", "1000", "50");
            AddRecord("2026-12-10", "1400", "40");

            string shown = Do("menu", "select 4");
            // The axis runs a day either side of the recorded dates, 1 and 10 December. Points
            // come newest first, as the history lists them.
            Assert.Contains("Chart: 30/11/2026 to 11/12/2026 (10/12/2026, 49.05) (01/12/2026, 98.1)", shown);
            Assert.Contains("Range band: 30/11/2026 to 11/12/2026, 2 points", shown);
            Assert.StartsWith("== Graph ==", Do("menu", "select 3", "tap Graph"));

            shown = Do("tap Save Picture");
            var row = Android.App.Application.Context.ContentResolver.Rows.Last();
            string name = Path.GetFileName(row.Value["_data"]);
            Assert.Contains("! Picture saved: Graph successfully saved to Pictures folder with the filename " + name, shown);
            Assert.Matches("^FuelGraph_\\d{14}\\.jpg$", name);
            Assert.Equal("/storage/emulated/0/Pictures/" + name, row.Value["_data"]);
            Assert.Equal("image/jpeg", row.Value["mime_type"]);
            Assert.Equal("content://media/external/images/media", row.Key.ToString());
            // AppTest sets XDG_DATA_HOME to this folder, and .NET on Unix places
            // LocalApplicationData there, so the chart's image lands under this test's folder.
            Assert.True(File.Exists(Path.Combine(folder, "Pictures", name)));
        }

        [Fact]
        public void GraphFollowsTheRangeBand()
        {
            Start();
            AddRecord("2026-12-01", "1000", "50");
            AddRecord("2026-12-10", "1400", "40");
            Do("menu", "select 4");

            var band = ((StackLayout)((ContentPage)screen.Page).Content).Children.OfType<SfDateTimeRangeNavigator>().Single();
            // Acts as the user dragging the band to 2–5 December; the chart axis is expected to
            // follow, with a day either side.
            band.SelectViewRange(new DateTime(2026, 12, 2), new DateTime(2026, 12, 5));

            Assert.Contains("Chart: 01/12/2026 to 06/12/2026", screen.Show());
        }

        [Fact]
        public void SettingsAreSavedOnLeavingAndLoadedAgain()
        {
            Start();
            string shown = Do("menu", "select 5");
            Assert.Contains("FuelPrice: 107.9\nOdometerReading: 0\nfontSize: Medium", shown.Replace("\r", ""));

            shown = Do("set FuelPrice 119.9", "set OdometerReading 5000", "set fontSize Small", "menu", "select 1");
            Assert.Contains("FuelPrice: 119.9", shown);
            Assert.Contains("OdometerReading: 5000", shown);
            // Leaving the page writes the settings, with the odometer written as a floating-point
            // number.
            Assert.Equal("{\"DefaultFuelPrice\":119.9,\"OdometerReading\":5000.0,\"HistoryFontSize\":\"Small\"}", File.ReadAllText(PathOf("Settings.fcr")));

            Start();
            Assert.Contains("FuelPrice: 119.9\nOdometerReading: 5000\nfontSize: Small", Do("menu", "select 5").Replace("\r", ""));
        }

        [Fact]
        public void EntryFieldsKeepSevenCharacters()
        {
            Start();
            // Eight digits are typed and only the first seven are kept, on each of the three
            // pages.
            Assert.Contains("FuelPrice: 1234567", Do("set FuelPrice 12345678"));
            Assert.Contains("MPG: 1234567", Do("menu", "select 2", "set MPG 12345678"));
            Assert.Contains("OdometerReading: 1234567", Do("menu", "select 5", "set OdometerReading 12345678"));
        }
    }
}
