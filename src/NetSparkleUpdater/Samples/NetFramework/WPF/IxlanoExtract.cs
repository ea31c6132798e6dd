/*
 * Unpacks the extraction helper from a zip beside the application into the IxlanoExtractUpdate
 * subfolder.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace NetSparkleUpdater.Samples.NetFramework.WPF
{
    public static class IxlanoExtract
    {
        public static void GetFile()
        {
            var filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IxlanoExtractUpdate", "IxlanoUpdateExtract.exe");
            var ExtractFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IxlanoUpdateExtract.zip");
            // Extraction runs only when the helper executable is missing, since ExtractToDirectory
            // throws on files that already exist.
            if (!File.Exists(filepath))
            {
                ZipFile.ExtractToDirectory(ExtractFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IxlanoExtractUpdate"));
            }
        }

    }
}
