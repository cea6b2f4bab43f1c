/*
 * Exercises the fuel-record, journey and settings rules with xUnit. Each test builds records
 * through the Record helper, runs loads, saves and deletes on MainThread.Instance, and reads the
 * stored history back through History() to check what was written. xUnit creates a new instance
 * for each test, so every test starts from a fresh Settings object loaded the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace FuelCalculator.Tests
{
    public class RuleTests : AppTest
    {
        public RuleTests()
        {
            App.settings = new Settings();
            MainThread.Instance.Run(() => App.settings.Load());
        }

        /// <summary>
        /// Only the day varies and the month and year stay fixed, so tests such as
        /// RecordsSortNewestFirst can compare records by day alone.
        /// </summary>
        static FuelRecord Record(int day, double price, double spend, double miles)
        {
            return new FuelRecord { Date = new DateTime(2026, 12, day), FuelPrice = price, TotalSpend = spend, MilesTravelled = miles };
        }

        [Fact]
        public void SettingsDefaultWhenThereIsNoFile()
        {
            Assert.Equal(107.90, App.settings.DefaultFuelPrice);
            Assert.Equal(0, App.settings.OdometerReading);
            Assert.Equal("Medium", App.settings.HistoryFontSize);
        }

        [Fact]
        public void FuelFiguresFollowPriceSpendAndDistance()
        {
            FuelRecord record = Record(1, 125, 50, 400);
            // A spend of 50 at a price of 125 yields 40 litres, which matches spend times 100
            // divided by price.
            Assert.Equal(40, record.LitresUsed);
            Assert.Equal(40 * Constants.LitresToImperialGallons, record.GallonsUsed);
            Assert.Equal(Math.Round(400 / (40 * Constants.LitresToImperialGallons), 2), record.MilesPerGallon);

            // The setter does not store an out-of-range price and leaves the earlier 125 in place.
            record.FuelPrice = 20_000_000;
            Assert.Equal(125, record.FuelPrice);

            // A zero price, spend or distance each gives zero, not an error or infinity.
            Assert.Equal(0, Record(1, 0, 50, 400).LitresUsed);
            Assert.Equal(0, Record(1, 125, 0, 400).GallonsUsed);
            Assert.Equal(0, Record(1, 125, 50, 0).MilesPerGallon);
        }

        [Fact]
        public void JourneyCostIsZeroUntilEveryInputIsGiven()
        {
            var journey = new Journey { MilesTravelled = 100, MPG = 50, FuelPrice = 130 };
            // At 50 MPG, 100 miles needs 2 gallons, and the test expects that fuel at a price of
            // 130 to cost 11.82, shown with a pound sign and two decimals.
            Assert.Equal(11.82, journey.TotalCost);
            Assert.Equal("£11.82", journey.TotalCostString);

            // Setting any input to zero afterwards drops the cost back to zero, so the cost
            // follows later changes.
            journey.MPG = 0;
            Assert.Equal(0, journey.TotalCost);
        }

        [Fact]
        public void SaveStartsAnEmptyHistoryAndAppendsToOne()
        {
            // The history file is reset to an empty array, so the first save starts from no
            // records.
            File.WriteAllText(PathOf("history.fcr"), "[]");
            MainThread.Instance.Run(() => Record(1, 120, 50, 400).Save());
            Assert.Single(History());

            MainThread.Instance.Run(() => Record(2, 130, 40, 300).Save());
            Assert.Equal(new[] { 120.0, 130.0 }, History().Select(record => record.FuelPrice));
        }

        [Fact]
        public void DeleteRemovesOnlyTheEqualRecord()
        {
            MainThread.Instance.Run(() => Record(1, 120, 50, 400).Save());
            MainThread.Instance.Run(() => Record(1, 130, 50, 400).Save());

            // Delete is given a new instance, so records are matched by value, and the record that
            // differs only in price survives.
            MainThread.Instance.Run(() => Record(1, 130, 50, 400).Delete());

            Assert.Equal(120, History().Single().FuelPrice);
        }

        [Fact]
        public void RecordsSortNewestFirst()
        {
            var records = new List<FuelRecord> { Record(1, 120, 50, 400), Record(10, 120, 50, 400), Record(5, 120, 50, 400) };
            // The ordering that FuelRecord defines puts later dates first.
            records.Sort();
            Assert.Equal(new[] { 10, 5, 1 }, records.Select(record => record.Date.Day));
        }
    }
}
