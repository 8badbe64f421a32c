using Microsoft.Identity.Client;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace DEMOneDriveLib
{
    /// <summary>
    /// This class acquires tokens through the MSAL PublicClientApp.
    /// </summary>
    public class CloudTokenManager
    {
        /// <summary>
        /// Logger object
        /// </summary>
        public FileLogger? logger = null;

        /// <summary>
        /// Sets the IPublicClientApplication object.
        /// </summary>
        protected IPublicClientApplication app { get; private set; }

        /// <summary>
        /// Authentication timeout in milliseconds
        /// </summary>
        protected int timeOut;

        /// <summary>
        /// Flag to indicate this session uses integrated windows authentication
        /// </summary>
        private bool isIWA;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="app">PublicClientApp</param>
        /// <param name="fileLogger">File logger object</param>
        /// <param name="timeOut">In milliseconds</param>
        /// <param name="isIWA">True if this session uses IWA</param>
        public CloudTokenManager(IPublicClientApplication app, FileLogger? fileLogger, int timeOut, bool isIWA)
        {
            this.app = app;
            this.logger = fileLogger;
            this.timeOut = timeOut;
            this.isIWA = isIWA;
        }

        /// <summary>
        /// Acquires the silent token from cache, if found.
        /// If not found, invokes IWA or regular authentication.
        /// </summary>
        /// <param name="scopes">scopes or resource(s)</param>
        /// <returns>Authentication result or null</returns>
        public async Task<AuthenticationResult?> AcquireATokenFromCacheOrIntegratedWindowsAuthenticationAsync(IEnumerable<string> scopes)
        {
            // Null is returned when the cache holds no usable token and the fallback times out or
            // yields nothing. Only the fallback's own exceptions propagate; a failed silent
            // attempt is only logged.
            AuthenticationResult? result = null;
            var accounts = await app.GetAccountsAsync();
            if (accounts.Any())
            {
                try
                {
                    // Only the first cached account is tried, so with several accounts the choice
                    // depends on the order MSAL returns them in.
                    result = await app.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).ExecuteAsync();
                }
                catch (Exception ex) 
                {
                    logger?.LogException(ex, "Failed to acquire token from the cache");
                }
            }
            if (result == null && isIWA)
            {
                try
                {
                    Task<AuthenticationResult?> authTask = 
                        GetTokenForWebApiUsingIntegratedWindowsAuthenticationAsync(scopes);
                    // The delay only bounds how long this method waits. The authentication task is
                    // not cancelled and keeps running after a timeout.
                    Task? completedTask = await Task.WhenAny(authTask, Task.Delay(timeOut));
                    if (completedTask == authTask)
                    {
                        // Awaiting the finished task unwraps its result. The helper catches its
                        // own exceptions, so this normally yields a result or null.
                        result = await authTask;
                    }
                    else
                    {
                        logger?.LogFatal("Failed to acquire token using IWA within configured timeout {0}", timeOut);
                    }
                }
                catch (Exception ex)
                {
                    logger?.LogException(ex, "Exception while acquiring token using IWA");
                    // Rethrowing lets the Graph request fail instead of going on without an
                    // authorization header.
                    throw;
                }
            }
            else if (result == null && !isIWA)
            {
                try
                {
                    logger?.LogInfo("Acquiring token using interactive authentication");
                    Task<AuthenticationResult?> authTask = 
                        GetTokenForWebApiUsingInteractiveAuthenticationAsync(scopes);
                    Task? completedTask = await Task.WhenAny(authTask, Task.Delay(timeOut));
                    if (completedTask == authTask)
                    {
                        result = await authTask;
                    }
                    else
                    {
                        logger?.LogFatal("Failed to acquire token using interactive login within configured timeout {0}. Make sure identity federation is configured to login without user interaction", timeOut);
                    }
                }
                catch (Exception ex)
                {
                    logger?.LogException(ex, "Exception while acquiring token using interactive authentication");
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Attempts to acquire token using interactive authentication.
        /// Note - while MSAL allows multi-threaded invocations, 
        /// for gracefully handling interactive authentication, 
        /// the multi threaded features are not used (including caching of the tokens in memory).  
        /// </summary>
        /// <param name="scopes">scopes or resource(s)</param>
        /// <returns>Authentication result or null</returns>
        private async Task<AuthenticationResult?> GetTokenForWebApiUsingInteractiveAuthenticationAsync(IEnumerable<string> scopes)
        {
            AuthenticationResult? result = null;
            try
            {
                // ForceLogin shows the sign-in prompt even when a session already exists, so the
                // user is asked every time this path runs.
                result = await app.AcquireTokenInteractive(scopes)
                    .WithPrompt(Prompt.ForceLogin)
                    .ExecuteAsync();
            }
            catch (Exception ex)
            {
                logger?.LogException(ex, "Exception while acquiring token using interactive authentication");
            }
            return result;
        }

        /// <summary>
        /// Attempts to acquire token using integrated windows authentication.
        /// Note - while MSAL allows multi-threaded invocations, 
        /// for gracefully handling interactive authentication, 
        /// the multi threaded features are not used (including caching of the tokens in memory).  
        /// </summary>
        /// <param name="scopes">scopes or resource(s)</param>
        /// <returns>Authentication result or null</returns>
        private async Task<AuthenticationResult?> GetTokenForWebApiUsingIntegratedWindowsAuthenticationAsync(IEnumerable<string> scopes)
        {
            AuthenticationResult? result = null;
            try
            {
                // Failures here are logged and turned into null, which the caller treats the same
                // as a timeout.
                result = await app.AcquireTokenByIntegratedWindowsAuth(scopes).ExecuteAsync();
            }
            catch (Exception ex)
            {
                logger?.LogException(ex, "Exception while acquiring token using integrated windows authentication");
            }
            return result;
        }
    }
}
