// Stand-in for the updater library's SparkleUpdater, which no registry here serves: only the
// members the updater program calls. It checks a signed RSS feed and downloads a signed package;
// installing is left to the program. Its events reach the caller on the caller's thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater
{
    public class SparkleUpdater
    {
        private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";
        private readonly string _appcastUrl;
        private readonly ISignatureVerifier _signatureVerifier;
        private readonly string _referenceAssembly;

        public SparkleUpdater(string appcastUrl, ISignatureVerifier signatureVerifier, string referenceAssembly)
        {
            _appcastUrl = appcastUrl;
            _signatureVerifier = signatureVerifier;
            _referenceAssembly = referenceAssembly;
        }

        public event Action<AppCastItem, string> DownloadFinished;
        public event Action<object, UpdateStatus> UpdateCheckFinished;
        public event Action<AppCastItem, string, Exception> DownloadHadError;
        public event Action<object, AppCastItem, ItemDownloadProgressEventArgs> DownloadMadeProgress;
        public event Action CloseApplication;

        public IUIFactory UIFactory { get; set; }
        public bool ShowsUIOnMainThread { get; set; }
        public string TmpDownloadFilePath { get; set; }
        public UserInteractionMode UserInteractionMode { get; set; }
        public bool RelaunchAfterUpdate { get; set; }

        public SecurityProtocolType SecurityProtocolType
        {
            get { return ServicePointManager.SecurityProtocol; }
            set { ServicePointManager.SecurityProtocol = value; }
        }

        /// <summary>
        /// Reads the feed and its signature; the items newer than the reference assembly's file
        /// version are the updates. A feed that can't be fetched, read or verified gives
        /// CouldNotDetermine.
        /// </summary>
        public async Task<UpdateInfo> CheckForUpdatesQuietly()
        {
            var info = new UpdateInfo { Status = UpdateStatus.CouldNotDetermine, Updates = new List<AppCastItem>() };
            try
            {
                using (var client = new WebClient())
                {
                    byte[] feed = await client.DownloadDataTaskAsync(_appcastUrl);
                    string signature = await client.DownloadStringTaskAsync(_appcastUrl + ".signature");
                    if (_signatureVerifier.VerifySignature(signature, feed))
                    {
                        var installed = FileVersionInfo.GetVersionInfo(_referenceAssembly);
                        var current = new Version(installed.FileMajorPart, installed.FileMinorPart, installed.FileBuildPart, installed.FilePrivatePart);
                        info.Updates = ReadItems(feed)
                            .Where(item => new Version(item.Version) > current)
                            .OrderByDescending(item => new Version(item.Version))
                            .ToList();
                        info.Status = info.Updates.Count > 0 ? UpdateStatus.UpdateAvailable : UpdateStatus.UpdateNotAvailable;
                    }
                }
            }
            catch (Exception)
            {
                // The status stays CouldNotDetermine, with no updates.
            }
            UpdateCheckFinished?.Invoke(this, info.Status);
            return info;
        }

        private static IEnumerable<AppCastItem> ReadItems(byte[] feed)
        {
            return XDocument.Load(new MemoryStream(feed))
                .Descendants("item")
                .Select(item => item.Element("enclosure"))
                .Where(enclosure => enclosure != null)
                .Select(enclosure => new AppCastItem
                {
                    Version = (string)enclosure.Attribute(Sparkle + "version"),
                    DownloadLink = (string)enclosure.Attribute("url"),
                    DownloadSignature = (string)enclosure.Attribute(Sparkle + "signature")
                })
                .ToList();
        }

        /// <summary>
        /// Downloads the item into TmpDownloadFilePath and checks its signature: DownloadFinished
        /// for a valid package, DownloadHadError for a failed download or a bad signature.
        /// </summary>
        public async Task InitAndBeginDownload(AppCastItem item)
        {
            string path = Path.Combine(TmpDownloadFilePath, Path.GetFileName(new Uri(item.DownloadLink).LocalPath));
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadProgressChanged += (sender, e) =>
                        DownloadMadeProgress?.Invoke(this, item, new ItemDownloadProgressEventArgs(e.ProgressPercentage));
                    await client.DownloadFileTaskAsync(item.DownloadLink, path);
                }
                if (!_signatureVerifier.VerifySignature(item.DownloadSignature, File.ReadAllBytes(path)))
                {
                    throw new InvalidDataException("The package's signature is not valid: " + path);
                }
            }
            catch (Exception exception)
            {
                DownloadHadError?.Invoke(item, path, exception);
                return;
            }
            DownloadFinished?.Invoke(item, path);
        }

        public Task QuitApplication()
        {
            CloseApplication?.Invoke();
            return Task.CompletedTask;
        }
    }
}
