/*
 * Stores three user preferences (metric units, user name, dark theme) through the cross-platform
 * settings plugin. Each property reads or writes its own key on every access, so this object
 * caches no value.
 */
using Plugin.Settings.Abstractions;
using ValmeRia.Models.iCentral;

namespace ValmeRia.Services
{
    public class CrossSettingsManager : ICrossSettingsManager
    {
        private const string IsMetricKey = "isMetric_key";
        private const string UserNameKey = "userName";
        private const string IsDarkModeEnabledKey = "isDarkModeEnabled_key";

        public bool IsMetric
        {
            get => AppSettings.GetValueOrDefault(IsMetricKey, false);
            set => AppSettings.AddOrUpdateValue(IsMetricKey, value);
        }

        public string UserName
        {
            get => AppSettings.GetValueOrDefault(UserNameKey, string.Empty);
            set => AppSettings.AddOrUpdateValue(UserNameKey, value);
        }

        public bool IsDarkThemeEnabled
        {
            get => AppSettings.GetValueOrDefault(IsDarkModeEnabledKey, false);
            set => AppSettings.AddOrUpdateValue(IsDarkModeEnabledKey, value);
        }

        /// <summary>
        /// The settings store is looked up on each use rather than stored in a field. A key that
        /// was never written reads back as false or as an empty string.
        /// </summary>
        private ISettings AppSettings => Plugin.Settings.CrossSettings.Current;
    }
}
