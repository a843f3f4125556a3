// Stand-in for the UXDivers.Grial UI kit: tabs with a strip of tab headers and the selected tab's content below it.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public enum TabStripPlacement
    {
        Top,
        Bottom,
    }

    /// <summary>
    /// Shows a strip with one header per tab of <see cref="Tabs"/> (at the top or bottom) and, in
    /// the rest, the <see cref="TabItem.Content"/> of the selected tab. A tap on a header selects
    /// its tab; the first tab is selected at the start. Headers take <see cref="TabItemStyle"/>.
    /// The header control template, the strip's style and the transition animation are kept for a
    /// renderer.
    /// </summary>
    public class TabControl : Grid
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((TabControl)b).ShowSelected());

        public static readonly BindableProperty TabStripPlacementProperty =
            BindableProperty.Create(nameof(TabStripPlacement), typeof(TabStripPlacement), typeof(TabControl), TabStripPlacement.Top,
                propertyChanged: (b, o, n) => ((TabControl)b).PlaceStrip());

        public static readonly BindableProperty TabStripBackgroundColorProperty =
            BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabControl), Color.Default,
                propertyChanged: (b, o, n) => ((TabControl)b)._strip.BackgroundColor = (Color)n);

        public static readonly BindableProperty TabContentBackgroundColorProperty =
            BindableProperty.Create(nameof(TabContentBackgroundColor), typeof(Color), typeof(TabControl), Color.Default,
                propertyChanged: (b, o, n) => ((TabControl)b)._content.BackgroundColor = (Color)n);

        public static readonly BindableProperty TabItemStyleProperty =
            BindableProperty.Create(nameof(TabItemStyle), typeof(Style), typeof(TabControl), null,
                propertyChanged: (b, o, n) => ((TabControl)b).ShowHeaders());

        public static readonly BindableProperty TabItemControlTemplateProperty =
            BindableProperty.Create(nameof(TabItemControlTemplate), typeof(ControlTemplate), typeof(TabControl), null);

        public static readonly BindableProperty AnimateTransitionProperty =
            BindableProperty.Create(nameof(AnimateTransition), typeof(bool), typeof(TabControl), false);

        public static readonly BindableProperty TabStripStyleProperty =
            BindableProperty.Create(nameof(TabStripStyle), typeof(Style), typeof(TabControl), null);

        readonly StackLayout _strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        readonly ContentView _content = new ContentView();

        public TabControl()
        {
            RowSpacing = 0;
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            Children.Add(_strip);
            Children.Add(_content);
            PlaceStrip();
            Tabs.CollectionChanged += OnTabsChanged;
        }

        public ObservableCollection<TabItem> Tabs { get; } = new ObservableCollection<TabItem>();

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public TabStripPlacement TabStripPlacement { get => (TabStripPlacement)GetValue(TabStripPlacementProperty); set => SetValue(TabStripPlacementProperty, value); }
        public Color TabStripBackgroundColor { get => (Color)GetValue(TabStripBackgroundColorProperty); set => SetValue(TabStripBackgroundColorProperty, value); }
        public Color TabContentBackgroundColor { get => (Color)GetValue(TabContentBackgroundColorProperty); set => SetValue(TabContentBackgroundColorProperty, value); }
        public Style TabItemStyle { get => (Style)GetValue(TabItemStyleProperty); set => SetValue(TabItemStyleProperty, value); }
        public ControlTemplate TabItemControlTemplate { get => (ControlTemplate)GetValue(TabItemControlTemplateProperty); set => SetValue(TabItemControlTemplateProperty, value); }
        public bool AnimateTransition { get => (bool)GetValue(AnimateTransitionProperty); set => SetValue(AnimateTransitionProperty, value); }
        public Style TabStripStyle { get => (Style)GetValue(TabStripStyleProperty); set => SetValue(TabStripStyleProperty, value); }

        void PlaceStrip()
        {
            bool top = TabStripPlacement == TabStripPlacement.Top;
            RowDefinitions[0].Height = top ? GridLength.Auto : GridLength.Star;
            RowDefinitions[1].Height = top ? GridLength.Star : GridLength.Auto;
            SetRow(_strip, top ? 0 : 1);
            SetRow(_content, top ? 1 : 0);
        }

        void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowHeaders();
            ShowSelected();
        }

        void ShowHeaders()
        {
            _strip.Children.Clear();
            foreach (var tab in Tabs)
            {
                tab.Owner = this;
                if (TabItemStyle != null && tab.Style == null)
                    tab.Style = TabItemStyle;
                _strip.Children.Add(tab);
            }
        }

        void ShowSelected()
        {
            for (int i = 0; i < Tabs.Count; i++)
                Tabs[i].IsSelected = i == SelectedIndex;
            _content.Content = SelectedIndex >= 0 && SelectedIndex < Tabs.Count ? Tabs[SelectedIndex].Content : null;
        }
    }

    /// <summary>
    /// One tab: its header (the <see cref="Text"/>, after the <see cref="IconText"/> glyph) and
    /// the <see cref="Content"/> shown while it is selected. A tap on the header selects it.
    /// </summary>
    public class TabItem : TemplatedView
    {
        public static readonly BindableProperty TextProperty = Create<string>(nameof(Text), null);
        public static readonly BindableProperty IconTextProperty = Create<string>(nameof(IconText), null);
        public static readonly BindableProperty ContentProperty = Create<View>(nameof(Content), null);
        public static readonly BindableProperty IsSelectedProperty = Create<bool>(nameof(IsSelected), false);
        public static readonly BindableProperty BadgeTextProperty = Create<string>(nameof(BadgeText), null);
        public static readonly BindableProperty FontSizeProperty = Create<double>(nameof(FontSize), 14d);
        public static readonly BindableProperty TextColorProperty = Create<Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty TextColorSelectedProperty = Create<Color>(nameof(TextColorSelected), Color.Default);
        public static readonly BindableProperty IconTextFontFamilyProperty = Create<string>(nameof(IconTextFontFamily), null);
        public static readonly BindableProperty IconTextFontSizeProperty = Create<double>(nameof(IconTextFontSize), 24d);
        public static readonly BindableProperty IconTextColorProperty = Create<Color>(nameof(IconTextColor), Color.Default);
        public static readonly BindableProperty IconTextColorSelectedProperty = Create<Color>(nameof(IconTextColorSelected), Color.Default);
        public static readonly BindableProperty BadgeTextColorProperty = Create<Color>(nameof(BadgeTextColor), Color.Default);
        public static readonly BindableProperty BadgeBackgroundColorProperty = Create<Color>(nameof(BadgeBackgroundColor), Color.Default);

        static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.Create(name, typeof(T), typeof(TabItem), defaultValue);

        internal TabControl Owner;

        public TabItem()
        {
            // The header shows only Text at FontSize in this stub; IconText, BadgeText and the
            // colour properties are stored but never drawn, unlike Grial's TabItem, which shows
            // the icon glyph, the badge and the selected colours in its header.
            ControlTemplate = new ControlTemplate(() =>
            {
                var header = new Label { HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(10, 15) };
                header.SetBinding(Label.TextProperty, new TemplateBinding(nameof(Text)));
                header.SetBinding(Label.FontSizeProperty, new TemplateBinding(nameof(FontSize)));
                return header;
            });
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (Owner != null)
                        Owner.SelectedIndex = Owner.Tabs.IndexOf(this);
                })
            });
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color TextColorSelected { get => (Color)GetValue(TextColorSelectedProperty); set => SetValue(TextColorSelectedProperty, value); }
        public string IconTextFontFamily { get => (string)GetValue(IconTextFontFamilyProperty); set => SetValue(IconTextFontFamilyProperty, value); }
        public double IconTextFontSize { get => (double)GetValue(IconTextFontSizeProperty); set => SetValue(IconTextFontSizeProperty, value); }
        public Color IconTextColor { get => (Color)GetValue(IconTextColorProperty); set => SetValue(IconTextColorProperty, value); }
        public Color IconTextColorSelected { get => (Color)GetValue(IconTextColorSelectedProperty); set => SetValue(IconTextColorSelectedProperty, value); }
        public Color BadgeTextColor { get => (Color)GetValue(BadgeTextColorProperty); set => SetValue(BadgeTextColorProperty, value); }
        public Color BadgeBackgroundColor { get => (Color)GetValue(BadgeBackgroundColorProperty); set => SetValue(BadgeBackgroundColorProperty, value); }
    }
}
