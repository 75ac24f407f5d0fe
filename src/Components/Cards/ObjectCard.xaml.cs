/*
 * A card view that forwards its Tapped event to an inner tap recognizer and, on every size
 * allocation, lets its scroll area scroll vertically in landscape but locks it in portrait.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Components.Cards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObjectCard : BaseCard
    {
        public ObjectCard()
        {
            this.InitializeComponent();

            // Copies the app-wide primary text color into this view's own resources after the XAML
            // loads.
            Resources["PrimaryTextColor"] = Application.Current.Resources["PrimaryTextColor"];
        }

        public event EventHandler Tapped
        {
            add { this.TapRecognizer.Tapped += value; }
            remove { this.TapRecognizer.Tapped -= value; }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Orientation is read from the device's main display, not from the width and height
            // passed in.
            if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape) // Landscape
            {
                this.MainScroll.Orientation = ScrollOrientation.Vertical;
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS the scroll position is reset to the top without animation, and
                    // without awaiting, before scrolling is locked.
                    this.MainScroll.ScrollToAsync(0, 0, false);
                }
                this.MainScroll.Orientation = ScrollOrientation.Neither;
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
