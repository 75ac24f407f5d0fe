/*
 * Base classes for view models: property-change notification, a loading flag and static access to
 * the corpus provider and the current main page. ItemViewModel adds what a list entry shows and
 * what opening it does, and subclasses override those members.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PERLS.Data.Definition.Services;
using Xamarin.Forms;

namespace PERLS.Data.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        bool isLoading;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; protected set; }

        public bool IsLoading
        {
            get => isLoading;
            set => Set(ref isLoading, value);
        }

        /// <summary>
        /// Resolved from the dependency service on each access, so the provider must be registered
        /// before any view model uses it.
        /// </summary>
        protected static ICorpusProvider Provider => DependencyService.Get<ICorpusProvider>();

        /// <summary>
        /// Prompts and alerts are shown on whatever page is the main page at the moment of the
        /// call.
        /// </summary>
        protected static Page Page => Application.Current.MainPage;

        /// <summary>
        /// Raises the change even when the new value equals the old one; the caller's property name
        /// is supplied automatically.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            OnPropertyChanged(name);
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// An entry of a list: what a list item shows, and what selecting it opens.
    /// </summary>
    public abstract class ItemViewModel : BaseViewModel
    {
        public abstract string Name { get; }

        public virtual string Description => null;

        public virtual string Image => null;

        public float SearchImageCornerRadius => 5;

        /// <summary>
        /// Does nothing by default, so selecting an entry that does not override it has no effect.
        /// </summary>
        public virtual void Open()
        {
        }
    }
}
