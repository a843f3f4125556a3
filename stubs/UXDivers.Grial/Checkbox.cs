// Stand-in for the UXDivers.Grial UI kit: a check box that a tap toggles, drawn by its control template.
using System;
using System.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// A templated check box. A tap toggles <see cref="IsChecked"/> (two-way by default), which
    /// raises <see cref="IsCheckedChanged"/> and shows the template part named "Checked" or the one
    /// named "Unchecked".
    /// </summary>
    public class Checkbox : TemplatedView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((Checkbox)b).OnIsCheckedChanged((bool)n));

        public static readonly BindableProperty IconFontSizeProperty =
            BindableProperty.Create(nameof(IconFontSize), typeof(double), typeof(Checkbox), 14d);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty CheckedBackgroundColorProperty =
            BindableProperty.Create(nameof(CheckedBackgroundColor), typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty CheckedBorderColorProperty =
            BindableProperty.Create(nameof(CheckedBorderColor), typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty UncheckedBackgroundColorProperty =
            BindableProperty.Create(nameof(UncheckedBackgroundColor), typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty UncheckedBorderColorProperty =
            BindableProperty.Create(nameof(UncheckedBorderColor), typeof(Color), typeof(Checkbox), Color.Default);

        public event EventHandler IsCheckedChanged;

        public Checkbox()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = !IsChecked) });
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public double IconFontSize { get => (double)GetValue(IconFontSizeProperty); set => SetValue(IconFontSizeProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
        public Color CheckedBackgroundColor { get => (Color)GetValue(CheckedBackgroundColorProperty); set => SetValue(CheckedBackgroundColorProperty, value); }
        public Color CheckedBorderColor { get => (Color)GetValue(CheckedBorderColorProperty); set => SetValue(CheckedBorderColorProperty, value); }
        public Color UncheckedBackgroundColor { get => (Color)GetValue(UncheckedBackgroundColorProperty); set => SetValue(UncheckedBackgroundColorProperty, value); }
        public Color UncheckedBorderColor { get => (Color)GetValue(UncheckedBorderColorProperty); set => SetValue(UncheckedBorderColorProperty, value); }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ShowState();
        }

        void OnIsCheckedChanged(bool value)
        {
            ShowState();
            IsCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A template without a name scope (no named parts) is left as it is.</summary>
        void ShowState()
        {
            var root = ((IElementController)this).LogicalChildren.FirstOrDefault() as BindableObject;
            var parts = root == null ? null : NameScope.GetNameScope(root);
            if (parts?.FindByName("Checked") is VisualElement on)
                on.IsVisible = IsChecked;
            if (parts?.FindByName("Unchecked") is VisualElement off)
                off.IsVisible = !IsChecked;
        }
    }
}
