/*
 * Displays the sign-in page bound to a login view model. When the network service uses the OAuth2
 * authorization-code strategy, that strategy checks each web view navigation for an authorization
 * code. The back button is replaced by a Cancel toolbar item that pops the page. On Android, the
 * window resizes for the soft keyboard while the page is shown and returns to panning when it
 * leaves.
 */
using Float.Core.Net;
using PERLS.Data.Definition.Services;
using PERLS.Data.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace PERLS.Pages
{
    public partial class AuthenticatePage : BasePage
    {
        public AuthenticatePage(LoginViewModel viewModel)
        {
            // The binding context is assigned before the XAML loads, so bindings resolve against
            // the view model as soon as they are created.
            BindingContext = viewModel;
            InitializeComponent();

            if (DependencyService.Get<INetworkConnectionService>().AuthStrategy is OAuth2StrategyAuthCode strategy)
            {
                webView.Navigating += strategy.CheckForAuthorizationCode;
            }

            NavigationPage.SetHasBackButton(this, false);
            var cancelButton = new ToolbarItem(Data.Strings.Cancel, null, () => Navigation.PopAsync());
            ToolbarItems.Add(cancelButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }
    }
}
