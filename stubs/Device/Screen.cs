// The shown page as text, and the things on it a command can name. Each visible element in order:
// label text, [button] (disabled), entry/picker/date/switch with their number, list rows with their
// index (each row's cell built from the list's template with its item), plot series with their points,
// then the open alert with its buttons. Text inside something tappable starts with "> ".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Element = Xamarin.Forms.Element;

namespace DeviceStandIn
{
    internal sealed class Screen
    {
        internal sealed class Target
        {
            public string Kind;
            public VisualElement Element;
            public List<string> Keys = new List<string>();
            public ListView List;
            public int Index;
            public Cell Cell;
        }

        public readonly List<Target> Targets = new List<Target>();
        readonly StringBuilder _text = new StringBuilder();
        readonly List<string> _captions = new List<string>();
        readonly Stack<Target> _tappables = new Stack<Target>();
        readonly Dictionary<string, int> _counts = new Dictionary<string, int>();
        readonly Dictionary<object, string> _names = new Dictionary<object, string>();
        List<string> _row;

        public Screen(Phone phone)
        {
            var pages = Phone.ShownPages();
            var page = pages.OfType<MasterDetailPage>().Where(m => m.IsPresented).Select(m => m.Master).FirstOrDefault() ?? pages.LastOrDefault();
            if (page == null)
            {
                _text.AppendLine("(no page)");
            }
            else
            {
                foreach (var field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (field.GetValue(page) is Element element) _names[element] = field.Name;
                _text.AppendLine("# " + (string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ") + "[" + page.GetType().Name + "]");
                Walk(page);
            }
            lock (phone.Alerts)
                foreach (var open in phone.Alerts)
                {
                    if (open is AlertArguments alert)
                    {
                        _text.AppendLine("-- alert: " + alert.Title + " --");
                        Line(alert.Message);
                        _text.AppendLine(string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => "(" + b + ")")));
                    }
                    else if (open is ActionSheetArguments sheet)
                    {
                        _text.AppendLine("-- action sheet: " + sheet.Title + " --");
                        _text.AppendLine(string.Join(" ", (sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Destruction, sheet.Cancel })
                            .Where(b => b != null).Select(b => "(" + b + ")")));
                    }
                }
        }

        public string Text => _text.ToString();

