/*
 * Checks LocaleMgr.LoadLocale and LookupString against the shipped WDUtilities.tmx and against a
 * small TMX written beside the test assembly. In that file each tuid resolves to the UI language's
 * text, or else to the header's source language.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using WDLocale;
using Xunit;

namespace WDUtilities.Tests
{
    public class LocaleMgrTests
    {
        [Fact]
        public void LoadsTheConvertersStrings()
        {
            // The key and file name that TimeRemainingConverter's static constructor passes.
            LocaleMgr.LoadLocale("WDUtilities", "WDUtilities", "WDUtilities.tmx");

            Assert.Equal("hours", LocaleMgr.Instance.LookupString("HOURS_txt", "WDUtilities"));
            // With 26 and "hours" the format must give "26 hours", so it takes the count as {0}
            // and the unit as {1}.
            Assert.Equal("26 hours", string.Format(LocaleMgr.Instance.LookupString("TIME_REMAINING_FORMAT_txt", "WDUtilities"), 26, "hours"));
            // These texts are only checked to exist and be non-empty, so a missing tuid or an
            // empty seg fails, with the tuid as the failure message.
            foreach (var tuid in new[] { "TIME_REMAINING_COMBINATION_FORMAT_txt", "HOUR_txt", "MINUTES_txt", "MINUTE_txt", "SECONDS_txt", "SECOND_txt", "CALCULATING_txt" })
            {
                Assert.False(string.IsNullOrEmpty(LocaleMgr.Instance.LookupString(tuid, "WDUtilities")), tuid);
            }
        }

        [Fact]
        public void TakesUILanguageElseSourceLanguage()
        {
            string folder = Path.GetDirectoryName(typeof(LocaleMgr).Assembly.Location);
            // The file goes next to the assembly because LoadLocale reads only from that folder.
            // YES_txt lists de before en-US and NO_txt lists en-US before fr-FR, so both orders
            // are covered.
            File.WriteAllText(Path.Combine(folder, "Languages.tmx"),
                "<tmx version=\"1.4\"><header srclang=\"en-US\" /><body>" +
                "<tu tuid=\"YES_txt\"><tuv xml:lang=\"de\"><seg>Ja</seg></tuv><tuv xml:lang=\"en-US\"><seg>Yes</seg></tuv></tu>" +
                "<tu tuid=\"NO_txt\"><tuv xml:lang=\"en-US\"><seg>No</seg></tuv><tuv xml:lang=\"fr-FR\"><seg>Non</seg></tuv></tu>" +
                "</body></tmx>");
            // LoadLocale reads CultureInfo.CurrentUICulture, so the culture is saved and restored
            // in finally to keep it from leaking into other tests.
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // de-AT matches no tuv by its full name, so YES_txt is found through the
                // two-letter name de. NO_txt has no German entry and falls back to the en-US
                // source text.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-AT");
                LocaleMgr.LoadLocale("German", "German", "Languages.tmx");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                // fr-FR matches NO_txt in full. YES_txt has no French entry and keeps the en-US
                // source text.
                LocaleMgr.LoadLocale("French", "French", "Languages.tmx");
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }

            Assert.Equal("Ja", LocaleMgr.Instance.LookupString("YES_txt", "German"));
            Assert.Equal("No", LocaleMgr.Instance.LookupString("NO_txt", "German"));
            Assert.Equal("Yes", LocaleMgr.Instance.LookupString("YES_txt", "French"));
            Assert.Equal("Non", LocaleMgr.Instance.LookupString("NO_txt", "French"));
            // Null comes back both for an unknown tuid in a loaded table and for a key never
            // loaded.
            Assert.Null(LocaleMgr.Instance.LookupString("MAYBE_txt", "French"));
            Assert.Null(LocaleMgr.Instance.LookupString("YES_txt", "Spanish"));
        }
    }
}
