/*
 * Builds the sign-in strategy once from the server address and exposes it both typed and as
 * object.
 */
using System;
using Float.Core.Net;
using PERLS.Data.Definition.Services;

namespace PERLS.Services
{
    public class NetworkConnectionService : INetworkConnectionService
    {
        /// <summary>
        /// The path is resolved relative to the server: a base ending in /api/ gives
        /// /api/oauth/authorize, while one ending in /api gives /oauth/authorize.
        /// </summary>
        public NetworkConnectionService(Uri server) => AuthStrategy = new OAuth2StrategyAuthCode(new Uri(server, "oauth/authorize"), "perls", "perls://auth");

        public OAuth2StrategyAuthCode AuthStrategy { get; }

        object INetworkConnectionService.AuthStrategy => AuthStrategy;
    }
}
