// Stand-in for the UXDivers.Grial UI kit: a check box drawn by its control template's "Checked"/"Unchecked" parts.
using System;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// A check box whose look comes from its ControlTemplate: the template part named "Checked"
    /// shows while IsChecked, the one named "Unchecked" otherwise. A tap toggles IsChecked.
    /// </summary>
    public class Checkbox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((Checkbox)b).OnIsCheckedChanged());

        public static readonly BindableProperty IconFontSizeProperty =
            BindableProperty.Create(nameof(IconFontSize), typeof(double), typeof(Checkbox), 14d);

        public event EventHandler IsCheckedChanged;

        public Checkbox()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public double IconFontSize
        {
            get => (double)GetValue(IconFontSizeProperty);
            set => SetValue(IconFontSizeProperty, value);
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateParts();
        }

        void OnIsCheckedChanged()
        {
            UpdateParts();
            IsCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        void UpdateParts()
        {
            if (GetTemplateChild("Checked") is VisualElement checkedPart)
                checkedPart.IsVisible = IsChecked;
            if (GetTemplateChild("Unchecked") is VisualElement uncheckedPart)
                uncheckedPart.IsVisible = !IsChecked;
        }
    }
}
