// Part of the device stand-in: the current page as text, and the taps, typing and answers that a person gives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XfApplication = Xamarin.Forms.Application;

namespace ZennoVex.Device
{
    public class Screen
    {
        private readonly Dictionary<string, Element> _targets = new Dictionary<string, Element>();
        private readonly Dictionary<string, int> _repeats = new Dictionary<string, int>();
        private int _running;
        private object _prompt;
        private string _promptText;
        private string _lastPrinted;
        private Page _lastSeen;
        private DateTime _seenAt;
        private Timer _watch;
        private string _toast;
        private DateTime _toastAt;

        public Screen()
        {
            // A toast stays on the screen for a few seconds, as on a phone.
            Android.Widget.Toast.Shown += (sender, message) =>
            {
                _toast = message;
                _toastAt = DateTime.UtcNow;
            };
        }

        public static Page CurrentPage
        {
            get
            {
                var main = XfApplication.Current?.MainPage;
                if (main == null)
                {
                    // The app shows its pages in fragments: the page on top is the last one added
                    // outside the side bar menu, or the side bar menu while the drawer is open.
                    var fragments = (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as AndroidX.Fragment.App.FragmentActivity)
                        ?.SupportFragmentManager.Fragments.OfType<ZennoVex.Droid.Fragments.EmbeddedFragment>().Where(f => f.Page != null).ToList();
                    var drawerOpen = ZennoVex.Droid.Providers.Navigation.NavigationProvider.CurrentInstance.IsDrawerOpened;
                    var top = fragments?.LastOrDefault(f => drawerOpen == (f.Id == ZennoVex.Droid.Resource.Id.sideBarMenuContainer));
                    return top == null ? null : Resolve(top.Page);
                }
                var modal = main.Navigation.ModalStack;
                return Resolve(modal.Count > 0 ? modal[modal.Count - 1] : main);
            }
        }

