using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FuelCalculator
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            BindingContext = App.settings;

            // Sets the fuel price binding
            FuelPrice.SetBinding(Entry.TextProperty, "DefaultFuelPrice", BindingMode.TwoWay);

            // Sets the Odometer Reading Binding
            OdometerReading.SetBinding(Entry.TextProperty, "OdometerReading", BindingMode.TwoWay);

            // Adds the restricting text length event handler
            FuelPrice.TextChanged += OnTextChanged;
            OdometerReading.TextChanged += OnTextChanged;

            switch (App.settings.HistoryFontSize)
            {
                case "Large":
                    {
                        fontSize.SelectedIndex = 0;
                        break;
                    }

                case "Medium":
                    {
                        fontSize.SelectedIndex = 1;
                        break;
                    }

                case "Small":
                    {
                        fontSize.SelectedIndex = 2;
                        break;
                    }

                case "Very Small":
                    {
                        fontSize.SelectedIndex = 3;
                        break;
                    }

                default:
                    {
                        fontSize.SelectedIndex = 1;
                        break;
                    }
            }
        }


        /* Method OnTextChanged
         * Description This method ensures only a certain number of characters is entered
         */
        private void OnTextChanged(Object sender, EventArgs e)
        {
            // The max number of characters to be entered
            const int len = 7;

            // Casts the sender to an entry
            Entry entry = sender as Entry;

            // Gets the text from the entry
            string valueText = entry.Text;

            // If the length is longer than the specified length
            if (valueText.Length > len)
            {
                // Removes the last character
                valueText = valueText.Remove(valueText.Length - 1);
                entry.Text = valueText;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            switch (fontSize.SelectedIndex)
            {
                case 0:
                    {
                        App.settings.HistoryFontSize = "Large";
                        break;
                    }

                case 1:
                default:
                    {
                        App.settings.HistoryFontSize = "Medium";
                        break;
                    }

                case 2:
                    {
                        App.settings.HistoryFontSize = "Small";
                        break;
                    }

                case 3:
                    {
                        App.settings.HistoryFontSize = "Very Small";
                        break;
                    }
            }

            App.settings.Save();
        }
    }
}
