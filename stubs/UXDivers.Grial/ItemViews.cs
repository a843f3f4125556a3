// Stand-in for the UXDivers.Grial UI kit: shared helpers of the item layouts (GridView, Repeater).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    static class ItemViews
    {
        /// <summary>
        /// Builds the view of one item: the template (or the one a DataTemplateSelector picks for
        /// the item) is instantiated and gets the item as BindingContext. A ViewCell's View is
        /// used; with no template the item's text is shown in a Label.
        /// </summary>
        internal static View Create(DataTemplate template, object item, BindableObject container)
        {
            View view;
            if (template == null)
            {
                view = new Label { Text = item?.ToString() };
            }
            else
            {
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, container);

                var content = template?.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
            }

            if (view != null)
                view.BindingContext = item;
            return view;
        }

        internal static List<object> Snapshot(IEnumerable items)
        {
            var list = new List<object>();
            if (items != null)
            {
                foreach (var item in items)
                    list.Add(item);
            }
            return list;
        }

        /// <summary>Moves the collection-changed subscription from the old items source to the new one.</summary>
        internal static void Resubscribe(object oldItems, object newItems, NotifyCollectionChangedEventHandler handler)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= handler;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += handler;
        }
    }
}
