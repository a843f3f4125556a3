// Stand-in for the UXDivers.Grial UI kit: a Grid that lays out one view per item of ItemsSource.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// A Grid with one cell per item of <see cref="ItemsSource"/>, built from
    /// <see cref="ItemTemplate"/> (a DataTemplateSelector picks per item), filled row by row.
    /// With <see cref="ColumnCount"/> set, it has that many columns; otherwise, with
    /// <see cref="RowCount"/> set, it has that many rows; otherwise one column. Rows are
    /// <see cref="ItemHeight"/> high when that is positive, else sized to their content.
    /// The cells are rebuilt whenever the items, the template or these numbers change, including
    /// changes inside an INotifyCollectionChanged source. <see cref="ItemHeightAuto"/> sizes rows to
    /// their content whatever ItemHeight says; a positive <see cref="ItemWidth"/> fixes the columns'
    /// width. Spacing and padding are the Grid's.
    /// </summary>
    public class GridView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridView), null,
                propertyChanged: (b, o, n) => ((GridView)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(GridView), null,
                propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(GridView), 0,
                propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty RowCountProperty =
            BindableProperty.Create(nameof(RowCount), typeof(int), typeof(GridView), 0,
                propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(GridView), -1d,
                propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(GridView), -1d,
                propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ItemHeightAutoProperty =
            BindableProperty.Create(nameof(ItemHeightAuto), typeof(bool), typeof(GridView), false,
                propertyChanged: OnLayoutPropertyChanged);

        public double ItemWidth
        {
            get => (double)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        public bool ItemHeightAuto
        {
            get => (bool)GetValue(ItemHeightAutoProperty);
            set => SetValue(ItemHeightAutoProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int ColumnCount
        {
            get => (int)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        public int RowCount
        {
            get => (int)GetValue(RowCountProperty);
            set => SetValue(RowCountProperty, value);
        }

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GridView)bindable).Rebuild();
        }

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            ItemViews.Resubscribe(oldValue, newValue, OnCollectionChanged);
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        void Rebuild()
        {
            var items = ItemViews.Snapshot(ItemsSource);

            BatchBegin();
            try
            {
                Children.Clear();
                RowDefinitions.Clear();
                ColumnDefinitions.Clear();

                if (items.Count == 0)
                    return;

                int columns;
                if (ColumnCount > 0)
                    columns = ColumnCount;
                else if (RowCount > 0)
                    columns = (items.Count + RowCount - 1) / RowCount;
                else
                    columns = 1;
                int rows = (items.Count + columns - 1) / columns;

                for (int c = 0; c < columns; c++)
                    ColumnDefinitions.Add(new ColumnDefinition { Width = ItemWidth > 0 ? new GridLength(ItemWidth) : GridLength.Star });

                var rowHeight = !ItemHeightAuto && ItemHeight > 0 ? new GridLength(ItemHeight) : GridLength.Auto;
                for (int r = 0; r < rows; r++)
                    RowDefinitions.Add(new RowDefinition { Height = rowHeight });

                var template = ItemTemplate;
                for (int i = 0; i < items.Count; i++)
                {
                    var view = ItemViews.Create(template, items[i], this);
                    if (view == null)
                        continue;
                    SetRow(view, i / columns);
                    SetColumn(view, i % columns);
                    Children.Add(view);
                }
            }
            finally
            {
                BatchCommit();
            }
        }
    }
}
