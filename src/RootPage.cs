/*
 * Hosts the app as a master-detail page, with the menu as the master and AddFuelRecord as the
 * first detail. Choosing an entry replaces the detail with a new navigation page of that entry's
 * type and closes the menu. Graph opens only when the saved history holds at least one record.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace FuelCalculator
{
    public class RootPage : MasterDetailPage
    {
        public RootPage()
        {
            {
                var menuPage = new MenuPage();
                menuPage.Menu.ItemSelected += (sender, e) =>
                {
                    if (e.SelectedItem != null)
                    {
                        NavigateTo(e.SelectedItem as MenuItem);
                        // Clearing the selection lets the same entry be picked again. This raises
                        // ItemSelected with null, which the check above ignores.
                        menuPage.Menu.SelectedItem = null;
                    }
                };
                Master = menuPage;
            }

            Detail = new NavigationPage(new AddFuelRecord());
        }

        private async void NavigateTo(MenuItem menu)
        {
            if (menu.TargetType == typeof(Graph))
            {
                var text = await PlatformHelpers.FileHelper.ReadTextAsync(App.historyFilename);

                // An empty file or a JSON null yields a null list, which is treated below like an
                // empty one.
                List<FuelRecord> fuelRecords = JsonConvert.DeserializeObject<List<FuelRecord>>(text);

                if ((fuelRecords != null) && (fuelRecords.Count > 0))
                {
                    Page displayPage = (Page)Activator.CreateInstance(menu.TargetType);
                    Detail = new NavigationPage(displayPage);
                    IsPresented = false;
                }

                else
                {
                    await DisplayAlert("No History", "A graph cannot be viewed as there is no history saved", "Cancel");
                }
            }

            else
            {
                Page displayPage = (Page)Activator.CreateInstance(menu.TargetType);
                Detail = new NavigationPage(displayPage);
                IsPresented = false;
            }
        }
    }
}
