/*
 * Checks IxlanoExtract.GetFile against IxlanoUpdateExtract.zip in the test run's base folder. Each
 * test first builds a zip whose one entry is a short marker text. It then reads the extracted
 * helper back to tell whether GetFile extracted it or left it alone.
 */
using System;
using System.IO;
using System.IO.Compression;
using NetSparkleUpdater.Samples.NetFramework.WPF;
using Xunit;

namespace Ixlano.AppUpdate.Tests
{
    public class IxlanoExtractTests
    {
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string Zip = Path.Combine(BaseDir, "IxlanoUpdateExtract.zip");
        private static readonly string HelperDir = Path.Combine(BaseDir, "IxlanoExtractUpdate");
        private static readonly string Helper = Path.Combine(HelperDir, "IxlanoUpdateExtract.exe");

        /// <summary>
        /// xUnit makes a new instance for each test, so this cleanup runs before every test and
        /// keeps one test's files out of the next; File.Delete does nothing when the zip is absent.
        /// </summary>
        public IxlanoExtractTests()
        {
            File.Delete(Zip);
            if (Directory.Exists(HelperDir))
            {
                Directory.Delete(HelperDir, true);
            }
        }

        private static void MakeZip(string helperText)
        {
            using (var zip = ZipFile.Open(Zip, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("IxlanoUpdateExtract.exe").Open()))
            {
                writer.Write(helperText);
            }
        }

        [Fact]
        public void GetFile_ExtractsTheZipWhenTheHelperIsAbsent()
        {
            MakeZip("new");
            IxlanoExtract.GetFile();
            Assert.Equal("new", File.ReadAllText(Helper));
        }

        [Fact]
        public void GetFile_LeavesAnExistingHelperAsItIs()
        {
            MakeZip("new");
            Directory.CreateDirectory(HelperDir);
            // "old" differs from the zip's "new", so reading "old" afterwards shows the helper was
            // not overwritten.
            File.WriteAllText(Helper, "old");
            IxlanoExtract.GetFile();
            Assert.Equal("old", File.ReadAllText(Helper));
        }

        [Fact]
        public void GetFile_ThrowsWhenTheZipIsMissing()
        {
            // ThrowsAny also accepts IOException subtypes such as FileNotFoundException; the
            // constructor has already removed the zip.
            Assert.ThrowsAny<IOException>(() => IxlanoExtract.GetFile());
        }
    }
}