        /// <summary>The first target of the kinds whose name, text, placeholder, caption or number is key (exact, else ignoring case).</summary>
        public Target Find(string key, params string[] kinds)
        {
            var candidates = Targets.Where(t => kinds.Contains(t.Kind)).ToList();
            return candidates.FirstOrDefault(t => t.Keys.Contains(key))
                ?? candidates.FirstOrDefault(t => t.Keys.Any(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase)));
        }

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            var tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (tappable) _tappables.Push(Add("tap", (View)element));
            switch (element)
            {
                case Label label:
                    Line(label.Text ?? label.FormattedText?.ToString());
                    break;
                case Button button:
                    Line("[" + button.Text + "]" + (button.IsEnabled ? "" : " (disabled)"));
                    Add("button", button).Keys.Add(button.Text);
                    break;
                case Image image:
                    if (image.Source is FileImageSource file && !string.IsNullOrEmpty(file.File))
                        Line("<" + System.IO.Path.GetFileNameWithoutExtension(file.File) + ">");
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning) Line("(busy)");
                    break;
                case InputView input:
                    var value = input is Entry entry && entry.IsPassword ? new string('*', (input.Text ?? "").Length) : input.Text;
                    Input("entry", input, input.Placeholder, "\"" + value + "\"");
                    break;
                case Picker picker:
                    Input("picker", picker, picker.Title, (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "(none)")
                        + "  {" + string.Join(" | ", picker.Items) + "}");
                    break;
                case DatePicker date:
                    Input("date", date, null, date.Date.ToString("yyyy-MM-dd"));
                    break;
                case Switch toggle:
                    Input("switch", toggle, null, toggle.IsToggled ? "on" : "off");
                    break;
                case ListView list:
                    WalkList(list);
                    break;
                case OxyPlot.Xamarin.Forms.PlotView plot:
                    Plot(plot);
                    break;
                case Grid grid:
                    foreach (var child in grid.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn)) Walk(child);
                    break;
                default:
                    foreach (var child in element.LogicalChildren.ToList()) Walk(child);
                    break;
            }
            if (tappable) _tappables.Pop();
        }

        Target Add(string kind, VisualElement element)
        {
            var target = new Target { Kind = kind, Element = element };
            if (_names.TryGetValue(element, out var name)) target.Keys.Add(name);
            Targets.Add(target);
            return target;
        }

        void Input(string kind, VisualElement element, string placeholder, string value)
        {
            _counts[kind] = _counts.TryGetValue(kind, out var n) ? ++n : n = 1;
            var target = Add(kind, element);
            var name = target.Keys.FirstOrDefault();
            target.Keys.Add(n.ToString());
            if (!string.IsNullOrEmpty(placeholder)) target.Keys.Add(placeholder);
            target.Keys.AddRange(_captions);
            _captions.Clear();
            Line(kind + " " + n + (name != null ? " " + name : "") + (string.IsNullOrEmpty(placeholder) ? "" : " (" + placeholder + ")")
                + ": " + value + (element.IsEnabled ? "" : " (disabled)"));
        }

        void Line(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            text = text.Trim().Replace("\r", "").Replace("\n", " / ");
            if (!text.StartsWith("[") && !text.StartsWith("<")) _captions.Add(text);
            foreach (var tappable in _tappables) tappable.Keys.Add(text.Trim('<', '>'));
            if (_row != null) _row.Add(text);
            else _text.AppendLine((_tappables.Count > 0 ? "> " : "") + text);
        }

        void WalkList(ListView list)
        {
            Targets.Add(new Target { Kind = "list", Element = list });
            if (list.Header is View header) Walk(header);
            else Line(list.Header as string);
            var items = list.TemplatedItems;
            for (var i = 0; i < items.Count; i++)
            {
                var cell = items[i];
                var index = Targets.Count(t => t.Kind == "row");
                var row = new Target { Kind = "row", Element = list, List = list, Index = i, Cell = cell };
                row.Keys.Add(index.ToString());
                Targets.Add(row);
                _row = new List<string>();
                if (cell is ViewCell viewCell && viewCell.View != null) Walk(viewCell.View);
                else if (cell is TextCell textCell) { Line(textCell.Text); Line(textCell.Detail); }
                var actions = cell.ContextActions.Count > 0 ? "  (actions: " + string.Join(", ", cell.ContextActions.Select(m => m.Text)) + ")" : "";
                _text.AppendLine("row " + index + ": " + string.Join("  ", _row) + (cell.IsEnabled ? "" : " (disabled)") + actions);
                _row = null;
            }
            if (list.IsRefreshing) _text.AppendLine("(refreshing)");
        }

        void Plot(OxyPlot.Xamarin.Forms.PlotView view)
        {
            var model = view.Model;
            if (model == null)
            {
                Line("<plot: no model>");
                return;
            }
            // X as the app's label formatter labels it, else the number.
            var xAxis = model.Axes.FirstOrDefault(a => a.IsHorizontal());
            string X(double x)
            {
                var label = xAxis?.LabelFormatter?.Invoke(x);
                return string.IsNullOrEmpty(label) ? x.ToString("0.##") : label;
            }
            // Like the renderer, a point above or below the vertical axis's range is clipped off.
            var yAxis = model.Axes.FirstOrDefault(a => a.IsVertical());
            bool Shown(DataPoint p) => yAxis == null || !(p.Y > yAxis.Maximum || p.Y < yAxis.Minimum);
            foreach (var series in model.Series)
            {
                var points = Points(series).Where(Shown).Select(p => "(" + X(p.X) + ", " + p.Y.ToString("0.##") + ")");
                Line("plot " + series.GetType().Name + (string.IsNullOrEmpty(series.Title) ? "" : " \"" + series.Title + "\"") + ": " + string.Join(" ", points));
            }
        }

        /// <summary>The app gives its points as lists of DataPoint, in Points or as ItemsSource.</summary>
        static IEnumerable<DataPoint> Points(Series series)
        {
            if (!(series is DataPointSeries pointSeries)) return Enumerable.Empty<DataPoint>();
            // Non-empty Points win here even when ItemsSource is set, and ItemsSource items are
            // cast straight to DataPoint. OxyPlot's DataPointSeries is different: it draws from
            // ItemsSource whenever that is set.
            if (pointSeries.Points.Count > 0 || pointSeries.ItemsSource == null) return pointSeries.Points;
            return pointSeries.ItemsSource.Cast<DataPoint>();
        }
    }
}
