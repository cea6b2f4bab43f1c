using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using Android.Content;
using PlatformHelpers;
using Syncfusion.RangeNavigator.XForms;

namespace FuelCalculator
{
    public partial class Graph : ContentPage
    {
        List<FuelRecord> records;

        public Graph()
        {
            //This is the page that the little stats chart icon runs from
            InitializeComponent();
            LoadGraph();
        }

        private async void LoadGraph()
        {
            //Start off by reading in the fuel history into a List
            string json = await FileHelper.ReadTextAsync(App.historyFilename);
            records = JsonConvert.DeserializeObject<List<FuelRecord>>(json);
            records.Sort();

            //The minimum purchase date point can be less than the minimum data point as we want some
            //empty space before the chart and after the chart from the data points that are used
            //I've found giving results a day (or 86,400,000 milliseconds) either side reflects a nice range on the chart
            dateAxis.Minimum = records.Min(x => x.Date).AddDays(-1);
            dateAxis.Maximum = records.Max(x => x.Date).AddDays(1);

            //Populate the source of the chart with all records in the fuel history list
            Chart.Series[0].ItemsSource = records;

            //This is the band just above the chart where the user can sync the week they want to view
            SfDateTimeRangeNavigator rangeNavigator = new SfDateTimeRangeNavigator();
            rangeNavigator.HorizontalOptions = LayoutOptions.FillAndExpand; //Expand horizontally
            rangeNavigator.HeightRequest = 200; //This only really applies to IOS so I can see the band
            rangeNavigator.ItemsSource = records;
            rangeNavigator.XBindingPath = "Date";
            rangeNavigator.YBindingPath = "MilesPerGallon";
            rangeNavigator.MinorScaleStyle.IsVisible = false;
            rangeNavigator.RangeChanged += rangeNavigator_RangeChanged;
            //Widen the band by a day either side
            rangeNavigator.Minimum = rangeNavigator.Minimum.AddDays(-1);
            rangeNavigator.Maximum = rangeNavigator.Maximum.AddDays(1);

            stack.Children.Add(rangeNavigator); //Finally add the range navigator to the stack layout
        }

        /// <summary>
        /// This is called when the user has made a selection on the band above the chart which allows
        /// the user to decide which week they want to view on the chart below
        /// </summary>
        /// <param name="sender">Payload</param>
        /// <param name="e">Arguments</param>
        private void rangeNavigator_RangeChanged(object sender, RangeChangedEventArgs e)
        {
            //Update the minimum/maximum start and end dates on the chart based on the user's selection
            //on the band above the chart
            //The minimum is one day less and the maximum is one day more to ensure the chart isn't too
            //close to the end of the chart window
            //This also ensures the x axis labels don't overlap each-other either
            dateAxis.Minimum = e.ViewRangeStartDate.AddDays(-1);
            dateAxis.Maximum = e.ViewRangeEndDate.AddDays(1);
        }

        /// <summary>
        /// This saves a picture of the current chart that the user is viewing on their phone
        /// </summary>
        /// <param name="sender">Payload</param>
        /// <param name="e">Arguments</param>
        private async void SavePictureItem_Clicked(object sender, EventArgs e)
        {
            string filename = "FuelGraph_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";

            Chart.SaveAsImage(filename);

            //The image path needed to be hardcoded as nothing else tried (Environment.Datadirectory and FileProvider.GetUriForFile)
            //worked at all, all the time I get an ENOENT error
            string path = "/storage/emulated/0/Pictures/" + filename;

            ContentValues content = new ContentValues();
            content.Put("_data", path);
            content.Put("mime_type", "image/jpeg");

            Android.App.Application.Context.ContentResolver.Insert(Android.Provider.MediaStore.Images.Media.ExternalContentUri, content);
            await DisplayAlert("Picture saved", "Graph successfully saved to Pictures folder with the filename " + filename, "OK");
        }
    }
}
