/*
 * Checks the appSettings helper against the test project's config file. It reads one configured
 * key and one missing key, then adds and updates a key under a random name and confirms each write
 * by reopening the saved file.
 */
namespace Dorbevio.API.Utilities.Utility.Tests
{
    using System;
    using System.Configuration;
    using Dorbevio.API.Utilities.Utility.AppSettings;
    using Xunit;

    public class AppSettingsTests
    {
        [Fact]
        public void GetReadsTheConfigAndGivesEmptyForMissingKey()
        {
            Assert.Equal("configured", AppSettingsHelper.GetAppSetting("ConfiguredKey"));
            // A missing key comes back as the empty string rather than null or an exception.
            Assert.Equal(string.Empty, AppSettingsHelper.GetAppSetting("MissingKey"));
        }

        [Fact]
        public void AddAndUpdateWriteTheConfig()
        {
            // Mono's RefreshSection does not reload, so the written file is opened again.
            var key = "Key" + Guid.NewGuid().ToString("N");

            AppSettingsHelper.AddAppSetting(key, "added");
            Assert.Equal("added", OpenConfig().AppSettings.Settings[key].Value);

            AppSettingsHelper.UpdateAppSetting(key, "updated");
            var config = OpenConfig();
            Assert.Equal("updated", config.AppSettings.Settings[key].Value);

            // Removes the random key again so repeated runs do not pile entries into the config
            // file. The cleanup is not reached if an assertion above fails.
            config.AppSettings.Settings.Remove(key);
            config.Save(ConfigurationSaveMode.Modified);
        }

        private static Configuration OpenConfig()
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }
    }
}
