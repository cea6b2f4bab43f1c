using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FuelCalculator
{
    public partial class JourneyCost : ContentPage
    {
        Journey journey;

        public JourneyCost()
        {
            InitializeComponent();
            FuelPrice.TextChanged += RestrictLength;
            MilesTravelled.TextChanged += RestrictLength;
            MPG.TextChanged += RestrictLength;

            journey = new Journey();
            BindingContext = journey;

            FuelPrice.SetBinding(Entry.TextProperty, "FuelPrice", BindingMode.TwoWay);     
            MilesTravelled.SetBinding(Entry.TextProperty, "MilesTravelled", BindingMode.TwoWay);
            MPG.SetBinding(Entry.TextProperty, "MPG", BindingMode.TwoWay);
            TotalCost.SetBinding(Label.TextProperty, "TotalCostString");
        }


        /* Method RestrictLength
         * Description This method is run every time the user enters a character when text on the entry field is changed.
         */
        private void RestrictLength(object sender, EventArgs e)
        {
            // The max length for the Fuel Price
            const int length = 7;

            // Sender cast to Enrty
            Entry entry = sender as Entry;

            // Current text held in entry cased as string
            string valueText = entry.Text;

            // If the typed text in the Entry is less than or equal to the length, then the text will be changed to the valueText. 
            // If the typed text is greater than "length" then the symbols are removed.
            if (valueText.Length > length)
            {
                valueText = valueText.Remove(valueText.Length - 1);
                entry.Text = valueText;
            }
        }
    }
}