        private static Page Resolve(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation when navigation.CurrentPage != null:
                    return Resolve(navigation.CurrentPage);
                case FlyoutPage flyout:
                    return flyout.IsPresented ? flyout.Flyout : Resolve(flyout.Detail);
                case TabbedPage tabbed when tabbed.CurrentPage != null:
                    return Resolve(tabbed.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>Prints the screen when the page has changed and stayed for a moment.</summary>
        public void WatchPageChanges()
        {
            _watch = new Timer(_ => Looper.MainLooper.Post(() =>
            {
                var page = CurrentPage;
                if (page != _lastSeen)
                {
                    _lastSeen = page;
                    _seenAt = DateTime.UtcNow;
                }
                else if (page != null && DateTime.UtcNow - _seenAt > TimeSpan.FromMilliseconds(800) && DateTime.UtcNow - _seenAt < TimeSpan.FromMilliseconds(1200))
                {
                    Print(force: false);
                }
            }), null, 300, 300);
        }

        public void WaitUntilSettled()
        {
            // Settled: the main queue has stayed empty for 700 ms (the page watcher's own short
            // checks every 300 ms don't count as the app being busy).
            var end = DateTime.UtcNow.AddSeconds(20);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end && DateTime.UtcNow - quietSince < TimeSpan.FromMilliseconds(700))
            {
                Thread.Sleep(100);
                if (Looper.MainLooper.Pending > 0)
                {
                    quietSince = DateTime.UtcNow;
                }
            }
        }

        public void Print(bool force)
        {
            var text = Render();
            if (force || text != _lastPrinted)
            {
                _lastPrinted = text;
                Console.WriteLine(text);
            }
        }

        public string Render()
        {
            _targets.Clear();
            _repeats.Clear();
            _running = 0;
            var text = new StringBuilder();
            var page = CurrentPage;
            text.AppendLine($"=== {(string.IsNullOrEmpty(page?.Title) ? page?.GetType().Name ?? "(no page)" : page.Title)} [{page?.GetType().Name}] ===");
            if (page != null)
            {
                foreach (var item in page.ToolbarItems)
                {
                    text.AppendLine($"toolbar {Name(item, item.Text, "toolbar")}: {item.Text}");
                }
                Walk(page, text, 0);
            }
            // A toast stays in the printed screen for 4 s whatever length the app asked for,
            // unlike Android, which keeps a short toast about 2 s and a long one about 3.5 s.
            if (_toast != null && DateTime.UtcNow - _toastAt < TimeSpan.FromSeconds(4))
            {
                text.AppendLine($"--- toast: {_toast}");
            }
            Hardware.Render(text);
            if (Dialogs.Open is Xamarin.Forms.Internals.AlertArguments alert)
            {
                text.AppendLine($"--- dialog: {alert.Title} | {alert.Message} | answer: {string.Join(" / ", Dialogs.Choices)}");
            }
            else if (Dialogs.Open is Xamarin.Forms.Internals.ActionSheetArguments sheet)
            {
                text.AppendLine($"--- dialog: {sheet.Title} | answer: {string.Join(" / ", Dialogs.Choices)}");
            }
            else if (Dialogs.Open is Xamarin.Forms.Internals.PromptArguments prompt)
            {
                text.AppendLine($"--- dialog: {prompt.Title} | {prompt.Message} | entry [prompt]: {PromptText(prompt) ?? prompt.InitialValue} ({prompt.Placeholder}) | answer: {string.Join(" / ", Dialogs.Choices)}");
            }
            if ((UserDialogs.Instance as UserDialogs)?.Current is UserDialog dialog)
            {
                var entry = dialog.Kind == "prompt" ? $" | entry [prompt]: {PromptText(dialog) ?? dialog.Text} ({dialog.Placeholder})" : string.Empty;
                text.AppendLine($"--- dialog ({dialog.Kind}): {dialog.Title} | {dialog.Message}{entry} | answer: {string.Join(" / ", dialog.Choices ?? new string[0])}");
            }
            return text.ToString().TrimEnd();
        }

        private void Walk(Element element, StringBuilder text, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var pad = new string(' ', depth * 2);
            switch (element)
            {
                case Label label:
                    var shown = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrWhiteSpace(shown) || label.GestureRecognizers.Count > 0)
                    {
                        text.AppendLine($"{pad}label {Name(label, shown, "label")}: {shown}");
                    }
                    return;
                case Entry entry:
                    text.AppendLine($"{pad}entry {Name(entry, entry.Placeholder, "entry")}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)} ({entry.Placeholder})");
                    return;
                case Editor editor:
                    text.AppendLine($"{pad}editor {Name(editor, editor.Placeholder, "editor")}: {editor.Text} ({editor.Placeholder})");
                    return;
                case SearchBar search:
                    text.AppendLine($"{pad}search {Name(search, search.Placeholder, "search")}: {search.Text} ({search.Placeholder})");
                    return;
                case Button button:
                    text.AppendLine($"{pad}button {Name(button, string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text, "button")}: {button.Text}{(button.IsEnabled ? string.Empty : " (disabled)")}");
                    return;
                case ImageButton imageButton:
                    text.AppendLine($"{pad}button {Name(imageButton, null, "button")}");
                    return;
                case Switch toggle:
                    text.AppendLine($"{pad}switch {Name(toggle, null, "switch")}: {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case CheckBox check:
                    text.AppendLine($"{pad}checkbox {Name(check, null, "checkbox")}: {(check.IsChecked ? "on" : "off")}");
                    return;
                case Picker picker:
                    text.AppendLine($"{pad}picker {Name(picker, picker.Title, "picker")}: {picker.SelectedItem} ({string.Join(", ", picker.Items)})");
                    return;
                case ListView list:
                    WalkItems(list, list.ItemsSource, list.ItemTemplate, text, depth);
                    return;
                case ItemsView items:
                    WalkItems(items, items.ItemsSource, items.ItemTemplate, text, depth);
                    return;
                case Syncfusion.SfPicker.XForms.SfPicker sfPicker:
                    // Its items are rows, a tap picks one: list#0, list#1... (the picked one marked).
                    var pickerName = Unique(string.IsNullOrEmpty(sfPicker.AutomationId) ? "list" : sfPicker.AutomationId);
                    var at = 0;
                    foreach (var item in sfPicker.ItemsSource ?? new object[0])
                    {
                        var id = $"{pickerName}#{at}";
                        _targets[id] = new ItemTarget(sfPicker, item, at++);
                        text.AppendLine($"{pad}item [{id}]: {item}{(item?.ToString() == sfPicker.SelectedItem?.ToString() ? " (selected)" : string.Empty)}");
                    }
                    return;
                case Syncfusion.ListView.XForms.SfListView sfList when (sfList.Content as ScrollView)?.Content is Layout<View> rows:
                    // Its rows are the views it built from the template, each tapped as a row: list#0, list#1...
                    var listName = Unique(string.IsNullOrEmpty(sfList.AutomationId) ? "list" : sfList.AutomationId);
                    var index = 0;
                    foreach (var row in rows.Children)
                    {
                        if (row.IsVisible && row.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        {
                            var id = $"{listName}#{index++}";
                            _targets[id] = row;
                            text.AppendLine($"{pad}item [{id}]:");
                            WalkChildren(row, text, depth + 1);
                        }
                        else
                        {
                            Walk(row, text, depth);
                        }
                    }
                    return;
            }
            if (element is View view && (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || Clickable(view) != null))
            {
                text.AppendLine($"{pad}tap {Name(view, null, "tap")}");
            }
            WalkChildren(element, text, depth + (element is Layout ? 0 : 1));
        }

        private void WalkChildren(Element element, StringBuilder text, int depth)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, text, depth);
            }
        }

