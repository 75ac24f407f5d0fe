// Stand-in for Float.Core's OAuth 2 authorization-code strategy (the package is not served): builds the
// authorization address and picks the code out of the redirect. The sign-in service itself is not rebuilt.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Float.Core.Net
{
    public class OAuth2StrategyAuthCode
    {
        public OAuth2StrategyAuthCode(Uri authorizeUri, string clientId, string redirectUri)
        {
            AuthorizationUri = new Uri($"{authorizeUri}?response_type=code&client_id={Uri.EscapeDataString(clientId)}&redirect_uri={Uri.EscapeDataString(redirectUri)}");
            RedirectUri = redirectUri;
        }

        public event EventHandler<string> AuthorizationCodeReceived;

        public Uri AuthorizationUri { get; }

        public string RedirectUri { get; }

        public void CheckForAuthorizationCode(object sender, WebNavigatingEventArgs args)
        {
            if (!args.Url.StartsWith(RedirectUri, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            args.Cancel = true;
            var code = new Uri(args.Url).Query.TrimStart('?').Split('&')
                .Select(pair => pair.Split('='))
                .Where(pair => pair[0] == "code" && pair.Length > 1)
                .Select(pair => Uri.UnescapeDataString(pair[1]))
                .FirstOrDefault();
            if (!string.IsNullOrEmpty(code))
            {
                AuthorizationCodeReceived?.Invoke(this, code);
            }
        }
    }
}
