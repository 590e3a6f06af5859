/*
 * Checks that src/MHFNCV/App.config gives a non-empty value to each key named by a public static
 * field of APPConfigKey, and that its TargetFolder, taken relative to the repository root found by
 * walking up from the test's base directory, holds a file matching TargetPattern.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace MHFNCV.Tests
{
    public class AppConfigTests
    {
        [Fact]
        public void AppConfig_HoldsEveryKeyAndATargetFolderWithALogFile()
        {
            // The program is started from the repository's root, which TargetFolder is relative to.
            DirectoryInfo root = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "src", "MHFNCV", "App.config")))
            {
                root = root.Parent;
            }
            // A repeated key attribute would make ToDictionary throw.
            var settings = XDocument.Load(Path.Combine(root.FullName, "src", "MHFNCV", "App.config"))
                .Descendants("add")
                .ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));

            // Adding a constant to APPConfigKey therefore requires a matching add entry.
            foreach (FieldInfo field in typeof(APPConfigKey).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string key = (string)field.GetValue(null);
                Assert.True(settings.ContainsKey(key) && settings[key].Length > 0, "no value for " + key);
            }

            string folder = Path.Combine(root.FullName, settings[APPConfigKey.TARGET_FOLDER]);
            Assert.True(File.Exists(LogFileAccess.GetTargetFilePath(folder, settings[APPConfigKey.TARGET_PATTERN])));
        }
    }
}
