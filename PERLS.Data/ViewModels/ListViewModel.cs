/*
 * A list loaded from the provider through a load function or an overridden Load. Refresh replaces
 * the full list, keeps the old one on failure, and then reapplies the name filter to produce
 * Items. Flags and labels for the empty and offline states are derived from whether the last load
 * failed, and are raised after each refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PERLS.Data.ViewModels
{
    /// <summary>
    /// A list loaded from the server: kept when a later refresh fails, filtered by name, opened on selection.
    /// </summary>
    public class ListViewModel : BaseViewModel
    {
        /// <summary>
        /// May be null; subclasses that pass none override Load instead.
        /// </summary>
        readonly Func<IEnumerable<object>> load;
        /// <summary>
        /// The full loaded list; Items is this list or a filtered copy of it.
        /// </summary>
        IList<object> all = new List<object>();
        IList<object> items = new List<object>();
        string filterText;
        bool failed;

        public ListViewModel(string title, Func<IEnumerable<object>> load = null)
        {
            Title = title;
            this.load = load;
            RefreshCommand = new Command(Refresh);
            SelectItemCommand = new Command<ItemViewModel>(item => item?.Open());
        }

        public IList<object> Items
        {
            get => items;
            private set => Set(ref items, value);
        }

        public ICommand RefreshCommand { get; }

        public ICommand SelectItemCommand { get; }

        /// <summary>
        /// True only when the last refresh failed but an earlier one had loaded entries.
        /// </summary>
        public bool ContainsCachedData => failed && all.Count > 0;

        public string OfflineMessageBody => Strings.OfflineMessageBody;

        public string EmptyMessageTitle => failed ? Strings.OfflineMessageTitle : Strings.EmptyMessageTitle;

        public string EmptyLabel => failed ? Strings.ServerFailedLabel : Strings.EmptyLabel;

        public string EmptyImageName => "empty";

        public string FilterText
        {
            get => filterText;
            set
            {
                filterText = value;
                Filter();
            }
        }

        public void Refresh()
        {
            IsLoading = true;
            try
            {
                // ToList forces the provider call and the lazy wrapping here, so errors raised
                // while enumerating are caught by this try.
                all = Load().ToList();
                failed = false;
            }
            catch (Exception)
            {
                // The previous full list is kept, so cached entries stay visible.
                failed = true;
            }

            IsLoading = false;
            // The filter is reapplied so that new data respects the current search text.
            Filter();
            OnPropertyChanged(nameof(ContainsCachedData));
            OnPropertyChanged(nameof(EmptyMessageTitle));
            OnPropertyChanged(nameof(EmptyLabel));
        }

        protected virtual IEnumerable<object> Load() => load();

        /// <summary>
        /// Lets a subclass re-raise changes of Items under another property name.
        /// </summary>
        protected void OnItemsChanged(System.ComponentModel.PropertyChangedEventArgs args, string alias)
        {
            if (args.PropertyName == nameof(Items))
            {
                OnPropertyChanged(alias);
            }
        }

        /// <summary>
        /// Case-insensitive substring match on Name: "cou" keeps "Course One". Entries that are not
        /// ItemViewModel, such as blocks, drop out whenever the filter text is non-empty.
        /// </summary>
        void Filter() => Items = string.IsNullOrEmpty(filterText)
            ? all
            : all.Where(item => (item as ItemViewModel)?.Name?.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
    }
}
