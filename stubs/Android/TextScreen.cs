// Stand-in for the phone's display and touch: prints the page that the phone would show and takes
// the user's touches as lines of text (menu, set NAME VALUE, tap TEXT, select N, back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class TextScreen
    {
        readonly Application app;
        readonly List<AlertArguments> alerts = new List<AlertArguments>();

        /// <summary>
        /// The page on the display: the side menu when that is open
        /// </summary>
        public Page Page { get; private set; }

        public TextScreen(Application application)
        {
            app = application;
            // Xamarin.Forms' Android platform also listens for this signal but opens a dialog for
            // each alert; here alerts only queue, Render prints the first and Tap answers it.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => alerts.Add(alert));
        }

        FlyoutPage Root => app.MainPage as FlyoutPage;

        /// <summary>
        /// Shows the app, then takes each input line until the input ends
        /// </summary>
        public void Run(TextReader input, TextWriter output)
        {
            output.Write(Show());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                output.Write(Input(line));
            }
        }

        /// <summary>
        /// One touch of the user's: returns what the screen shows once the app is idle again
        /// </summary>
        public string Input(string line)
        {
            string failure = null;
            MainThread.Instance.Run(() => failure = Handle(line.Trim().Split(new[] { ' ' }, 3)));
            return failure != null ? failure + Environment.NewLine : Show();
        }

        public string Show()
        {
            MainThread.Instance.Run(Update);
            string text = null;
            MainThread.Instance.Run(() => text = Render());
            return text;
        }

        // Like a renderer: the pages that the app holds are on the platform, and the page shown gets Appearing
        void Update()
        {
            Page page = app.MainPage;
            foreach (Page each in Pages(page))
            {
                each.IsPlatformEnabled = true;
            }
            while (page is FlyoutPage || page is NavigationPage)
            {
                page = page is FlyoutPage root ? (root.IsPresented ? root.Flyout : root.Detail) : ((NavigationPage)page).CurrentPage;
            }
            if (page != Page)
            {
                Page?.SendDisappearing();
                Page = page;
                page.SendAppearing();
            }
        }

        static IEnumerable<Page> Pages(Page page)
        {
            IEnumerable<Page> children = page is FlyoutPage root ? new[] { root.Flyout, root.Detail } : page is NavigationPage ? page.Navigation.NavigationStack : new Page[0];
            return new[] { page }.Concat(children.SelectMany(Pages));
        }

        string Handle(string[] words)
        {
            switch (words[0])
            {
                case "menu" when Root != null:
                    Root.IsPresented = true;
                    return null;
                case "back":
                    if (Root != null && Root.IsPresented)
                    {
                        Root.IsPresented = false;
                    }
                    else if (!app.MainPage.SendBackButtonPressed())
                    {
                        // On Android, Xamarin.Forms' activity passes an unhandled back press on to
                        // the activity, which then closes; here the app stays open and this line
                        // is shown instead.
                        return "nothing to go back to";
                    }
                    return null;
                case "set" when words.Length == 3:
                    return Set(Views(Page).FirstOrDefault(view => view.StyleId == words[1]), words[2]);
                case "tap" when words.Length > 1:
                    return Tap(string.Join(" ", words.Skip(1)));
                case "select" when words.Length == 2 && int.TryParse(words[1], out int row):
                    ListView list = Views(Page).OfType<ListView>().FirstOrDefault();
                    var cells = (list as ITemplatedItemsView<Cell>)?.TemplatedItems;
                    if (cells == null || row < 1 || row > cells.Count)
                    {
                        return "no row " + row + " here";
                    }
                    list.NotifyRowTapped(row - 1, cells[row - 1]);
                    return null;
                default:
                    return "cannot do: " + string.Join(" ", words);
            }
        }

        static string Set(View view, string value)
        {
            switch (view)
            {
                case Entry entry:
                    entry.Text = value;
                    return null;
                case DatePicker picker when DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date):
                    picker.Date = date;
                    return null;
                case Picker picker when picker.Items.Contains(value):
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                    return null;
                default:
                    return "cannot set " + (view?.StyleId ?? "that") + " to " + value;
            }
        }

        string Tap(string text)
        {
            if (alerts.Count > 0)
            {
                AlertArguments alert = alerts[0];
                if (text != alert.Accept && text != alert.Cancel)
                {
                    return "the alert has no " + text;
                }
                alerts.RemoveAt(0);
                alert.SetResult(text == alert.Accept);
                return null;
            }
            ToolbarItem item = Page.ToolbarItems.FirstOrDefault(each => each.Text == text);
            Button button = Views(Page).OfType<Button>().FirstOrDefault(each => each.Text == text || each.StyleId == text);
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
            }
            else if (button != null)
            {
                ((IButtonController)button).SendClicked();
            }
            else
            {
                return "nothing to tap called " + text;
            }
            return null;
        }

        static IEnumerable<View> Views(Page page)
        {
            return page is ContentPage content && content.Content != null ? Views(content.Content) : new View[0];
        }

        static IEnumerable<View> Views(View view)
        {
            IEnumerable<View> children = view is Layout<View> layout ? layout.Children.SelectMany(Views) : new View[0];
            return new[] { view }.Concat(children);
        }

        string Render()
        {
            var text = new StringBuilder();
            text.AppendLine("== " + (string.IsNullOrEmpty(Page.Title) ? Page.GetType().Name : Page.Title) + " ==");
            if (Page.ToolbarItems.Count > 0)
            {
                text.AppendLine(string.Join(" ", Page.ToolbarItems.Select(item => "[" + item.Text + "]")));
            }
            foreach (View view in Views(Page).Where(view => !(view is Layout<View>)))
            {
                text.AppendLine(Describe(view));
            }
            if (alerts.Count > 0)
            {
                AlertArguments alert = alerts[0];
                text.AppendLine("! " + alert.Title + ": " + alert.Message + (alert.Accept != null ? " [" + alert.Accept + "]" : "") + " [" + alert.Cancel + "]");
            }
            return text.ToString();
        }

        static string Describe(View view)
        {
            string name = view.StyleId != null ? view.StyleId + ": " : "";
            switch (view)
            {
                case Entry entry: return name + entry.Text;
                case DatePicker picker: return name + picker.Date.ToShortDateString();
                case Picker picker: return name + picker.SelectedItem;
                case Label label: return name + label.Text;
                case Button button: return "(" + button.Text + ")";
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    return string.Join(Environment.NewLine, Enumerable.Range(0, cells.Count).Select(i => (i + 1) + ". " + Describe(cells[i])));
                default: return view.ToString();
            }
        }

        static string Describe(Cell cell)
        {
            if (cell is TextCell textCell)
            {
                return textCell.Text;
            }
            // A row's own view: its labels, each in its font size
            return string.Join(" ", Views(((ViewCell)cell).View).OfType<Label>().Select(label => label.Text + "  (size " + label.FontSize + ")"));
        }
    }
}
