/*
 * Small visual components: a white spinning indicator, a check mark shown only for a true binding
 * context, a bookmark icon that toggles through its context's command, and an info icon that opens
 * a popup. Each binds to or forwards the binding context it is given.
 */
using FFImageLoading.Forms;
using PERLS.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PERLS.Components
{
    public class ActivityIndicator : ContentView
    {
        /// <summary>
        /// A running white spinner inside a content view.
        /// </summary>
        public ActivityIndicator() => Content = new Xamarin.Forms.ActivityIndicator { IsRunning = true, Color = Color.White };
    }

    /// <summary>
    /// A check mark, shown while its completion state is done.
    /// </summary>
    public class CompletionIndicator : ContentView
    {
        public CompletionIndicator() => Content = new CachedImage { Source = "complete" };

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Read on each context change rather than through a binding, so only a boxed true
            // makes the check mark visible.
            IsVisible = BindingContext is true;
        }
    }

    /// <summary>
    /// Shows whether the item is bookmarked; a tap toggles it.
    /// </summary>
    public class BookmarkToggle : ContentView
    {
        public BookmarkToggle()
        {
            var image = new CachedImage { Source = "bookmark" };
            // Swaps to the filled icon while the context's IsBookmarked is true; the trigger
            // restores the plain icon when it turns false.
            var bookmarked = new DataTrigger(typeof(CachedImage)) { Binding = new Binding("IsBookmarked"), Value = true };
            bookmarked.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("bookmark_filled") });
            image.Triggers.Add(bookmarked);
            var tap = new TapGestureRecognizer();
            // Binds to ToggleCommand on the binding context, which BookmarkStateViewModel
            // provides.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleCommand");
            GestureRecognizers.Add(tap);
            Content = image;
        }
    }

    /// <summary>
    /// An info icon; a tap shows the item's recommendation and description in a popup.
    /// </summary>
    public class MoreInfoIndicator : ContentView
    {
        readonly CachedImage image = new CachedImage { Source = "info" };

        public MoreInfoIndicator()
        {
            var tap = new TapGestureRecognizer();
            // The popup gets the indicator's binding context as it is at tap time.
            tap.Tapped += (sender, args) => PopupNavigation.Instance.PushAsync(new MoreInfoPopupPage { BindingContext = BindingContext });
            GestureRecognizers.Add(tap);
            Content = image;
        }

        public bool AlternateColor
        {
            // Reads the state back from the image source: true only for a file source named
            // "info_alt".
            get => image.Source is FileImageSource file && file.File == "info_alt";
            set => image.Source = value ? "info_alt" : "info";
        }
    }
}
