using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using PlatformHelpers;

namespace FuelCalculator
{
    public partial class History : ContentPage
    {
        bool LabelAdded = false;

        public History()
        {
            InitializeComponent();
            LoadHistory();
        }

        /// <summary>
        /// Loads and displays the history of the user's readings from the current input unit of measurement (either UK or US gallon)
        /// </summary>
        private async void LoadHistory()
        {
            string result = await FileHelper.ReadTextAsync(App.historyFilename);

            if (result != null)
            {
                List<FuelRecord> records = JsonConvert.DeserializeObject<List<FuelRecord>>(result);

                if (records != null && records.Count > 0)
                {
                    records.Sort();

                    list.ItemsSource = records.Where(x => x != null);

                    DataTemplate template = new DataTemplate(typeof(HistoryCell));
                    list.ItemTemplate = template;
                }
                else
                {
                    AddNoHistoryLabel();
                }
            }
            else
            {
                AddNoHistoryLabel();
            }
        }

        /// <summary>
        /// Occurs when someone has clicked the delete button within the view of the user's fuel history
        /// After asking the user if they would like to clear their history, the history file is deleted
        /// and a message appears confirming to the history has been cleared
        /// </summary>
        /// <param name="sender">Payload</param>
        /// <param name="args">Arguments</param>
        private async void OnClearItemClicked(System.Object sender, System.EventArgs args)
        {
            bool delete = await DisplayAlert("Delete History", "Are you sure you want to clear your history? This action cannot be reversed.", "Yes", "No");

            if (delete)
            {
                await FileHelper.DeleteFileAsync(App.historyFilename);

                //Clear the history from the listView as well
                list.ItemsSource = new List<FuelRecord>();
                AddNoHistoryLabel();
            }
        }

        private void AddNoHistoryLabel()
        {
            //If the no record label hasn't already been added, add it
            if (!LabelAdded)
            {
                //Remove the listView from the view as we don't need it when no history is to load
                layout.Children.Remove(list); 
                layout.Children.Add(new Label() { Text = "No history found" });
            }

            LabelAdded = true;
        }

        private async void list_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null && await DisplayAlert("Delete Record", "Are you sure you want to delete this record? This action cannot be reversed.", "Yes", "No"))
            {
                await (e.SelectedItem as FuelRecord).Delete();
                LoadHistory();
            }
        }

        private async void GraphItem_Clicked(object sender, EventArgs e)
        {
            if (LabelAdded)
            {
                await DisplayAlert("No History", "A graph cannot be viewed as there is no history saved", "Cancel");
            }
            else
            {
                await Navigation.PushAsync(new Graph());
            }
        }

        private async void SettingsItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SettingsPage());
        }
    }
}
