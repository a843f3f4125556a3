// Stand-in for the UXDivers.Grial UI kit: a tab control whose selected tab's content shows under (or above) the strip.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Where the strip of tab headers sits.</summary>
    public enum TabStripPlacement
    {
        Top,
        Bottom,
    }

    /// <summary>
    /// Holds tabs; the tab at <see cref="SelectedIndex"/> is marked selected and its content is shown.
    /// Tab headers take <see cref="TabItemStyle"/> and <see cref="TabItemControlTemplate"/>.
    /// </summary>
    [ContentProperty(nameof(Tabs))]
    public class TabControl : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabControl), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((TabControl)b).ShowSelected());
        public static readonly BindableProperty TabItemStyleProperty = BindableProperty.Create(nameof(TabItemStyle), typeof(Style), typeof(TabControl), null, propertyChanged: (b, o, n) => ((TabControl)b).ApplyToTabs());
        public static readonly BindableProperty TabItemControlTemplateProperty = BindableProperty.Create(nameof(TabItemControlTemplate), typeof(ControlTemplate), typeof(TabControl), null, propertyChanged: (b, o, n) => ((TabControl)b).ApplyToTabs());
        public static readonly BindableProperty TabStripStyleProperty = BindableProperty.Create(nameof(TabStripStyle), typeof(Style), typeof(TabControl), null);
        public static readonly BindableProperty TabStripPlacementProperty = BindableProperty.Create(nameof(TabStripPlacement), typeof(TabStripPlacement), typeof(TabControl), TabStripPlacement.Top);
        public static readonly BindableProperty TabStripBackgroundColorProperty = BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty TabStripHeightProperty = BindableProperty.Create(nameof(TabStripHeight), typeof(double), typeof(TabControl), -1d);
        public static readonly BindableProperty TabContentBackgroundColorProperty = BindableProperty.Create(nameof(TabContentBackgroundColor), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty AnimateTransitionProperty = BindableProperty.Create(nameof(AnimateTransition), typeof(bool), typeof(TabControl), false);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabControl), 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty TextColorSelectedProperty = BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabControl), Color.Default);

        public TabControl()
        {
            Tabs.CollectionChanged += (sender, args) =>
            {
                ApplyToTabs();
                ShowSelected();
            };
        }

        public ObservableCollection<TabItem> Tabs { get; } = new ObservableCollection<TabItem>();

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public Style TabItemStyle { get => (Style)GetValue(TabItemStyleProperty); set => SetValue(TabItemStyleProperty, value); }
        public ControlTemplate TabItemControlTemplate { get => (ControlTemplate)GetValue(TabItemControlTemplateProperty); set => SetValue(TabItemControlTemplateProperty, value); }
        public Style TabStripStyle { get => (Style)GetValue(TabStripStyleProperty); set => SetValue(TabStripStyleProperty, value); }
        public TabStripPlacement TabStripPlacement { get => (TabStripPlacement)GetValue(TabStripPlacementProperty); set => SetValue(TabStripPlacementProperty, value); }
        public Color TabStripBackgroundColor { get => (Color)GetValue(TabStripBackgroundColorProperty); set => SetValue(TabStripBackgroundColorProperty, value); }
        public double TabStripHeight { get => (double)GetValue(TabStripHeightProperty); set => SetValue(TabStripHeightProperty, value); }
        public Color TabContentBackgroundColor { get => (Color)GetValue(TabContentBackgroundColorProperty); set => SetValue(TabContentBackgroundColorProperty, value); }
        public bool AnimateTransition { get => (bool)GetValue(AnimateTransitionProperty); set => SetValue(AnimateTransitionProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color TextColorSelected { get => (Color)GetValue(TextColorSelectedProperty); set => SetValue(TextColorSelectedProperty, value); }

        void ApplyToTabs()
        {
            foreach (var tab in Tabs)
            {
                if (TabItemStyle != null)
                    tab.Style = TabItemStyle;
                if (TabItemControlTemplate != null)
                    tab.HeaderTemplate = TabItemControlTemplate;
            }
        }

        void ShowSelected()
        {
            for (int i = 0; i < Tabs.Count; i++)
                Tabs[i].IsSelected = i == SelectedIndex;
            Content = SelectedIndex >= 0 && SelectedIndex < Tabs.Count ? Tabs[SelectedIndex].Content : null;
        }
    }

    /// <summary>
    /// One tab: its header (text, icon, badge) and its content. The Current* values follow
    /// <see cref="IsSelected"/>, for the header template to bind to.
    /// </summary>
    public class TabItem : ContentView
    {
        static void Refresh(BindableObject b, object o, object n) => ((TabItem)b).RefreshCurrent();

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TabItem), null);
        public static readonly BindableProperty IconTextProperty = BindableProperty.Create(nameof(IconText), typeof(string), typeof(TabItem), null, propertyChanged: Refresh);
        public static readonly BindableProperty IconTextSelectedProperty = BindableProperty.Create(nameof(IconTextSelected), typeof(string), typeof(TabItem), null, propertyChanged: Refresh);
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage), typeof(ImageSource), typeof(TabItem), null, propertyChanged: Refresh);
        public static readonly BindableProperty IconImageSelectedProperty = BindableProperty.Create(nameof(IconImageSelected), typeof(ImageSource), typeof(TabItem), null, propertyChanged: Refresh);
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabItem), false, propertyChanged: Refresh);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabItem), 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabItem), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty TextColorSelectedProperty = BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabItem), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty IconTextColorProperty = BindableProperty.Create(nameof(IconTextColor), typeof(Color), typeof(TabItem), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty IconTextColorSelectedProperty = BindableProperty.Create(nameof(IconTextColorSelected), typeof(Color), typeof(TabItem), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty IconTextFontFamilyProperty = BindableProperty.Create(nameof(IconTextFontFamily), typeof(string), typeof(TabItem), null);
        public static readonly BindableProperty IconTextFontSizeProperty = BindableProperty.Create(nameof(IconTextFontSize), typeof(double), typeof(TabItem), 14d);
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(TabItem), null);
        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty BadgeBackgroundColorProperty = BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty CurrentTextColorProperty = BindableProperty.Create(nameof(CurrentTextColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty CurrentIconTextColorProperty = BindableProperty.Create(nameof(CurrentIconTextColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty CurrentIconTextProperty = BindableProperty.Create(nameof(CurrentIconText), typeof(string), typeof(TabItem), null);
        public static readonly BindableProperty CurrentIconImageProperty = BindableProperty.Create(nameof(CurrentIconImage), typeof(ImageSource), typeof(TabItem), null);

        /// <summary>The header's template, given by the tab control.</summary>
        public ControlTemplate HeaderTemplate { get; set; }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
        public string IconTextSelected { get => (string)GetValue(IconTextSelectedProperty); set => SetValue(IconTextSelectedProperty, value); }
        public ImageSource IconImage { get => (ImageSource)GetValue(IconImageProperty); set => SetValue(IconImageProperty, value); }
        public ImageSource IconImageSelected { get => (ImageSource)GetValue(IconImageSelectedProperty); set => SetValue(IconImageSelectedProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color TextColorSelected { get => (Color)GetValue(TextColorSelectedProperty); set => SetValue(TextColorSelectedProperty, value); }
        public Color IconTextColor { get => (Color)GetValue(IconTextColorProperty); set => SetValue(IconTextColorProperty, value); }
        public Color IconTextColorSelected { get => (Color)GetValue(IconTextColorSelectedProperty); set => SetValue(IconTextColorSelectedProperty, value); }
        public string IconTextFontFamily { get => (string)GetValue(IconTextFontFamilyProperty); set => SetValue(IconTextFontFamilyProperty, value); }
        public double IconTextFontSize { get => (double)GetValue(IconTextFontSizeProperty); set => SetValue(IconTextFontSizeProperty, value); }
        public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }
        public Color BadgeTextColor { get => (Color)GetValue(BadgeTextColorProperty); set => SetValue(BadgeTextColorProperty, value); }
        public Color BadgeBackgroundColor { get => (Color)GetValue(BadgeBackgroundColorProperty); set => SetValue(BadgeBackgroundColorProperty, value); }
        public Color CurrentTextColor => (Color)GetValue(CurrentTextColorProperty);
        public Color CurrentIconTextColor => (Color)GetValue(CurrentIconTextColorProperty);
        public string CurrentIconText => (string)GetValue(CurrentIconTextProperty);
        public ImageSource CurrentIconImage => (ImageSource)GetValue(CurrentIconImageProperty);

        void RefreshCurrent()
        {
            SetValue(CurrentTextColorProperty, IsSelected ? TextColorSelected : TextColor);
            SetValue(CurrentIconTextColorProperty, IsSelected ? IconTextColorSelected : IconTextColor);
            SetValue(CurrentIconTextProperty, IsSelected && IconTextSelected != null ? IconTextSelected : IconText);
            SetValue(CurrentIconImageProperty, IsSelected && IconImageSelected != null ? IconImageSelected : IconImage);
        }
    }

    /// <summary>Right-to-left mirroring of a control: a tab control lays its tabs out from the right.</summary>
    public static class Rtl
    {
        public static readonly BindableProperty MirrorProperty = BindableProperty.CreateAttached("Mirror", typeof(bool), typeof(Rtl), false,
            propertyChanged: (b, o, n) => { if (b is VisualElement v) v.FlowDirection = (bool)n ? FlowDirection.RightToLeft : FlowDirection.LeftToRight; });

        public static bool GetMirror(BindableObject view) => (bool)view.GetValue(MirrorProperty);

        public static void SetMirror(BindableObject view, bool value) => view.SetValue(MirrorProperty, value);
    }
}
