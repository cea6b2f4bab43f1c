/*
 * Builds the navigation menu as a list that fills its page. Each entry pairs a title and an icon
 * file with the page type to open, and each is shown as an image cell. The page exposes the list
 * through Menu so that its selection can be handled elsewhere.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FuelCalculator
{
    public class MenuItem
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
    }

    public class MenuListData : List<MenuItem>
    {
        public MenuListData()
        {
            // Entries appear in this order. Each TargetType must be a Page with a parameterless
            // constructor, because RootPage creates it through Activator.CreateInstance.
            Add(new MenuItem { Title = "Add Fuel Record", IconSource = "ic_local_gas_station_white_36dp.png", TargetType = typeof(AddFuelRecord) });
            Add(new MenuItem { Title = "Journey Cost", IconSource = "ic_shopping_cart_white_36dp.png", TargetType = typeof(JourneyCost) });
            Add(new MenuItem { Title = "History", IconSource = "ic_event_white_36dp.png", TargetType = typeof(History) });
            Add(new MenuItem { Title = "Graph", IconSource = "ic_timeline_white_36dp.png", TargetType = typeof(Graph) });
            Add(new MenuItem { Title = "Settings", IconSource = "ic_settings_white_36dp.png", TargetType = typeof(SettingsPage) });
        }
    }

    public class MenuListView : ListView
    {
        public MenuListView()
        {
            List<MenuItem> data = new MenuListData();

            ItemsSource = data;
            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.Transparent;

            var cell = new DataTemplate(typeof(ImageCell));
            // TextCell.TextProperty works here because ImageCell derives from TextCell. Both
            // bindings resolve against each MenuItem.
            cell.SetBinding(TextCell.TextProperty, "Title");
            cell.SetBinding(ImageCell.ImageSourceProperty, "IconSource");

            ItemTemplate = cell;
        }
    }

    public class MenuPage : ContentPage
    {
        public ListView Menu { get; set; }

        public MenuPage()
        {
            Icon = "ic_menu_white_36dp.png";
            Title = "menu";
            Menu = new MenuListView();

            var layout = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand };
            layout.Children.Add(Menu);

            Content = layout;
        }
    }
}
