/*
 * Builds each History list row as one vertically centred label bound to the record's RecordString,
 * sized from the HistoryFontSize setting.
 */
using Xamarin.Forms;

namespace FuelCalculator
{
    public class HistoryCell : ViewCell
    {
        public HistoryCell()
        {
            double fontSize;
            StackLayout layout = new StackLayout();
            Label label = new Label();

            label.SetBinding(Label.TextProperty, "RecordString");

            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.VerticalTextAlignment = TextAlignment.Center;

            // Font size is fixed when the cell is built; any setting other than the three listed
            // names, including null, falls to Medium.
            switch (App.settings.HistoryFontSize)
            {
                case "Large": fontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)); break;
                case "Small": fontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)); break;
                case "Very Small": fontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)); break;
                default: fontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)); break;
            }

            label.FontSize = fontSize;

            layout.Children.Add(label);

            View = layout;
        }
    }
}
