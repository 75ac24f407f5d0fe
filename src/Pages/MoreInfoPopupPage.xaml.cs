using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreInfoPopupPage : PopupPage
    {
        public MoreInfoPopupPage()
        {
            InitializeComponent();
        }

        // We want to specify a mininum height for the children stack layout
        // This minimum height will allow `contentStackLayout` scrollview 
        // to grow and it will push the recommendation modal back 

        // We also need to set an upper bound for the child stack layout height
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // Base layout runs first so contentStackLayout.Height holds its measured value before
            // it is compared.
            base.LayoutChildren(x, y, width, height);

            double bottomPadding = 100;

            double minHeight = 200;

            double allowedHeight = height - bottomPadding;

            if (contentStackLayout.Height < minHeight)
            {
                scrollView.HeightRequest = minHeight;
            }
            else if (contentStackLayout.Height > allowedHeight)
            {
                scrollView.HeightRequest = allowedHeight;
            }
            else
            {
                scrollView.HeightRequest = contentStackLayout.Height;
            }
        }

        private void CloseCommand(object sender, EventArgs args)
        {
            // The returned task is not awaited, so the handler returns before the slide-out
            // animation ends.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
