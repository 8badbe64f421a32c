/*
 * Interprets attribute text as namespace prefixes, booleans and bounded unsigned integers. The Min
 * variants return 0 for text they cannot parse. The Max variants clamp numbers too large for their
 * type to its maximum and return 0 for other text.
 */
using System;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    static class Utility
    {
        public static string ParseVersionString(string str)
        {
            return str;
        }
        /// <summary>
        /// "a:b" and "a:b:c" both give "a"; a name without a colon gives an empty prefix.
        /// </summary>
        public static string ParseNamespacePrefix(string name)
        {
            if (name.Contains(":"))
            {
                return name.Split(':')[0];
            }
            return "";
        }
        /// <summary>
        /// Accepts only true, false, 1 and 0, ignoring case. Anything else, including text with
        /// surrounding spaces, throws ArgumentOutOfRangeException.
        /// </summary>
        public static bool ParseBoolValue(XmlAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            if (attr.InnerText.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (attr.InnerText.Equals("1", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (attr.InnerText.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (attr.InnerText.Equals("0", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            throw new ArgumentOutOfRangeException("attr");
        }


        internal static uint ParseUInt32_Min(XmlAttribute attr)
        {
            // try to find a value above zero - use this value as a limit
            // if nothing is found - return zero

            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            uint  result32;
            if (UInt32.TryParse(attr.InnerText, out result32))
            {
                return result32;
            }

            return 0;
        }
        /// <summary>
        /// "4294967296" fails as uint but parses as ulong, so it yields 4294967295; "-1" and
        /// non-numeric text fail both parses and yield 0.
        /// </summary>
        internal static uint ParseUInt32_Max(XmlAttribute attr)
        {
            // when we see a value above uint.MaxValue - raise the bar

            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            uint result32;
            if (UInt32.TryParse(attr.InnerText, out result32))
            {
                return result32;
            }

            ulong	result64;
            if (UInt64.TryParse(attr.InnerText, out result64))
            {
                return UInt32.MaxValue;
            }

            return 0;
        }
        /// <summary>
        /// Text that Decimal.TryParse accepts but UInt64.TryParse rejects, such as
        /// 18446744073709551616, yields UInt64.MaxValue; any other unparsable text yields 0.
        /// </summary>
        internal static ulong ParseUInt64_Max(XmlAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            ulong	result64;
            if (UInt64.TryParse(attr.InnerText, out result64))
            {
                return result64;
            }

            Decimal result128;
            if (Decimal.TryParse(attr.InnerText, out result128))
            {
                return UInt64.MaxValue;
            }

            return 0;
        }
        internal static ulong ParseUInt64_Min(XmlAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            ulong	result64;
            if (UInt64.TryParse(attr.InnerText, out result64))
            {
                return result64;
            }

            return 0;
        }
    }
}
