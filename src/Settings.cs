using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace FuelCalculator
{
    public class Settings
    {
        private const string Filename = "Settings.fcr";

        private double _defaultFuelPrice;
        private double _odometerReading;
        private string _historyFontSize;

        /* Accessors
         * Description the accessors for the public variables
         */
        public double DefaultFuelPrice { get => _defaultFuelPrice; set => _defaultFuelPrice = value; }
        public double OdometerReading { get => _odometerReading; set => _odometerReading = value; }
        public string HistoryFontSize { get => _historyFontSize; set => _historyFontSize = value; }

        public Settings()
        {
        }

        /* Method Save
         * Description Serializes then saves the configuration settings
         */
        public void Save()
        {
            // Serialises then saves the object to the file
            PlatformHelpers.FileHelper.WriteTextAsync(Filename, JsonConvert.SerializeObject(this));
        }

        /* Method Load
         * Description Loads the configurations from the file, and if it is empty then sets the default configurations
         */
        public async System.Threading.Tasks.Task Load()
        {
            try
            {
                // Reads text from the file
                var contents = await PlatformHelpers.FileHelper.ReadTextAsync(Filename);

                // If it isn't empty then it is deserialised and the settings are loaded, otherwise default settings are loaded
                if (contents != "")
                {
                    // Converts the file text to the object settings
                    Deserialize(contents);
                }

                else
                {
                    // Default to 0
                    OdometerReading = 0;

                    // Default to 107.90
                    DefaultFuelPrice = 107.90;

                    // Defaults to Medium
                    HistoryFontSize = "Medium";
                }
            }

            catch(Exception)
            {
                Console.WriteLine("Error");
            }
        }

        /* Method Deserialize
         * Description Deserializes the settings from the file
         */
        private void Deserialize(String text)
        {
            // Converts the deserialised string to an object
            Settings obj = JsonConvert.DeserializeObject<Settings>(text);

            // Sets the variables to the found values
            DefaultFuelPrice = obj.DefaultFuelPrice;
            OdometerReading = obj.OdometerReading;
            HistoryFontSize = obj.HistoryFontSize;
        }
    }
}
