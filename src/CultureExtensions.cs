/*
 * Reads the Windows user's configured nation through kernel32 calls and returns that nation's
 * friendly name, localized to the user's default locale.
 */
using System;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;
namespace WDUtilities
{
    public static class CultureExtensions
    {
        private const int GEO_FRIENDLYNAME = 8; // Retrieves the localized name of the nation.
        private enum GeoClass
        {
            /// <summary>
            /// Nation asks GetUserGeoID for the country-level geo ID rather than a wider region.
            /// </summary>
            Nation = 16
            , Region = 14
        }

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetUserGeoID(GeoClass geoClass);

        [DllImport("kernel32.dll")]
        private static extern int GetUserDefaultLCID();

        [DllImport("kernel32.dll")]
        private static extern int GetGeoInfo(int geoid, int geoType, StringBuilder lpGeoData, int cchData, int langid);

        public static bool IsChinese(this CultureInfo culture)
        {
            GetMachineCurrentLocation();

            return false;
        }

        public static string GetMachineCurrentLocation()
        {
            // The geo ID comes from the user's location setting, not from the CultureInfo.
            var iGeoIdForNation = GetUserGeoID(GeoClass.Nation);
            // The user's locale ID is passed as langid, so the name comes back in that language.
            var iLangIdForUserInterface = GetUserDefaultLCID();
            StringBuilder mNationStringBuilder = new StringBuilder(100);
            // Passing Capacity as cchData caps the characters GetGeoInfo writes at 100.
            GetGeoInfo(iGeoIdForNation,GEO_FRIENDLYNAME, mNationStringBuilder, mNationStringBuilder.Capacity, iLangIdForUserInterface);
            return mNationStringBuilder.ToString().Trim();            
        }

    }
}
