namespace Dorbevio.API.Utilities.Utility.AppSettings
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Provides static methods for configuration files.
    /// </summary>
    public static class AppSettingsHelper
    {
        /// <summary>
        /// Updates an AppSetting key in the current configuration.
        /// </summary>
        /// <param name="key">The key of the setting to update.</param>
        /// <param name="value">The vAlue to update the setting to.</param>
        public static void UpdateAppSetting(string key, string value)
        {
            // Remove before Add because Settings.Add throws when the key already exists; Remove
            // does nothing when the key is absent, so this works for both new and existing keys.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
            // Modified mode writes only the changed settings back to the executable's config file.
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, later ConfigurationManager reads in this process would still
            // return the cached value.
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Adds a new AppSetting key in the current configuration.
        /// </summary>
        /// <param name="key">The key of the setting to add.</param>
        /// <param name="value">The vAlue to add the setting to.</param>
        public static void AddAppSetting(string key, string value)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // This throws if the key already exists; use UpdateAppSetting to overwrite.
            config.AppSettings.Settings.Add(key, value);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Gets the value for an existing AppSetting key in the current configuration.
        /// </summary>
        /// <param name="key">The key of the setting to get the value of.</param>
        /// <returns>
        /// <see cref="string"/> value of the setting with the specified key.
        /// </returns>
        public static string GetAppSetting(string key)
        {
            // Returns an empty string when the key is missing or its value cannot be read as a
            // string, so callers cannot tell a missing key from an empty value.
            string result;
            var settings = new AppSettingsReader();
            try
            {
                result = (string)settings.GetValue(key, typeof(string));
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }
    }
}
