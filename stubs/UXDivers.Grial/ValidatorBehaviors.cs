// Stand-in for the UXDivers.Grial UI kit: entry behaviors that report whether the typed text is valid.
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Base of the entry validators: re-checks the entry's text on each change and exposes IsValid.</summary>
    public abstract class EntryValidatorBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(EntryValidatorBehavior), true);

        protected Entry Entry { get; private set; }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            protected set { SetValue(IsValidProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            Entry = bindable;
            bindable.TextChanged += (sender, e) => Validate();
        }

        /// <summary>An empty entry counts as valid, so nothing is flagged before the user types.</summary>
        protected void Validate()
        {
            IsValid = Entry == null || string.IsNullOrEmpty(Entry.Text) || Check(Entry.Text);
        }

        protected abstract bool Check(string text);
    }

    /// <summary>Valid when the text looks like an e-mail address.</summary>
    public class EmailValidatorBehavior : EntryValidatorBehavior
    {
        protected override bool Check(string text) => Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    /// <summary>Valid when the text equals TextToMatch (e.g. a repeated password).</summary>
    public class TextMatchValidatorBehavior : EntryValidatorBehavior
    {
        public static readonly BindableProperty TextToMatchProperty =
            BindableProperty.Create(nameof(TextToMatch), typeof(string), typeof(TextMatchValidatorBehavior), null, propertyChanged: (b, o, n) => ((TextMatchValidatorBehavior)b).Validate());

        public string TextToMatch
        {
            get { return (string)GetValue(TextToMatchProperty); }
            set { SetValue(TextToMatchProperty, value); }
        }

        protected override bool Check(string text) => text == TextToMatch;
    }
}
