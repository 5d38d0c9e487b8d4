/*
 * Serves as a base for view models that raise property-change notifications. The IsBusy and Title
 * setters go through SetProperty, which stores a value and notifies only when it differs from the
 * old one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using obsaTec.Models;
using obsaTec.Services;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy = false;
        string title = string.Empty;
        /// <summary>
        /// Resolved on every read: it returns the registered IDataStore&lt;Item&gt; if
        /// DependencyService has one, and otherwise a new MockDataStore each time.
        /// </summary>
        public IDataStore<Item> DataStore => DependencyService.Get<IDataStore<Item>>() ?? new MockDataStore();

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            System.Action onChanged = null)
        {
            // For example, setting Title to its current value returns false and raises nothing;
            // onChanged runs before the event is raised.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
