// Stand-in for an Android phone's screen and touch input, not the real ones: the page on top is
// written as text, one numbered row per thing a user sees or touches, and a tap, typing or a choice
// does to the MAUI element what Android's handlers do when the user touches it. Every touch first goes
// through MainActivity.DispatchTouchEvent: row N lies at y = N * RowHeight on a 1080 px wide screen,
// and a focused text field is the stand-in EditText placed on its row.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using MetaKeyStates = Android.Views.MetaKeyStates;
using MotionEvent = Android.Views.MotionEvent;
using MotionEventActions = Android.Views.MotionEventActions;

namespace AndroidHost
{
    /// <summary>
    /// Turns the window's top page into numbered text rows, and turns row commands into what a
    /// touch would do. Render walks the visual tree, giving pages and text controls host handlers
    /// on first sight and recording each row's element. Row, Find, Tap, Type and Pick then act on
    /// the elements of the last render. Every touch passes through the activity's
    /// DispatchTouchEvent first, and focus is tracked here in focusedView rather than by Android's
    /// view system.
    /// </summary>
    sealed class Screen
    {
        const int RowHeight = 100;
        const int ScreenWidth = 1080;

        static readonly MethodInfo sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        readonly IMauiContext context;
        readonly Android.App.Activity activity;
        readonly Dialogs dialogs;
        readonly ConditionalWeakTable<Element, Dictionary<object, View>> itemViews = new ConditionalWeakTable<Element, Dictionary<object, View>>();
        List<Element> rows = new List<Element>();
        List<string> lines = new List<string>();
        Dictionary<Element, Action> itemTaps = new Dictionary<Element, Action>();
        StringBuilder text;
        VisualElement focusedView;

        public Screen(IMauiContext context, Android.App.Activity activity, Dialogs dialogs)
        {
            this.context = context;
            this.activity = activity;
            this.dialogs = dialogs;
            // Android runs each animation frame on the UI thread (the Choreographer): the ticker's
            // timer only posts the frame there, so a fade ends on the loop and the screen shows its end.
            var ticker = ((IAnimationManager)context.Services.GetService(typeof(IAnimationManager))).Ticker;
            var frame = ticker.Fire;
            var uiThread = SynchronizationContext.Current;
            ticker.Fire = () => uiThread.Post(_ => frame(), null);
            // Android's views answer MAUI's focus request (VisualElement.Focus): see Focus.
            ViewHandler.ViewCommandMapper.ModifyMapping(nameof(IView.Focus), (_, view, args, _) =>
                ((FocusRequest)args).TrySetResult(view.IsFocused || Focus(view)));
        }

