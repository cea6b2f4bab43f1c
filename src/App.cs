/*
 * Creates the shared Settings instance, starts loading it and shows RootPage; the lifecycle
 * overrides are empty.
 */
using Xamarin.Forms;

namespace FuelCalculator
{
    public class App : Application
    {
        public const string historyFilename = "history.fcr"; //fcr is fuel calculator record
        public static Settings settings;

        public App()
        {
            // The root page of your application
            settings = new Settings();
            // Load is not awaited here, so pages that need loaded values, such as AddFuelRecord,
            // await it again.
            settings.Load();
            MainPage = new RootPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
