using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FuelCalculator.Droid;
using Newtonsoft.Json;
using Xamarin.Forms.Platform.Android;
using Xunit;

// The app keeps its settings in a static field and its files in one folder, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FuelCalculator.Tests
{
    /// <summary>
    /// Each test has its own empty data folder and starts the app as the launcher does
    /// </summary>
    public abstract class AppTest
    {
        protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
        protected TextScreen screen;

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        }

        protected string Start()
        {
            var activity = new MainActivity();
            activity.PerformCreate(null);
            screen = activity.Screen;
            return screen.Show();
        }

        /// <summary>
        /// Gives each line to the screen and returns what it shows after the last
        /// </summary>
        protected string Do(params string[] lines)
        {
            return lines.Select(screen.Input).ToList().Last();
        }

        protected void AddRecord(string date, string odometer, string spend)
        {
            Do("menu", "select 1", "set OdometerReading " + odometer, "set TotalSpend " + spend, "set datePicker " + date, "tap Save", "tap OK");
        }

        protected string PathOf(string filename)
        {
            return Path.Combine(folder, filename);
        }

        /// <summary>
        /// The records in the history file
        /// </summary>
        protected List<FuelRecord> History()
        {
            return JsonConvert.DeserializeObject<List<FuelRecord>>(File.ReadAllText(PathOf("history.fcr")));
        }
    }
}