        private void WalkItems(Element owner, IEnumerable source, DataTemplate template, StringBuilder text, int depth)
        {
            var pad = new string(' ', depth * 2);
            var index = 0;
            var listName = Unique(string.IsNullOrEmpty(owner.AutomationId) ? "list" : owner.AutomationId);
            foreach (var item in source ?? new object[0])
            {
                var id = $"{listName}#{index}";
                _targets[id] = new ItemTarget(owner, item, index);
                var itemTemplate = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template;
                var content = itemTemplate?.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                if (content is TextCell textCell)
                {
                    textCell.BindingContext = item;
                    text.AppendLine($"{pad}item [{id}]: {textCell.Text} {textCell.Detail}");
                }
                else if (view != null)
                {
                    view.BindingContext = item;
                    text.AppendLine($"{pad}item [{id}]:");
                    Walk(view, text, depth + 1);
                }
                else
                {
                    text.AppendLine($"{pad}item [{id}]: {item}");
                }
                index++;
            }
        }

        /// <summary>
        /// The name a person types to reach an element, printed in brackets: its AutomationId, else its
        /// text, else its kind and a running number (tap1, tap2...); a repeat takes a suffix (Name_2).
        /// The same screen gives the same names, as they go in the order shown.
        /// </summary>
        private string Name(Element element, string fallback, string kind)
        {
            var name = (!string.IsNullOrEmpty(element.AutomationId) ? element.AutomationId : fallback)?.Trim().Replace(' ', '_');
            name = string.IsNullOrEmpty(name) ? $"{kind}{++_running}" : Unique(name);
            _targets[name] = element;
            return $"[{name}]";
        }

        private string Unique(string name)
        {
            var count = _repeats.TryGetValue(name, out var seen) ? seen + 1 : 1;
            _repeats[name] = count;
            return count == 1 ? name : $"{name}_{count}";
        }

        public string Execute(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts[0];
            var id = parts.Length > 1 ? parts[1] : null;
            if (verb == "screen")
            {
                return null;
            }
            if (verb == "back")
            {
                // As Android hands on the back key: to the window's views first, where an open drawer
                // that isn't locked closes, else to the activity.
                var activity = Activity.Stack.LastOrDefault();
                var drawer = activity == null ? null : Find<DrawerLayout>(activity.Window.DecorView);
                if (drawer != null && drawer.IsDrawerOpen(GravityCompat.Start) && drawer.GetDrawerLockMode(GravityCompat.Start) == DrawerLayout.LockModeUnlocked)
                {
                    drawer.CloseDrawer(GravityCompat.Start);
                }
                else
                {
                    activity?.OnBackPressed();
                }
                return null;
            }
            if (verb == "background")
            {
                Activity.MoveToBackground();
                return null;
            }
            if (verb == "resume")
            {
                Activity.BringToForeground();
                return null;
            }
            if (verb == "answer")
            {
                var choice = line.Substring("answer".Length).Trim();
                if (Dialogs.Open != null)
                {
                    return Dialogs.Answer(choice, PromptText(Dialogs.Open)) ? null : $"[device] no choice '{choice}'";
                }
                if (UserDialogs.Instance is UserDialogs dialogs && dialogs.Current != null)
                {
                    return dialogs.Answer(choice, PromptText(dialogs.Current)) ? null : $"[device] no choice '{choice}'";
                }
                return "[device] no dialog is open";
            }
            if (Hardware.Handles(verb))
            {
                return Hardware.Execute(verb, line.Substring(verb.Length).Trim());
            }
            var openPrompt = Dialogs.Open as Xamarin.Forms.Internals.PromptArguments ?? (object)((UserDialogs.Instance as UserDialogs)?.Current is UserDialog { Kind: "prompt" } current ? current : null);
            if (verb == "type" && id?.Trim('[', ']') == "prompt" && openPrompt != null)
            {
                // Typed into the open prompt; its buttons take the text with them when answered.
                _prompt = openPrompt;
                _promptText = parts.Length > 2 ? parts[2] : string.Empty;
                return null;
            }
            Render();
            id = id?.Trim('[', ']');
            if (id == null || !_targets.TryGetValue(id, out var target))
            {
                return $"[device] no '{id}' on this screen";
            }
            switch (verb)
            {
                case "tap":
                    return Tap(target);
                case "type":
                    var value = parts.Length > 2 ? parts[2] : string.Empty;
                    switch (target)
                    {
                        // Typing into an Entry also raises its Completed event at once, unlike a
                        // phone, where Completed comes only when the user presses the keyboard's
                        // return or done key.
                        case Entry entry: entry.Text = value; ((IEntryController)entry).SendCompleted(); return null;
                        case Editor editor: editor.Text = value; return null;
                        case SearchBar search: search.Text = value; return null;
                        case Picker picker: picker.SelectedItem = picker.Items.FirstOrDefault(i => i == value); return null;
                        default: return $"[device] '{id}' takes no text";
                    }
                case "toggle":
                    switch (target)
                    {
                        case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return null;
                        case CheckBox check: check.IsChecked = !check.IsChecked; return null;
                        default: return $"[device] '{id}' can't be toggled";
                    }
                case "swipe":
                    // A finger moved across the view lands on the nearest view around it that takes that swipe.
                    var direction = parts.Length > 2 && parts[2] == "right" ? SwipeDirection.Right : SwipeDirection.Left;
                    for (var view = target as View ?? target.Parent as View; view != null; view = view.Parent as View)
                    {
                        var swipe = view.GestureRecognizers.OfType<SwipeGestureRecognizer>().FirstOrDefault(x => x.Direction.HasFlag(direction));
                        if (swipe != null)
                        {
                            swipe.SendSwiped(view, direction);
                            return null;
                        }
                    }
                    return "[device] nothing happens";
                default:
                    return $"[device] {Program.Help}";
            }
        }

