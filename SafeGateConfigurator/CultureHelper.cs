/*
 * Chooses and applies the UI culture at startup, and maps the current UI language to a help-file
 * suffix. Two tables keyed by two-letter language code drive both tasks, with en-US as the
 * fallback for any code they lack. InitializeCulture reads the saved setting and, on first run,
 * uses the operating system language instead. It stores that first-run choice through
 * UpdateCulture, so later runs take the saved value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Globalization;
using System.Threading;
using Configurator.Properties;
using System.Windows.Markup;

namespace SafeGateConfigurator
{
    public static class CultureHelper
    {
        /// <summary>
        /// Fallback for any language code with no entry; only its two-letter code "en" is read, as
        /// a key into the tables.
        /// </summary>
        private static CultureInfo defaultCulture = new CultureInfo("en-US");
        private static Dictionary<string, CultureInfo> supportedCultures = new Dictionary<string, CultureInfo>();
        private static Dictionary<string, string> helpPostfixMappings = new Dictionary<string, string>();        

        /// <summary>
        /// Sets only the thread UI culture, not CurrentCulture, and saves the choice so the next
        /// InitializeCulture takes the saved-setting branch.
        /// </summary>
        public static void UpdateCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;

            Settings.Default.UICulture = culture;
            Settings.Default.Save();
        }

        static CultureHelper()
        {
            supportedCultures.Add("it", new CultureInfo("it-IT"));
            supportedCultures.Add("en", new CultureInfo("en-US"));
            supportedCultures.Add("fr", new CultureInfo("fr-FR"));
            supportedCultures.Add("es", new CultureInfo("es-ES"));
            supportedCultures.Add("de", new CultureInfo("de-DE"));
            supportedCultures.Add("pt", new CultureInfo("pt-PT"));
            supportedCultures.Add("ru", new CultureInfo("ru-RU"));
            supportedCultures.Add("ja", new CultureInfo("ja-JP"));
            supportedCultures.Add("zh", new CultureInfo("zh-CN"));

            helpPostfixMappings.Add("it", "ITA");
            helpPostfixMappings.Add("en", "ENG");
            helpPostfixMappings.Add("fr", "FRA");
            helpPostfixMappings.Add("es", "ESP");
            helpPostfixMappings.Add("de", "DEU");
            helpPostfixMappings.Add("pt", "POR");
            helpPostfixMappings.Add("ru", "RUS");
            helpPostfixMappings.Add("ja", "JPN");
            helpPostfixMappings.Add("zh", "CHI");
        }

        public static string GetHelpFileCulturePostFix()
        {
            // Example: a thread UI culture of de-CH gives "de" and so "DEU"; ko-KR gives "ko",
            // which is absent, so the en-US fallback yields "ENG".
            if (helpPostfixMappings.ContainsKey(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName))
            {
                return helpPostfixMappings[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName];
            }
            else
            {
                return helpPostfixMappings[defaultCulture.TwoLetterISOLanguageName];
            }
        }

        public static IEnumerable<CultureInfo> GetSupportedCultures()
        {
            return supportedCultures.Values;
        }



        public static void InitializeCulture()
        {
            CultureInfo settingsCultureInfo = Settings.Default.UICulture;
            CultureInfo systemCultureInfo = CultureInfo.CurrentUICulture;

            // A stored culture with the invariant LCID counts as no saved choice. Example: an OS
            // culture of pt-BR gives "pt", so pt-PT is applied and saved; sv-SE has no entry, so
            // en-US is applied and saved.
            if (settingsCultureInfo.LCID == CultureInfo.InvariantCulture.LCID)  //invariant culture => first run => load culture from operating system 
            {
                if (supportedCultures.ContainsKey(systemCultureInfo.TwoLetterISOLanguageName))
                {
                    // operating systems culture is supported, load system culture
                    UpdateCulture(supportedCultures[systemCultureInfo.TwoLetterISOLanguageName]);
                }
                else
                {
                    // operating systems culture is not supported, load default culture
                    UpdateCulture(supportedCultures[defaultCulture.TwoLetterISOLanguageName]);
                }
            }
            else  //not the first run => there was a user selected culture => load users selected culture
            {
                // A saved culture is applied as stored, even one outside the supported table, and
                // is not saved again.
                Thread.CurrentThread.CurrentUICulture = settingsCultureInfo;
            }

            // this ensures decimal points instead of comma seperators with locales
            // where "," is common decimal points
            XmlLanguage lang = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.Name);
            // The language comes from the thread CurrentCulture, which this class never changes.
            // Overriding FrameworkElement metadata a second time throws, so this method must run
            // only once per process.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement), new FrameworkPropertyMetadata(lang));
        }
    }
}
