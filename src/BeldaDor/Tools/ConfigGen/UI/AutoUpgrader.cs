/*
 * Checks for and applies updates to the tool itself, using an upgrade.xml file that describes a
 * version. GetNewerVersion reads the local upgrade.xml from the application base directory and the
 * remote one from the update site, and returns the remote description when an update applies.
 * Upgrade then either rewrites only the local upgrade.xml or first downloads core.zip and extracts
 * it into the "core" folder. Every failure is logged to ConfigGen.log before it is rethrown or
 * wrapped, so callers must handle exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Ionic.Zip;
using System.Text;
using BeldaDor.Tools.ConfigGen.Core;

namespace BeldaDor.Tools.ConfigGen.UI
{
    public static class AutoUpgrader
    {
        /// <summary>
        /// Returns the remote UpgradeInfo when an upgrade applies, or null when there is nothing to
        /// do. The URL falls back to Consts.UpdateSiteUrl when blank, and null is returned if both
        /// are blank. With forced set, the remote info is returned even when its version matches
        /// the local one.
        /// </summary>
        public static UpgradeInfo GetNewerVersion(string url = null, bool forced = false)
        {
            UpgradeInfo current = null;

            Logger.Debug("Begin GetNewerVersion...");

            var upgradeXml = "upgrade.xml";
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, upgradeXml);
            try
            {
                using (var reader = File.OpenRead(path))
                {
                    current = new XmlSerializer(typeof(UpgradeInfo)).Deserialize(reader) as UpgradeInfo;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to parse upgrade.xml: " + ex);
                // The local file is read before any URL is looked at, so a missing or unreadable
                // upgrade.xml makes the check throw even when no update site is configured.
                throw;
            }

            if (string.IsNullOrWhiteSpace(url))
            {
                url = Consts.UpdateSiteUrl;
            }

            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            try
            {
                // Trailing slashes are trimmed so exactly one slash joins the site base and the
                // file name.
                var upurl = url.TrimEnd('/') + "/" + upgradeXml;
                UpgradeInfo upgrade;
                using (var stream = WebRequest.Create(upurl).GetResponse().GetResponseStream())
                {
                    upgrade = new XmlSerializer(typeof(UpgradeInfo)).Deserialize(stream) as UpgradeInfo;
                }

                // Versions are compared as plain strings for equality only, so any remote Version
                // that differs, older or newer, is treated as an upgrade.
                if (!forced && upgrade.Version == current.Version)
                {
                    Logger.Debug("No need to upgrade: {0} = {1}", upgrade.Version, current.Version);
                    return null;
                }

                Logger.Debug("New version {0} got.", upgrade.Version);
                return upgrade;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to get upgrade package: " + ex);
                throw;
            }
        }

        public static int Upgrade(string url = null, bool forced = false)
        {
            var upgrade = GetNewerVersion(url, forced);
            if (upgrade == null)
            {
                return 0;
            }

            // GetNewerVersion resolved the fallback URL only for its own copy of the string, so
            // the same fallback is repeated here to build the core.zip address.
            if (string.IsNullOrWhiteSpace(url))
            {
                url = Consts.UpdateSiteUrl;
            }

            if (string.IsNullOrWhiteSpace(url))
            {
                return 0;
            }

            // A "Config" update (case-insensitive) has no package to download, so only the local
            // upgrade.xml is replaced with the remote description.
            if (upgrade.UpdateType.Equals("Config", StringComparison.CurrentCultureIgnoreCase))
            {
                UpdateXmlFile(upgrade);
                return 1;
            }

            try
            {
                // download from site
                var corezipu = url.TrimEnd('/') + "/core.zip";
                var corefold = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "core");
                var corezip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "core.zip");

                // The package is downloaded next to the executable and extracted before
                // upgrade.xml is rewritten. If the download or extraction fails, the old version
                // stays recorded and the next check offers the upgrade again.
                using (var client = new WebClient())
                {
                    client.DownloadFile(corezipu, corezip);
                }

                // unzip
                Unzip(corezip, corefold);

                Logger.Debug("Unzip upgrade package OK!");

                // update upgrade.xml
                UpdateXmlFile(upgrade);

                Logger.Debug("Update upgrade.xml OK!");

                return 1;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to upgrade: " + ex);
                throw new Exception("ConfigGen升级失败，请重试或手动从以下地址下载更新：" + url, ex);
            }
        }

        private static void UpdateXmlFile(UpgradeInfo upgrade)
        {
            // update upgrade.xml
            try
            {
                var upfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upgrade.xml");
                using (var writer = new StreamWriter(upfile, false, Encoding.UTF8))
                {
                    // An empty prefix mapped to an empty namespace stops XmlSerializer from adding
                    // the default xsi and xsd namespace declarations to the root element.
                    var ns = new XmlSerializerNamespaces();
                    ns.Add("", "");
                    new XmlSerializer(typeof(UpgradeInfo)).Serialize(writer, upgrade, ns);
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to UpdateXmlFile: " + ex);
                throw;
            }

        }

        private static void Unzip(string zipFile, string folder)
        {
            try
            {
                // Entry names are decoded as gb2312, and the same encoding is used as the
                // alternate where needed. Existing files in the target folder are overwritten
                // without prompting.
                using (var zip = new ZipFile(zipFile, Encoding.GetEncoding("gb2312")))
                {
                    zip.AlternateEncoding = Encoding.GetEncoding("gb2312");
                    zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                    zip.ExtractAll(folder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to Unzip upgrade package: " + ex);
                throw;
            }
        }
    }
}