        /// <summary>Keeps the window's Shell showing a page: Shell makes a tab's first page only for a platform that asks.</summary>
        public void Follow(Window window)
        {
            void Watch()
            {
                Attach(window.Page);
                if (window.Page is not Shell shell) return;
                shell.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentItem) || e.PropertyName == nameof(Shell.CurrentState))
                        ShowShellContent(shell);
                };
                ShowShellContent(shell);
            }
            window.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Window.Page)) Watch();
            };
            Watch();
        }

        void ShowShellContent(Shell shell)
        {
            (shell.CurrentItem?.CurrentItem?.CurrentItem as IShellContentController)?.GetOrCreateContent();
            Attach(shell.CurrentPage);
        }

        /// <summary>The page on top: the last modal page, else the window's page, down through Shell and navigation pages.</summary>
        public static Page Current(Window window)
        {
            var modal = window.Navigation.ModalStack;
            var page = modal.Count > 0 ? modal[modal.Count - 1] : window.Page;
            while (true)
            {
                var inner = page switch
                {
                    Shell s => s.CurrentPage,
                    NavigationPage n => n.CurrentPage,
                    FlyoutPage f => f.Detail,
                    TabbedPage t => t.CurrentPage,
                    _ => null,
                };
                if (inner == null) return page;
                page = inner;
            }
        }

        public Element Row(int number) => number >= 1 && number <= rows.Count ? rows[number - 1] : null;

        /// <summary>The first row from the one showing the text on that is the kind wanted (a label names the field after it).</summary>
        public Element Find(string shown, Func<Element, bool> wanted)
        {
            var first = lines.FindIndex(l => l.Contains(shown));
            return first < 0 ? null : rows.Skip(first).FirstOrDefault(wanted);
        }

        public string Render(Page page)
        {
            rows = new List<Element>();
            lines = new List<string>();
            itemTaps = new Dictionary<Element, Action>();
            text = new StringBuilder();
            if (page == null) return "== (no page) ==\n";
            Attach(page);
            var back = page.Navigation.NavigationStack.Count > 1 || page.Navigation.ModalStack.Count > 0 ? "  (back)" : "";
            text.AppendLine($"== {page.GetType().Name} \"{page.Title}\"{back} ==");
            var titleView = Shell.GetTitleView(page);
            if (titleView != null) Walk(titleView, 0, null);
            foreach (var child in ((IVisualTreeElement)page).GetVisualChildren().OfType<Element>().Where(c => c != titleView)) Walk(child, 0, null);
            foreach (var item in page.ToolbarItems) Add(item, 0, "toolbar " + Q(item.Text) + (item.IsEnabled ? "" : " (disabled)"));
            return text.ToString();
        }

        void Walk(Element e, int depth, string prefix)
        {
            // What is hidden or faded out to nothing is not seen, but has its handler as on Android.
            Attach(e);
            if (e is VisualElement v && (!v.IsVisible || v.Opacity == 0)) return;
            var line = Describe(e);
            if (prefix != null) line = line == null ? prefix : prefix + ": " + line;
            if (line != null) Add(e, depth++, line);
            if (e is ItemsView itemsView) WalkItems(itemsView, depth);
            else if (e is ListView listView) WalkCells(listView, depth);
            else foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>()) Walk(child, depth, null);
        }

        void Add(Element e, int depth, string line)
        {
            rows.Add(e);
            lines.Add(line);
            var n = rows.Count;
            if ((e as VisualElement)?.Handler?.PlatformView is Android.Views.View platformView)
                platformView.Layout(0, n * RowHeight, ScreenWidth, (n + 1) * RowHeight);
            text.AppendLine($"{n,3} {new string(' ', depth * 2)}{line}");
        }

        /// <summary>A CollectionView makes no item views without a platform: each item gets its template's content here, once.</summary>
        void WalkItems(ItemsView itemsView, int depth)
        {
            // Unlike Android's RecyclerView, which creates views only for items on screen and
            // reuses them, every item of the ItemsSource gets its own view here. That view is kept
            // across renders while the item stays in the source.
            var known = itemViews.GetValue(itemsView, _ => new Dictionary<object, View>());
            var seen = new Dictionary<object, View>();
            View ViewOf(object item, DataTemplate template)
            {
                if (!known.TryGetValue(item, out var view))
                {
                    var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : template;
                    var content = chosen?.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    itemsView.AddLogicalChild(view);
                }
                seen[item] = view;
                return view;
            }
            var selectable = itemsView as SelectableItemsView;
            var number = 0;
            foreach (var item in itemsView.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var view = ViewOf(item, itemsView.ItemTemplate);
                var selected = selectable != null && (Equals(selectable.SelectedItem, item) || selectable.SelectedItems?.Contains(item) == true);
                if (selectable != null && selectable.SelectionMode != SelectionMode.None)
                    itemTaps[view] = () => Select(selectable, item);
                Walk(view, depth, $"item {++number}" + (selected ? " (selected)" : ""));
            }
            foreach (var gone in known.Where(kv => !seen.ContainsKey(kv.Key)).ToList())
                itemsView.RemoveLogicalChild(gone.Value);
            known.Clear();
            foreach (var kv in seen) known[kv.Key] = kv.Value;
        }

        static void Select(SelectableItemsView view, object item)
        {
            if (view.SelectionMode == SelectionMode.Single)
                view.SelectedItem = item;
            else if (!view.SelectedItems.Remove(item))
                view.SelectedItems.Add(item);
        }

        /// <summary>A ListView makes its cells itself; a tap on a row is what its platform list reports.</summary>
        void WalkCells(ListView listView, int depth)
        {
            var items = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            for (var i = 0; i < items.Count; i++)
            {
                var cell = items[i];
                var index = i;
                itemTaps[cell] = () => listView.NotifyRowTapped(index, cell);
                var selected = cell.BindingContext != null && Equals(listView.SelectedItem, cell.BindingContext);
                Add(cell, depth, $"row {i + 1}" + (selected ? " (selected)" : ""));
                if (cell is ViewCell viewCell && viewCell.View != null) Walk(viewCell.View, depth + 1, null);
            }
        }

        static string Describe(Element e)
        {
            var line = e switch
            {
                Label l => string.IsNullOrEmpty(l.FormattedText?.ToString() ?? l.Text) ? null : "label " + Q(l.FormattedText?.ToString() ?? l.Text),
                Button b => "button " + Q(b.Text),
                ImageButton ib => "image button " + Source(ib.Source),
                Entry en => "entry " + Field(en.Text, en.Placeholder, en.IsPassword),
                Editor ed => "editor " + Field(ed.Text, ed.Placeholder, false),
                SearchBar sb => "search " + Field(sb.Text, sb.Placeholder, false),
                CheckBox c => "check box " + (c.IsChecked ? "[x]" : "[ ]"),
                Switch s => "switch " + (s.IsToggled ? "[on]" : "[off]"),
                RadioButton r => "radio " + (r.IsChecked ? "(o) " : "( ) ") + Q(r.Content?.ToString()),
                Picker p => "picker " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? Q(p.Items[p.SelectedIndex]) : "(none" + (p.Title != null ? ", title " + Q(p.Title) : "") + ")")
                    + " of [" + string.Join(" | ", p.Items.Select((x, i) => $"{i} {x}")) + "]",
                DatePicker d => "date " + (d.Date as IFormattable)?.ToString(d.Format, CultureInfo.CurrentCulture),
                TimePicker t => "time " + t.Time,
                Image i => "image " + Source(i.Source),
                ActivityIndicator a => a.IsRunning ? "busy..." : null,
                _ => null,
            };
            var tappable = e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (line != null) return line + (tappable ? " (tappable)" : "") + (e is VisualElement { IsEnabled: false } ? " (disabled)" : "");
            if (tappable) return "tap area (" + e.GetType().Name + ")";
            if (e is View && e.GetType().Assembly != typeof(View).Assembly && !((IVisualTreeElement)e).GetVisualChildren().Any())
                return "[" + e.GetType().Name + "]";
            return null;
        }

        static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        static string Field(string value, string placeholder, bool password) =>
            !string.IsNullOrEmpty(value) ? Q(password ? new string('•', value.Length) : value)
                : "(empty" + (string.IsNullOrEmpty(placeholder) ? "" : ", placeholder " + Q(placeholder)) + ")";

        static string Source(ImageSource source) => source switch
        {
            null => "(none)",
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            _ => "(" + source.GetType().Name + ")",
        };

        /// <summary>Pages and the controls MainApplication maps get a handler when first shown, as Android gives every shown view one.</summary>
        void Attach(Element e)
        {
            if (e == null || e.Handler != null) return;
            IElementHandler handler = e switch
            {
                Entry => new HostEntryHandler(),
                Editor => new HostEditorHandler(),
                SearchBar => new HostSearchBarHandler(),
                Picker => new HostPickerHandler(),
                DatePicker => new HostDatePickerHandler(),
                Page => new HostPageHandler(),
                _ => null,
            };
            if (handler == null) return;
            handler.SetMauiContext(context);
            e.Handler = handler;
        }

        /// <summary>A finger down on the row of <paramref name="target"/>, through MainActivity; a text field that lost focus there tells MAUI.</summary>
        void Touch(Element target)
        {
            var y = rows.IndexOf(target) + 1;
            var now = Environment.TickCount64;
            activity.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, ScreenWidth / 2f, y * RowHeight + RowHeight / 2f, MetaKeyStates.None));
            if (focusedView != null && !(focusedView.Handler?.PlatformView is EditText field && field.IsFocused))
            {
                var left = focusedView;
                focusedView = null;
                ((IView)left).IsFocused = false;
                if (left is Editor editor) ((IEditor)editor).Completed();
            }
        }

        public void Tap(Element target)
        {
            Touch(target);
            if (target is MenuItem menuItem)
            {
                if (menuItem.IsEnabled) ((IMenuItemController)menuItem).Activate();
                return;
            }
            for (var e = target; e != null && e is not Page; e = e.Parent)
            {
                if (e is VisualElement { IsEnabled: false })
                {
                    Console.WriteLine("[host] disabled: the tap does nothing");
                    return;
                }
                switch (e)
                {
                    case Button or ImageButton:
                        var button = (IButton)e;
                        button.Pressed();
                        button.Released();
                        button.Clicked();
                        return;
                    case CheckBox c:
                        c.IsChecked = !c.IsChecked;
                        return;
                    case Switch s:
                        s.IsToggled = !s.IsToggled;
                        return;
                    case RadioButton r:
                        r.IsChecked = true;
                        return;
                    case InputView field when field.Handler?.PlatformView is EditText:
                        Focus(field);
                        return;
                    case Picker:
                        Console.WriteLine("[host] the list opens: choose with 'pick N INDEX'");
                        return;
                    case DatePicker or TimePicker:
                        Console.WriteLine("[host] the dialog opens: set it with 'type N VALUE'");
                        return;
                }
                // Only single-tap recognizers fire, so a gesture that needs two or more taps never
                // fires here, unlike on Android.
                var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired == 1).ToList();
                if (taps?.Count > 0)
                {
                    foreach (var tap in taps) sendTapped.Invoke(tap, new object[] { e, null });
                    return;
                }
                if (itemTaps.TryGetValue(e, out var itemTap))
                {
                    itemTap();
                    return;
                }
            }
            Console.WriteLine("[host] nothing there takes a tap");
        }

        /// <summary>
        /// Focus as Android gives it: a text field takes the focus; a picker opens its list, printed as a
        /// dialog whose answer (the next line) sets the item.
        /// </summary>
        bool Focus(IView view)
        {
            switch (view)
            {
                case InputView field when field.Handler?.PlatformView is EditText editText:
                    if (!editText.RequestFocus()) return false;
                    if (focusedView != field)
                    {
                        focusedView = field;
                        view.IsFocused = true;
                    }
                    return true;
                case Picker picker:
                    var items = picker.Items.Append("Отмена").ToArray();
                    dialogs.Ask(Dialogs.Text("picker", picker.Title, null, items), line =>
                    {
                        var chosen = Dialogs.Choose(line, items);
                        if (chosen < 0) return false;
                        if (chosen < picker.Items.Count) picker.SelectedIndex = chosen;
                        return true;
                    });
                    return true;
            }
            return false;
        }

        /// <summary>Typing: a tap into the field, the text, then the keyboard's Done (Completed; a search bar searches).</summary>
        public void Type(Element target, string value)
        {
            if (target is VisualElement { IsEnabled: false })
            {
                Console.WriteLine("[host] disabled: it takes no typing");
                return;
            }
            switch (target)
            {
                case Entry or Editor or SearchBar:
                    Tap(target);
                    ((InputView)target).Text = value;
                    if (target is Entry entry) ((IEntry)entry).Completed();
                    if (target is SearchBar search) ((ISearchBar)search).SearchButtonPressed();
                    break;
                // A date or time is set at once, after a touch that can only move the focus away,
                // without the picker dialog Android opens on a tap.
                case DatePicker d when DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date):
                    Touch(target);
                    d.Date = date;
                    break;
                case TimePicker t when TimeSpan.TryParse(value, CultureInfo.CurrentCulture, out var time):
                    Touch(target);
                    t.Time = time;
                    break;
                case DatePicker or TimePicker:
                    Console.WriteLine("[host] not a date or time: " + value);
                    break;
                default:
                    Console.WriteLine("[host] that is not a field");
                    break;
            }
        }

        public void Pick(Element target, int index)
        {
            if (target is not Picker picker)
            {
                Console.WriteLine("[host] that is not a picker");
                return;
            }
            // The choice is set without the list dialog Android's picker opens on a tap. An index
            // of -1 clears the selection, which that dialog offers no way to do.
            Touch(target);
            if (index < -1 || index >= picker.Items.Count)
                Console.WriteLine("[host] no item " + index);
            else
                picker.SelectedIndex = index;
        }
    }
}
