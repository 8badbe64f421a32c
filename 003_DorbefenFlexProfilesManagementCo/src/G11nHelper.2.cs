/*
 * Formats a date as a short date and a time as a long time in the Windows user default locale
 * through GetDateFormat and GetTimeFormat. Each method copies the DateTime into a SystemTime
 * struct, passes it by reference with a 64-character buffer, and returns the buffer text when the
 * call reports success. When the call fails or throws, it falls back to .NET formatting with the
 * current culture, applied to the value converted to local time.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Dorbefen.FlexProfiles.ManagementConsole {
    /// <summary>
    /// Gets date and time formats. Doesn't rely in CurrentCulture. Instead, it uses LOCALE_USER_DEFAULT
    /// </summary>
    class G11nHelper {
        /// <summary>
        /// Field order and ushort width must match the Win32 SYSTEMTIME layout, since the struct is
        /// marshaled sequentially by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SystemTime {
            public ushort year;
            public ushort month;
            public ushort weekday;
            public ushort day;
            public ushort hour;
            public ushort minute;
            public ushort second;
            public ushort millisecond;

            /// <summary>
            /// Copies the fields as given; no time zone conversion happens here, unlike in the
            /// fallback paths.
            /// </summary>
            public SystemTime(DateTime dt) {
                this.year = (ushort)dt.Year;
                this.month = (ushort)dt.Month;
                // DayOfWeek numbers Sunday as 0, the same convention SYSTEMTIME uses.
                this.weekday = (ushort)dt.DayOfWeek;
                this.day = (ushort)dt.Day;
                this.hour = (ushort)dt.Hour;
                this.minute = (ushort)dt.Minute;
                this.second = (ushort)dt.Second;
                this.millisecond = (ushort)dt.Millisecond;
            }
        }

        //https://learn.microsoft.com/windows/win32/intl/locale-identifier-constants-and-strings
        const UInt32 LOCALE_USER_DEFAULT = 0x0400;

        // https://learn.microsoft.com/windows/win32/api/winnls/nf-winnls-getdateformata
        const UInt32 DATE_SHORTDATE = 1;
        const UInt32 DATE_AUTOLAYOUT = 0x40;

        // // http://msdn.microsoft.com/en-us/library/windows/desktop/dd318086.aspx
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError=true)]
        static extern int GetDateFormat(uint locale, uint dwFlags, ref SystemTime lpDate, [MarshalAs(UnmanagedType.LPWStr)] String format, StringBuilder lpDateStr, int cchDate);
        
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int GetTimeFormat(uint locale, uint dwFlags, ref SystemTime lpTime, [MarshalAs(UnmanagedType.LPWStr)] String format, StringBuilder lpTimeStr, int cchTime);

        public static String FormatShortDate(DateTime dt) {
            //https://learn.microsoft.com/windows/win32/api/winnls/nf-winnls-getdateformata
            try {
                SystemTime time = new SystemTime(dt);
                StringBuilder result = new StringBuilder(64);

                // A null format lets Windows use the locale's own short date pattern; the return
                // value counts characters written, and 0 means failure, such as a buffer too
                // small.
                int cch = GetDateFormat(LOCALE_USER_DEFAULT, DATE_SHORTDATE | DATE_AUTOLAYOUT, ref time, null, result, result.Capacity);
                if(cch > 0) {
                    return result.ToString();
                }
            } catch(Exception) {
                //ignore
            }
            // Reached after a zero result or an exception, e.g. when kernel32 cannot be loaded.
            return String.Format(CultureInfo.CurrentCulture, "{0:d}", dt.ToLocalTime());
        }

        public static String FormatLongTime(DateTime dt) {
            try {
                SystemTime time = new SystemTime(dt);
                StringBuilder result = new StringBuilder(64);
                //params: https://learn.microsoft.com/windows/win32/api/winnls/nf-winnls-gettimeformata
                int cch = GetTimeFormat(LOCALE_USER_DEFAULT, /*TIME_LONGTIME*/0, ref time, null, result, result.Capacity);
                // Flags of 0 request the locale's full time format, including seconds; a positive
                // count means the buffer holds the text.
                if(cch > 0) {
                    return result.ToString();
                }
            } catch(Exception) {
                //ignore
            }
            return String.Format(CultureInfo.CurrentCulture, "{0:T}", dt.ToLocalTime());
        }
    }
}
