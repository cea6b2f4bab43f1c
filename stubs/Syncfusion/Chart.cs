// Stand-in for the Syncfusion chart and range navigator controls: no renderer, only the members
// that Graph and Graph.xaml use. ToString describes what the chart would draw, for the text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        // A blank 1x1 JPEG: the placeholder for the picture that the renderer would draw
        const string BlankJpeg = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/wAALCAABAAEBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAB//EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AQH//2Q==";

        public List<LineSeries> Series { get; } = new List<LineSeries>();
        public DateTimeAxis PrimaryAxis { get; set; }
        public NumericalAxis SecondaryAxis { get; set; }

        public void SaveAsImage(string filename)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pictures");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, filename), Convert.FromBase64String(BlankJpeg));
        }

        public override string ToString()
        {
            string points = string.Join(" ", Series.SelectMany(s => BindingPaths.Points(s.ItemsSource, s.XBindingPath, s.YBindingPath)).Select(p => "(" + p.Key.ToShortDateString() + ", " + p.Value + ")"));
            return "Chart: " + PrimaryAxis?.Minimum?.ToShortDateString() + " to " + PrimaryAxis?.Maximum?.ToShortDateString() + " " + points;
        }
    }

    public class LineSeries
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
    }

    public class DateTimeAxis
    {
        public DateTime? Minimum { get; set; }
        public DateTime? Maximum { get; set; }
    }

    public class NumericalAxis
    {
    }

    static class BindingPaths
    {
        // Reads the (x, y) pair of each item through the binding paths
        internal static IEnumerable<KeyValuePair<DateTime, object>> Points(IEnumerable items, string xPath, string yPath)
        {
            foreach (object item in items ?? new object[0])
            {
                var x = (DateTime)item.GetType().GetProperty(xPath).GetValue(item);
                yield return new KeyValuePair<DateTime, object>(x, item.GetType().GetProperty(yPath).GetValue(item));
            }
        }
    }
}

namespace Syncfusion.RangeNavigator.XForms
{
    public class SfDateTimeRangeNavigator : View
    {
        DateTime? minimum, maximum;

        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public ScaleStyle MinorScaleStyle { get; } = new ScaleStyle();
        public event EventHandler<RangeChangedEventArgs> RangeChanged;

        // Until set, the band spans the earliest to the latest date in the items
        public DateTime Minimum
        {
            get { return minimum ?? SfChart.XForms.BindingPaths.Points(ItemsSource, XBindingPath, YBindingPath).Min(p => p.Key); }
            set { minimum = value; }
        }

        public DateTime Maximum
        {
            get { return maximum ?? SfChart.XForms.BindingPaths.Points(ItemsSource, XBindingPath, YBindingPath).Max(p => p.Key); }
            set { maximum = value; }
        }

        /// <summary>
        /// The user drags the selected view range of the band
        /// </summary>
        public void SelectViewRange(DateTime start, DateTime end)
        {
            RangeChanged?.Invoke(this, new RangeChangedEventArgs { ViewRangeStartDate = start, ViewRangeEndDate = end });
        }

        public override string ToString()
        {
            return "Range band: " + Minimum.ToShortDateString() + " to " + Maximum.ToShortDateString() + ", " + SfChart.XForms.BindingPaths.Points(ItemsSource, XBindingPath, YBindingPath).Count() + " points";
        }
    }

    public class ScaleStyle
    {
        public bool IsVisible { get; set; } = true;
    }

    public class RangeChangedEventArgs : EventArgs
    {
        public DateTime ViewRangeStartDate { get; set; }
        public DateTime ViewRangeEndDate { get; set; }
    }
}
