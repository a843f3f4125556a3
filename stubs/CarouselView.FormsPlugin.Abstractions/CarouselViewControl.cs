// Stand-in for the CarouselView.FormsPlugin.Abstractions library: a carousel that shows the item at Position with page indicators.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    /// <summary>
    /// Shows one page: the view built from <see cref="ItemTemplate"/> (a DataTemplateSelector
    /// picks per item) for the item of <see cref="ItemsSource"/> at <see cref="Position"/>, with
    /// the item as BindingContext; nothing when Position is outside the items. When
    /// <see cref="ShowIndicators"/> is on, one dot per item is shown (along the bottom, or the
    /// right side when <see cref="Orientation"/> is Vertical), the current one in
    /// <see cref="CurrentPageIndicatorTintColor"/> and the others in
    /// <see cref="IndicatorsTintColor"/>. The page and dots are rebuilt whenever the items
    /// (including changes inside an INotifyCollectionChanged source), the template or the position
    /// change. There is no swiping here; the page changes by setting Position.
    /// </summary>
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).Refresh());

        /// <summary>
        /// The plugin's control writes Position back as the user swipes, which is why it is TwoWay.
        /// In this stub nothing inside the control ever sets it, so a two-way binding only carries
        /// values into the control.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).Refresh());

        public static readonly BindableProperty ShowIndicatorsProperty =
            BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).UpdateIndicators());

        public static readonly BindableProperty IndicatorsTintColorProperty =
            BindableProperty.Create(nameof(IndicatorsTintColor), typeof(Color), typeof(CarouselViewControl), Color.Silver,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).UpdateIndicators());

        public static readonly BindableProperty CurrentPageIndicatorTintColorProperty =
            BindableProperty.Create(nameof(CurrentPageIndicatorTintColor), typeof(Color), typeof(CarouselViewControl), Color.Gray,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).UpdateIndicators());

        /// <summary>Space between pages; kept for a renderer (only one page is shown here).</summary>
        public static readonly BindableProperty InterPageSpacingProperty =
            BindableProperty.Create(nameof(InterPageSpacing), typeof(int), typeof(CarouselViewControl), 0);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).UpdateIndicators());

        const double DotSize = 8;

        readonly ContentView _page;
        readonly StackLayout _indicators;
        List<object> _items = new List<object>();

        public CarouselViewControl()
        {
            _page = new ContentView();
            _indicators = new StackLayout { Spacing = DotSize, Margin = new Thickness(DotSize), IsVisible = false };
            var root = new Grid();
            root.Children.Add(_page);
            root.Children.Add(_indicators);
            Content = root;
            UpdateIndicators();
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

        /// <summary>Index of the item shown.</summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public Color IndicatorsTintColor
        {
            get => (Color)GetValue(IndicatorsTintColorProperty);
            set => SetValue(IndicatorsTintColorProperty, value);
        }

        public Color CurrentPageIndicatorTintColor
        {
            get => (Color)GetValue(CurrentPageIndicatorTintColorProperty);
            set => SetValue(CurrentPageIndicatorTintColorProperty, value);
        }

        public int InterPageSpacing
        {
            get => (int)GetValue(InterPageSpacingProperty);
            set => SetValue(InterPageSpacingProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnCollectionChanged;
            Refresh();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        void Refresh()
        {
            _items = new List<object>();
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                    _items.Add(item);
            }

            var position = Position;
            _page.Content = position >= 0 && position < _items.Count ? CreatePage(_items[position]) : null;
            UpdateIndicators();
        }

        View CreatePage(object item)
        {
            var template = ItemTemplate;
            View view;
            if (template == null)
            {
                view = new Label { Text = item?.ToString() };
            }
            else
            {
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, this);
                var content = template?.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
            }

            if (view != null)
                view.BindingContext = item;
            return view;
        }

        void UpdateIndicators()
        {
            var vertical = Orientation == CarouselViewOrientation.Vertical;
            _indicators.Orientation = vertical ? StackOrientation.Vertical : StackOrientation.Horizontal;
            _indicators.HorizontalOptions = vertical ? LayoutOptions.End : LayoutOptions.Center;
            _indicators.VerticalOptions = vertical ? LayoutOptions.Center : LayoutOptions.End;
            _indicators.IsVisible = ShowIndicators && _items.Count > 0;

            _indicators.Children.Clear();
            for (int i = 0; i < _items.Count; i++)
            {
                _indicators.Children.Add(new BoxView
                {
                    WidthRequest = DotSize,
                    HeightRequest = DotSize,
                    CornerRadius = DotSize / 2,
                    Color = i == Position ? CurrentPageIndicatorTintColor : IndicatorsTintColor,
                });
            }
        }
    }
}
