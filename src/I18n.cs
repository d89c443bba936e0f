using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace SelveNex
{
    /// <summary>
    /// Implements internationalization using the resx resource management system and the Control.Text property.
    /// </summary>
    public class I18n
    {
        private static string ResourceBaseName = typeof(I18n).Namespace + ".Resources.Locale";

        /// <summary>
        /// Lazy defers creating the ResourceManager until the first GetText call.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(
            () => new ResourceManager(I18n.ResourceBaseName, typeof(I18n).GetTypeInfo().Assembly));

        /// <summary>
        /// Gets the list of supported cultures.
        /// </summary>
        public static List<CultureInfo> SupportedCultures = new List<CultureInfo> { new CultureInfo("en"), new CultureInfo("de") };

        /// <summary>
        /// Gets the culture info being used to provide the localized strings.
        /// </summary>
        public static CultureInfo CurrentCultureInfo = GetDefaultCultureInfo();

        /// <summary>
        /// Sets the culture which will be used to provide localization strings.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the SupportedCultures list contains a CultureInfo with this TwoLetterISOLanguageName, it is used.
        /// Otherwise the InstalledUICulture is used instead.
        /// </para>
        /// </remarks>
        /// <param name="language">The TwoLetterISOLanguageName of the culture.</param>
        public static void SetLanguage(string language)
        {
            // Matching is by exact TwoLetterISOLanguageName, so "de" matches but "de-DE" or "DE"
            // do not and fall back to the installed UI culture.
            var cultureInfo = SupportedCultures.FirstOrDefault(ci => ci.TwoLetterISOLanguageName == language);
            if (cultureInfo == null)
                cultureInfo = CultureInfo.InstalledUICulture;
            SetLanguage(cultureInfo);
        }

        /// <summary>
        /// Sets the culture which will be used to provide localization strings.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the culture is in the SupportedCultures list then it is used as the CurrentCulture. If not, then the
        /// InstalledUICulture is used instead.
        /// </para>
        /// <para>
        /// Sets the Thread.CurrentUICulture, Thread.CurrentCulture, DefaultThreadCurrentUICulture and
        /// DefaultThreadCurrentCulture.
        /// </para>
        /// </remarks>
        /// <param name="cultureInfo">The culture to set.</param>
        public static void SetLanguage(CultureInfo cultureInfo)
        {
            // The comparison uses CultureInfo equality, so a new CultureInfo("de") also matches
            // the listed "de" entry.
            if (SupportedCultures.Any(ci => ci.Equals(cultureInfo)))
            {
                CurrentCultureInfo = cultureInfo;
            }
            else
            {
                CurrentCultureInfo = CultureInfo.InstalledUICulture;
            }
            // Setting both the thread and the default thread cultures makes threads started later
            // use the same language as the current one.
            Thread.CurrentThread.CurrentUICulture = CurrentCultureInfo;
            Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = CurrentCultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = CurrentCultureInfo;
        }

        /// <summary>
        /// Gets a string from the associated resource file with the requested id.
        /// </summary>
        /// <param name="resourceId">Key to look up.</param>
        public static string GetText(string resourceId)
        {
            if (resourceId == null) return "";
            // A missing key returns the key itself, so untranslated texts stay visible instead of
            // turning blank.
            return resmgr.Value.GetString(resourceId, CurrentCultureInfo) ?? resourceId;
        }

        /// <summary>
        /// Gets a formatted text from the Resources using the provided arguments.
        /// </summary>
        public static string GetTextFormat(string resourceId, params object[] args)
        {
            var text = GetText(resourceId);

            // Text containing braces that are not format placeholders makes string.Format throw.
            return string.Format(text, args);
        }

        /// <summary>
        /// Gets the default culture by using the InstalledUICulture and checking if it is supported. If not, it returns
        /// the "en" culture.
        /// </summary>
        private static CultureInfo GetDefaultCultureInfo()
        {
            var osCulture = CultureInfo.InstalledUICulture;
            var defaultCulture = SupportedCultures.FirstOrDefault(x => x.TwoLetterISOLanguageName == osCulture.TwoLetterISOLanguageName);
            // Any OS language outside the supported list falls back to English.
            if (defaultCulture == null)
                defaultCulture = new CultureInfo("en");

            return defaultCulture;
        }

        /// <summary>
        /// Gets the localized resource for a text starting with "I18N"; other texts are returned unchanged and null
        /// yields an empty string.
        /// </summary>
        public static string Localize(string text)
        {
            if (text == null) return "";
            // Only texts prefixed "I18N" are treated as resource keys; all other control texts are
            // left as they are.
            if (text.StartsWith("I18N"))
                return GetText(text);

            return text;
        }

        /// <summary>
        /// Recursively sets all control texts and descendents to the values of the localized resources.
        /// </summary>
        public static void Localize(Control control)
        {
            control.Text = Localize(control.Text);
            // Recursion covers nested containers, so calling this once on a form localizes every
            // child control.
            if (control.HasChildren)
                foreach (var child in control.Controls.OfType<Control>())
                    Localize(child);
        }
    }
}
