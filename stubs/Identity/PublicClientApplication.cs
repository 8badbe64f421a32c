// Stand-in for MSAL's public client (sign-in is not rebuilt): signs the local user in at once and hands back a token naming the client id, authority and user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public enum Prompt { SelectAccount, ForceLogin, Consent, NoPrompt }

    public interface IAccount
    {
        string Username { get; }
    }

    public class AuthenticationResult
    {
        public AuthenticationResult(string accessToken, IAccount account) { AccessToken = accessToken; Account = account; }
        public string AccessToken { get; }
        public IAccount Account { get; }
    }

    public interface IPublicClientApplication
    {
        Task<IEnumerable<IAccount>> GetAccountsAsync();
        AcquireTokenParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account);
        AcquireTokenParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes);
        AcquireTokenParameterBuilder AcquireTokenByIntegratedWindowsAuth(IEnumerable<string> scopes);
    }

    public class AcquireTokenParameterBuilder
    {
        private readonly Func<AuthenticationResult> acquire;
        internal AcquireTokenParameterBuilder(Func<AuthenticationResult> acquire) { this.acquire = acquire; }
        public AcquireTokenParameterBuilder WithPrompt(Prompt prompt) { return this; }
        public Task<AuthenticationResult> ExecuteAsync() { return Task.Run(acquire); }
    }

    public class PublicClientApplicationBuilder
    {
        private string clientId, authority;
        public static PublicClientApplicationBuilder Create(string clientId) { return new PublicClientApplicationBuilder { clientId = clientId }; }
        public PublicClientApplicationBuilder WithAuthority(string authorityUri, bool validateAuthority) { authority = authorityUri; return this; }
        public PublicClientApplicationBuilder WithRedirectUri(string redirectUri) { return this; }
        public PublicClientApplicationBuilder WithExtraQueryParameters(Dictionary<string, string> extraQueryParameters) { return this; }
        public IPublicClientApplication Build() { return new PublicClientApplication(clientId, authority); }
    }

    internal class Account : IAccount
    {
        public string Username { get; set; }
    }

    internal class PublicClientApplication : IPublicClientApplication
    {
        private readonly string clientId, authority;
        private readonly List<IAccount> accounts = new List<IAccount>();

        internal PublicClientApplication(string clientId, string authority) { this.clientId = clientId; this.authority = authority; }

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            lock (accounts) return Task.FromResult<IEnumerable<IAccount>>(accounts.ToList());
        }

        /// <summary>
        /// Returns a token for whatever account is passed, whether or not it was signed in, unlike
        /// MSAL, which throws MsalUiRequiredException when it holds no usable token for that
        /// account.
        /// </summary>
        public AcquireTokenParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account)
        {
            return new AcquireTokenParameterBuilder(() => Token(account));
        }

        public AcquireTokenParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes)
        {
            return new AcquireTokenParameterBuilder(SignIn);
        }

        public AcquireTokenParameterBuilder AcquireTokenByIntegratedWindowsAuth(IEnumerable<string> scopes)
        {
            return new AcquireTokenParameterBuilder(SignIn);
        }

        /// <summary>
        /// Shows no sign-in window: the local user name becomes the account, and each sign-in adds
        /// another entry to GetAccountsAsync, where MSAL keeps one per account.
        /// </summary>
        private AuthenticationResult SignIn()
        {
            var account = new Account { Username = Environment.UserName };
            lock (accounts) accounts.Add(account);
            return Token(account);
        }

        private AuthenticationResult Token(IAccount account)
        {
            return new AuthenticationResult(string.Join("|", clientId, authority, account.Username), account);
        }
    }
}
