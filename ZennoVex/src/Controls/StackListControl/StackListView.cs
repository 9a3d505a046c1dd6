/*
 * A StackLayout that builds one child view per item of ItemsSource from ItemTemplate, or from a
 * DataTemplateSelector for each item. Assigning ItemsSource rebuilds every child and subscribes to
 * collection change events, which later insert or remove single children in place. Every child
 * gets two tap recognizers: one runs ItemTappedCommand with the item, the other raises ItemTapped.
 * Changing ItemTappedCommand replaces the recognizers on existing children. ItemTemplate must be
 * set before items arrive, because views are created as soon as the source is assigned.
 */
using ZennoVex.Extensions;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZennoVex.Controls.StackListControl
{
    public class StackListView : StackLayout
    {
        public StackListView()
        {
            // Zero spacing places the item views directly against each other.
            Spacing = 0;
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Always rebuilds from scratch: clears the children, unsubscribes from the old collection,
        /// then adds one view per item in source order. An exception while building a view ends the
        /// loop, leaving the items after it without views.
        /// </summary>
        void ItemsSourceChanged(BindableObject bindable, IList oldValue, IList newValue)
        {
            try
            {
                Children.Clear();
                if (oldValue is INotifyCollectionChanged oldNotifyCollection)
                {
                    oldNotifyCollection.CollectionChanged -= NotifyCollection_CollectionChanged;
                }

                // When ItemsSource becomes null, the cleared, unsubscribed state is left as it is.
                if (ItemsSource == null)
                {
                    return;
                }

                if (!(bindable is StackListView))
                {
                    return;
                }

                if (newValue != null)
                {
                    if (newValue is INotifyCollectionChanged notifyCollection)
                    {
                        // Removing before adding keeps exactly one subscription to the new
                        // collection.
                        notifyCollection.CollectionChanged -= NotifyCollection_CollectionChanged;
                        notifyCollection.CollectionChanged += NotifyCollection_CollectionChanged;
                    }

                    foreach (var item in newValue)
                    {
                        View view = GetView(item);
                        Children.Add(view);
                    }
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// Handles one change at a time: removes at most one child at OldStartingIndex and inserts
        /// new items at NewStartingIndex, appending them when that index is unknown.
        /// </summary>
        void NotifyCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            try
            {
                // A Reset, such as from Clear, carries neither OldItems nor NewItems, so this
                // empty-source check is what clears the children in that case.
                if (((IEnumerable)sender).Cast<object>().ToList().Count == 0)
                {
                    Children.Clear();
                }


                if (args.OldItems != null)
                {
                    try
                    {
                        // Removes only when the index lies within Children. Errors here are
                        // written to the console, and the insert step below still runs.
                        if (Children.Count > args.OldStartingIndex)
                        {
                            Children.RemoveAt(args.OldStartingIndex);
                        }
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.Message);
                    }

                }
                if (args.NewItems != null)
                {
                    int index = args.NewStartingIndex;
                    foreach (var item in args.NewItems)
                    {
                        View view = GetView(item);
                        // With 3 children, NewStartingIndex 1 and two new items, the items go to 1
                        // and 2 and the old children shift to 3 and 4. An index of -1 or one past
                        // Count appends instead.
                        if (index >= 0 && index <= Children.Count)
                        {
                            Children.Insert(index, view);
                            index++;
                        }
                        else
                        {
                            Children.Add(view);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public ICommand ItemTappedCommand
        {
            get { return (ICommand)GetValue(ItemTappedCommandProperty); }
            set { SetValue(ItemTappedCommandProperty, value); }
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>
        /// The sender is always this control, not the tapped view.
        /// </summary>
        void OnItemTapped(ItemTappedEventArgs e)
        {
            ItemTapped?.Invoke(this, e);
        }

        /// <summary>
        /// Content may be a View or a ViewCell, and a ViewCell is unwrapped to its View. Errors
        /// from creating the template are logged and rethrown to the caller.
        /// </summary>
        private View GetView(object item)
        {
            View view = null;

            DataTemplate itemTemplate = GetTemplateFor(item);

            try
            {
                var content = itemTemplate.CreateContent();
                if (!(content is View) && !(content is ViewCell))
                {
                    return null;
                }

                view = content as View ?? ((ViewCell)content).View;
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }

            try
            {
                view.BindingContext = item;
                // The command recognizer is added only while a command is set. The
                // ItemTappedCommand property-change handler adds it later for views that already
                // exist.
                if (ItemTappedCommand != null)
                {
                    view.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = ItemTappedCommand,
                        CommandParameter = item
                    });
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }

            // This recognizer is always added. It raises ItemTapped with no group and index -1,
            // because the control does not track item positions.
            ICommand tapCommand = new Command(
                execute: () =>
                {
                    OnItemTapped(new ItemTappedEventArgs(null, item, -1));
                });
            view.GestureRecognizers.Add(new TapGestureRecognizer() { Command = tapCommand });
            return view;
        }

        /// <summary>
        /// Changes go to ItemsSourceChanged with old and new values cast to IList, so a bound
        /// source must implement IList.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
                 BindableProperty.Create(
                      nameof(ItemsSource),
                      typeof(IList),
                      typeof(StackListView),
                      defaultBindingMode: BindingMode.TwoWay,
                      propertyChanged: (bindable, oldValue, newValue) =>
                     {
                         ((StackListView)bindable).ItemsSourceChanged(bindable, (IList)oldValue, (IList)newValue);
                     });

        public static readonly BindableProperty ItemTemplateProperty =
                     BindableProperty.Create(
                          nameof(ItemTemplate),
                          typeof(DataTemplate),
                          typeof(StackListView),
                          defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ItemTappedCommandProperty =
                     BindableProperty.Create(
                          nameof(ItemTappedCommand),
                          typeof(ICommand),
                          typeof(StackListView),
                          defaultBindingMode: BindingMode.TwoWay,
                          propertyChanged: (bindable, oldValue, newValue) =>
                          {
                              // All recognizers on each child are cleared, including any the
                              // template added itself. Both tap recognizers are then added again,
                              // using the child's BindingContext as the item. When the new command
                              // is null, a recognizer with a null command is still added.
                              foreach (var item in ((StackListView)bindable).Children)
                              {
                                  item.GestureRecognizers.Clear();
                                  item.GestureRecognizers.Add(new TapGestureRecognizer()
                                  {
                                      Command = (ICommand)newValue,
                                      CommandParameter = item.BindingContext
                                  });

                                  ICommand tapCommand = new Command(
                                      execute: () =>
                                      {
                                          ((StackListView)bindable).OnItemTapped(new ItemTappedEventArgs(null, item.BindingContext, -1));
                                      });
                                  item.GestureRecognizers.Add(new TapGestureRecognizer() { Command = tapCommand });
                              }
                          });

        /// <summary>
        /// A selector picks a template per item; otherwise every item shares ItemTemplate.
        /// </summary>
        private DataTemplate GetTemplateFor(object item)
        {
            if (ItemTemplate is DataTemplateSelector templateSelector)
            {
                return templateSelector.SelectTemplate(item, this);
            }

            return ItemTemplate;
        }
    }
}
