// Stand-in for the updater library's plain types, which no registry here serves: only the
// members the updater program calls.
using System.Collections.Generic;
using NetSparkleUpdater.Enums;

namespace NetSparkleUpdater
{
    /// <summary>
    /// One enclosure of the feed: the package's version, where it is and its Ed25519 signature.
    /// </summary>
    public class AppCastItem
    {
        public string Version { get; set; }
        public string DownloadLink { get; set; }
        public string DownloadSignature { get; set; }
    }

    public class UpdateInfo
    {
        public UpdateStatus Status { get; set; }

        /// <summary>
        /// The items newer than the installed program, newest first.
        /// </summary>
        public List<AppCastItem> Updates { get; set; }
    }
}

namespace NetSparkleUpdater.Enums
{
    public enum UpdateStatus { UpdateAvailable, UpdateNotAvailable, CouldNotDetermine }

    public enum UserInteractionMode { DownloadAndInstall }

    public enum SecurityMode { Strict }
}

namespace NetSparkleUpdater.Events
{
    public class ItemDownloadProgressEventArgs
    {
        public ItemDownloadProgressEventArgs(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }

        public int ProgressPercentage { get; }
    }
}

namespace NetSparkleUpdater.Interfaces
{
    public interface ISignatureVerifier
    {
        /// <summary>
        /// True when signature (base64) is a valid signature of data.
        /// </summary>
        bool VerifySignature(string signature, byte[] data);
    }

    public interface IUIFactory
    {
    }
}
