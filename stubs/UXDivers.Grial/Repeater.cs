// Stand-in for the UXDivers.Grial UI kit: a horizontally scrolling row of one view per item of ItemsSource.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// A horizontal, scrollable row with one view per item of <see cref="ItemsSource"/>, built
    /// from <see cref="ItemTemplate"/> (a DataTemplateSelector picks per item), each
    /// <see cref="ItemSize"/> wide when that is positive and <see cref="Spacing"/> apart. The row
    /// is rebuilt whenever the items or the template change, including changes inside an
    /// INotifyCollectionChanged source. <see cref="ScrollPosition"/> is the horizontal offset:
    /// setting it scrolls there, and user scrolling updates it.
    /// </summary>
    public class Repeater : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Repeater), null,
                propertyChanged: (b, o, n) => ((Repeater)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Repeater), null,
                propertyChanged: (b, o, n) => ((Repeater)b).Rebuild());

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(Repeater), -1d,
                propertyChanged: (b, o, n) => ((Repeater)b).ApplyItemSize());

        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(Repeater), 6d,
                propertyChanged: (b, o, n) => ((Repeater)b)._items.Spacing = (double)n);

        public static readonly BindableProperty ScrollPaddingProperty =
            BindableProperty.Create(nameof(ScrollPadding), typeof(Thickness), typeof(Repeater), default(Thickness),
                propertyChanged: (b, o, n) => ((Repeater)b)._scroller.Padding = (Thickness)n);

        public static readonly BindableProperty ScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(ScrollBarVisibility), typeof(ScrollBarVisibility), typeof(Repeater), ScrollBarVisibility.Default,
                propertyChanged: (b, o, n) => ((Repeater)b)._scroller.HorizontalScrollBarVisibility = (ScrollBarVisibility)n);

        public static readonly BindableProperty ScrollPositionProperty =
            BindableProperty.Create(nameof(ScrollPosition), typeof(double), typeof(Repeater), 0d, BindingMode.TwoWay,
                coerceValue: (b, v) => Math.Max(0d, (double)v),
                propertyChanged: (b, o, n) => ((Repeater)b).OnScrollPositionChanged((double)n));

        readonly ScrollView _scroller;
        readonly StackLayout _items;
        bool _positionFromScroll;

        public Repeater()
        {
            _items = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = Spacing };
            _scroller = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalScrollBarVisibility = ScrollBarVisibility,
                Padding = ScrollPadding,
                Content = _items,
            };
            _scroller.Scrolled += OnScrolled;
            Content = _scroller;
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

        /// <summary>Width of each item; not positive means each item sizes itself.</summary>
        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        /// <summary>Padding inside the scrolling area, around the items.</summary>
        public Thickness ScrollPadding
        {
            get => (Thickness)GetValue(ScrollPaddingProperty);
            set => SetValue(ScrollPaddingProperty, value);
        }

        public ScrollBarVisibility ScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty);
            set => SetValue(ScrollBarVisibilityProperty, value);
        }

        /// <summary>Horizontal scroll offset; never negative.</summary>
        public double ScrollPosition
        {
            get => (double)GetValue(ScrollPositionProperty);
            set => SetValue(ScrollPositionProperty, value);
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
            var template = ItemTemplate;

            _items.BatchBegin();
            try
            {
                _items.Children.Clear();
                foreach (var item in items)
                {
                    var view = ItemViews.Create(template, item, this);
                    if (view == null)
                        continue;
                    if (ItemSize > 0)
                        view.WidthRequest = ItemSize;
                    _items.Children.Add(view);
                }
            }
            finally
            {
                _items.BatchCommit();
            }
        }

        void ApplyItemSize()
        {
            if (ItemSize <= 0)
                return;
            foreach (var view in _items.Children)
                view.WidthRequest = ItemSize;
        }

        void OnScrollPositionChanged(double position)
        {
            if (_positionFromScroll)
                return;
            // Not awaited: the scroll completes when (and if) a renderer carries it out.
            _ = _scroller.ScrollToAsync(position, 0, true);
        }

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            _positionFromScroll = true;
            try
            {
                ScrollPosition = e.ScrollX;
            }
            finally
            {
                _positionFromScroll = false;
            }
        }
    }
}
