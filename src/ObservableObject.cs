/*
 * Supplies change notification to the view models through SetProperty, which stores a value and
 * raises PropertyChanged only when it differs by the type's default equality. An optional lock
 * guards the compare and the store, and the event is raised after the lock is released. Each
 * instance also listens for culture changes and forwards them to OnCultureChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace draritra
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged when SetProperty changes a value.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        readonly object _lock;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableObject(bool requireConcurrentAccess = false)
        {
            // Without concurrent access the lock stays null and SetProperty takes its unlocked
            // branch.
            _lock = requireConcurrentAccess ? new object() : null;
            CultureSettings.CultureService.CurrentCultureChanged += (sender, args) => OnCultureChanged(args.NewCulture);
        }

        /// <summary>Called when the app's language changes, so a view model can rebuild its texts.</summary>
        protected virtual void OnCultureChanged(CultureInfo culture)
        {
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (_lock != null)
            {
                lock (_lock)
                {
                    // Equal values return false and raise nothing; callers use this result to run
                    // side effects only on a real change.
                    if (EqualityComparer<T>.Default.Equals(field, value))
                        return false;
                    field = value;
                }
            }
            else
            {
                if (EqualityComparer<T>.Default.Equals(field, value))
                    return false;
                field = value;
            }
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