        /// <summary>What was typed into this prompt, or null.</summary>
        private string PromptText(object prompt)
        {
            return prompt != null && prompt == _prompt ? _promptText : null;
        }

        private static T Find<T>(Android.Views.View view) where T : Android.Views.View
        {
            if (view is T found)
            {
                return found;
            }
            var group = view as Android.Views.ViewGroup;
            for (var i = 0; i < (group?.ChildCount ?? 0); i++)
            {
                if (Find<T>(group.GetChildAt(i)) is T inner)
                {
                    return inner;
                }
            }
            return null;
        }

        private static string Tap(Element target)
        {
            switch (target)
            {
                // A disabled button or image button matches none of the cases, so the tap falls to
                // the default case and goes on to its parent. On Android, a disabled clickable
                // view still consumes the touch and nothing behind it is tapped.
                case Button button when button.IsEnabled:
                    ((IButtonController)button).SendClicked();
                    return null;
                case ImageButton imageButton when imageButton.IsEnabled:
                    ((IButtonController)imageButton).SendClicked();
                    return null;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    return null;
                case ItemTarget item:
                    item.Select();
                    return null;
                case View view when Clickable(view) is Android.Views.View native:
                    // Its renderer listens for clicks on its native view (LongTapGestureRecognizerImageRenderer...).
                    native.PerformClick();
                    return null;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        tap.SendTapped(view);
                    }
                    return null;
                default:
                    // A finger on a view that takes no tap lands on the nearest view around it that does.
                    return target.Parent is View parent ? Tap(parent) : "[device] nothing happens";
            }
        }

        /// <summary>The native view of the element's renderer (it or its control) that has click listeners, or null.</summary>
        private static Android.Views.View Clickable(View view)
        {
            var native = Platform.GetRenderer(view)?.View;
            if (native?.HasOnClickListeners == true)
            {
                return native;
            }
            var group = native as Android.Views.ViewGroup;
            for (var i = 0; i < (group?.ChildCount ?? 0); i++)
            {
                var child = group.GetChildAt(i);
                if (!(child is IVisualElementRenderer) && child.HasOnClickListeners)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>A list's item: tapping selects it as a finger on the row would.</summary>
        private sealed class ItemTarget : Element
        {
            private readonly Element _owner;
            private readonly object _item;
            private readonly int _index;

            public ItemTarget(Element owner, object item, int index)
            {
                _owner = owner;
                _item = item;
                _index = index;
            }

            public void Select()
            {
                switch (_owner)
                {
                    case ListView list:
                        list.NotifyRowTapped(_index, null);
                        break;
                    case SelectableItemsView selectable:
                        selectable.SelectedItem = _item;
                        break;
                    case Syncfusion.SfPicker.XForms.SfPicker picker:
                        picker.SelectedItem = _item;
                        break;
                    default:
                        var tapped = _owner.GetType().GetMethod("RaiseItemTapped") ?? _owner.GetType().GetMethod("SelectItem");
                        tapped?.Invoke(_owner, new[] { _item });
                        break;
                }
            }
        }
    }
}
