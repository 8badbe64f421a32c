using System;
using System.IO;

using NativeComInterfaces;

namespace Microsoft.Win32
{
    /// <summary>
    /// A set of utilities for working with Microsoft's ADSI libraries (<code>Adsldp.dll</code>, etc)
    /// </summary>
    public static class AdsUtils
    {
        /// <summary>
        /// The URI scheme to identify LDAP (RFC 4516) resource locators
        /// </summary>
        public const string LDAP_PROTOCOL_SCHEME = "LDAP";

        /// <summary>
        /// <para>Returns an LDAP absolute path per ADSI (<c>IADs::ADsPath</c> property)</para>
        /// </summary>
        /// <remarks>
        /// ADSI supports only the LDAP URI scheme, and only X.500 typeful DN syntax
        /// </remarks>
        /// <param name="uri">A URI indicating the LDAP host (and port number) where the object resides</param>
        /// <param name="distinguishedName">A well-formed X.500 distinguished name</param>
        /// <returns>An LDAP absolute path</returns>
        public static string GetAdsPath(Uri uri, string distinguishedName)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!string.Equals(AdsUtils.LDAP_PROTOCOL_SCHEME, uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Unsupported protocol scheme.", "uri");
            }

            IADsPathname pathname = new NativeComInterfaces.PathnameClass();
            pathname.Set(distinguishedName, ADS_SETTYPE_ENUM.ADS_SETTYPE_DN);
            // Escaped mode is set before Retrieve so that special characters in the DN come back
            // escaped in the returned path.
            pathname.EscapedMode = ADS_ESCAPE_MODE_ENUM.ADS_ESCAPEMODE_ON;
            UriBuilder ub;
            if (uri.IsDefaultPort)
            {
                ub = new UriBuilder(AdsUtils.LDAP_PROTOCOL_SCHEME,
                    uri.Host);
                ub.Path = pathname.Retrieve(ADS_FORMAT_ENUM.ADS_FORMAT_X500_DN);
            }
            else
            {
                ub = new UriBuilder(AdsUtils.LDAP_PROTOCOL_SCHEME,
                    uri.Host, uri.Port,
                    pathname.Retrieve(ADS_FORMAT_ENUM.ADS_FORMAT_X500_DN));
            }
            // UriBuilder lowercases the scheme. The scheme is cut off and "LDAP" prepended because
            // the ADSI path needs it in uppercase.
            return "LDAP" + ub.ToString().Substring("LDAP".Length);
        }

    }
}
