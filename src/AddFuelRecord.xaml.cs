using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FuelCalculator
{
    public partial class AddFuelRecord : ContentPage
    {
        private FuelRecord fuelRecord;

        public AddFuelRecord()
        {
            InitializeComponent();
            LoadSettings().ContinueWith((Task result) =>
            {
                FuelPrice.Text = App.settings.DefaultFuelPrice.ToString();
                OdometerReading.Text = App.settings.OdometerReading.ToString();
            }, TaskScheduler.FromCurrentSynchronizationContext());

            fuelRecord = new FuelRecord();
            BindingContext = fuelRecord;
            FuelPrice.SetBinding(Entry.TextProperty, "FuelPrice", BindingMode.TwoWay);
            MilesTravelled.SetBinding(Entry.TextProperty, "MilesTravelled", BindingMode.TwoWay);
            TotalSpend.SetBinding(Entry.TextProperty, "TotalSpend", BindingMode.TwoWay);
            OdometerReading.SetBinding(Entry.TextProperty, "OdometerReading", BindingMode.TwoWay);

            MPG.SetBinding(Label.TextProperty, "MilesPerGallon");
            datePicker.SetBinding(DatePicker.DateProperty, "Date");
            FuelPrice.TextChanged += RestrictLength;
            MilesTravelled.TextChanged += RestrictLength;
            TotalSpend.TextChanged += RestrictLength;
            OdometerReading.TextChanged += UpdateMilesTravelled;

            Save.Clicked += OnSaveClicked;
        }

        private void UpdateMilesTravelled(object sender, TextChangedEventArgs e)
        {
            RestrictLength(sender, e); //Restrict the length a numbers can be - in this case to 10 million

            //Automatically populate the miles travelled field in the UI based on the odo reading and the current setting for the odometer reading
            MilesTravelled.Text = Math.Max(0d, fuelRecord.OdometerReading - App.settings.OdometerReading).ToString();
        }

        /// <summary>
        /// To ensure fuel values are stored using the current fuel indication values selected in the settings screen, this
        /// method must be called before the user is able to save a record. This will ensure negative MPG values aren't saved
        /// </summary>
        private async static Task LoadSettings()
        {
            //Ensure settings are loaded from disk before loading user control values
            //Without this they return 0 and it'll default to UK gallons being selected
            await App.settings.Load();
        }

        /// <summary>
        /// Triggered when the text of an entry field changes. Restricts the values of numbers entered into text fields given they
        /// couldn't realistically be this much anyway.
        /// e.g. miles travelled can only be 10 million, anything over 10million is restricted to 10million
        /// </summary>
        /// <param name="sender">Payload</param>
        /// <param name="e">Arguments</param>
        void RestrictLength(System.Object sender, System.EventArgs e)
        {
            //Get a reference to the entry field that has triggered this method
            Entry txt = sender as Entry;
            const int MAXDIGITS = 7;
            
            //Get the text value from it
            string text = txt.Text;

            //If it's longer than MAXDIGITS digits, restrict it
            if (text.Length > MAXDIGITS)
            {
                text = text.Remove(text.Length - 1); // Remove last character

                //Set the text value back
                txt.Text = text;
            }
        }

        /// <summary>
        /// Carries out the processing when the Save button is clicked
        /// </summary>
        /// <param name="sender">Payload</param>
        /// <param name="e">Arguments</param>
        private void OnSaveClicked(System.Object sender, System.EventArgs e)
        {
            //Save the fuel record to the file
            fuelRecord.Save();

            //If the odometer reading isn't 0, update it in the app settings to make the starting value of it equal
            //whatever the user has entered in the current fuel record
            if (fuelRecord.OdometerReading > 0) 
            {
                App.settings.OdometerReading = fuelRecord.OdometerReading;
                App.settings.Save();
            }

            //Alert the user the record has been saved
            DisplayAlert("Record Saved", "Record saved successfully", "OK");
		}

        /// <summary>
        /// Carries out the method invoked when the load button is clicked from the menu.
        /// It will push the View Fuel History page onto the stack to view it.
        /// </summary>
        private async void OnLoadClicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new History());
        }

        private async void SettingsItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SettingsPage());
        }
    }
}
