/*
 * Formats a DateTime as a short date or a long time string in the Windows user-default locale
 * through kernel32. When the native call fails or throws, it falls back to .NET culture
 * formatting. Both formatters copy the value into a SYSTEMTIME-shaped struct and pass a
 * 64-character buffer.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
  internal class G11nHelper
  {
    private const uint LOCALE_USER_DEFAULT = 1024;
    private const uint DATE_SHORTDATE = 1;
    private const uint DATE_AUTOLAYOUT = 64 /* 0x40 */;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int GetDateFormat(
      uint locale,
      uint dwFlags,
      ref G11nHelper.SystemTime lpDate,
      string format,
      StringBuilder lpDateStr,
      int cchDate);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int GetTimeFormat(
      uint locale,
      uint dwFlags,
      ref G11nHelper.SystemTime lpTime,
      string format,
      StringBuilder lpTimeStr,
      int cchTime);

    public static string FormatShortDate(DateTime dt)
    {
      try
      {
        G11nHelper.SystemTime lpDate = new G11nHelper.SystemTime(dt);
        StringBuilder lpDateStr = new StringBuilder(64);
        // 1024 is LOCALE_USER_DEFAULT and 65 is DATE_SHORTDATE | DATE_AUTOLAYOUT (1 + 64). A zero
        // return means failure, for example a result longer than the buffer, and drops to the
        // fallback.
        if (G11nHelper.GetDateFormat(1024U, 65U, ref lpDate, (string) null, lpDateStr, lpDateStr.Capacity) != 0)
          return lpDateStr.ToString();
      }
      catch (Exception ex)
      {
      }
      // The fallback converts to local time first, whereas the native path formats dt's fields
      // unchanged.
      return string.Format((IFormatProvider) CultureInfo.CurrentCulture, "{0:d}", (object) dt.ToLocalTime());
    }

    public static string FormatLongTime(DateTime dt)
    {
      try
      {
        G11nHelper.SystemTime lpTime = new G11nHelper.SystemTime(dt);
        StringBuilder lpTimeStr = new StringBuilder(64);
        // Flags of 0 and a null format use the locale's own time format.
        if (G11nHelper.GetTimeFormat(1024U, 0U, ref lpTime, (string) null, lpTimeStr, lpTimeStr.Capacity) != 0)
          return lpTimeStr.ToString();
      }
      catch (Exception ex)
      {
      }
      return string.Format((IFormatProvider) CultureInfo.CurrentCulture, "{0:T}", (object) dt.ToLocalTime());
    }

    /// <summary>
    /// The field order and ushort sizes follow the Win32 SYSTEMTIME layout, which sequential layout
    /// keeps intact for marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct SystemTime
    {
      public ushort year;
      public ushort month;
      public ushort weekday;
      public ushort day;
      public ushort hour;
      public ushort minute;
      public ushort second;
      public ushort millisecond;

      public SystemTime(DateTime dt)
      {
        this.year = (ushort) dt.Year;
        this.month = (ushort) dt.Month;
        // DayOfWeek counts from Sunday as 0, which matches SYSTEMTIME's day-of-week numbering.
        this.weekday = (ushort) dt.DayOfWeek;
        this.day = (ushort) dt.Day;
        this.hour = (ushort) dt.Hour;
        this.minute = (ushort) dt.Minute;
        this.second = (ushort) dt.Second;
        this.millisecond = (ushort) dt.Millisecond;
      }
    }
  }
}
