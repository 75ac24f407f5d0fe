/*
 * Sets up the application: merges colour, converter and style resources, adds the localized
 * strings, and starts on a login page. A network connection service is built from the provider's
 * address and registered. When its authentication strategy receives an authorization code, the
 * main page is replaced by the corpus shell.
 */
using Float.Core.L10n;
using PERLS.Data;
using PERLS.Data.Definition.Services;
using PERLS.Data.ViewModels;
using PERLS.Pages;
using PERLS.Services;
using Xamarin.Forms;

namespace PERLS
{
    public class App : Application
    {
        public App()
        {
            Resources.MergedDictionaries.Add(new Resources.Colors());
            Resources.MergedDictionaries.Add(new Resources.Converters());
            Resources.MergedDictionaries.Add(new Resources.Styles());
            TranslateExtension.ResourceManagers.Add(Strings.ResourceManager);

            // Reads the provider, so it must already be registered.
            var connection = new NetworkConnectionService(DependencyService.Get<ICorpusProvider>().Address);
            DependencyService.RegisterSingleton<INetworkConnectionService>(connection);
            // Subscribed before the login page is shown; each received code replaces the main page
            // with a new shell.
            connection.AuthStrategy.AuthorizationCodeReceived += (sender, code) => MainPage = new CorpusShell(new CorpusShellViewModel());
            MainPage = new NavigationPage(new AuthenticatePage(new LoginViewModel(connection.AuthStrategy)));
        }
    }
}
