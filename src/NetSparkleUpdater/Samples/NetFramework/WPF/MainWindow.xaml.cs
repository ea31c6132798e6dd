/*
 * Runs an updater window that checks an appcast for a newer release, downloads it, unpacks the zip
 * over the install folder and then starts the main viewer executable. The constructor prepares a
 * per-run temp folder, makes sure the viewer executable is present, configures the SparkleUpdater
 * with signature checking, hooks its events and starts the asynchronous check in Updater. Progress
 * events feed the view model, and the download-finished handler hands the file to ExtractFiles,
 * which copies every entry into the install folder and ends the process. When no update is found,
 * the status cannot be determined, the check returns null or the download fails, the viewer is
 * launched with App.KcomParam and the application shuts down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Media;

using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.SignatureVerifiers;
using NetSparkleUpdater.UI.WPF;
using NetSparkle.TestAppWPF;
using NetSparkle.TestAppWPF.ViewModels;
using System.Reflection;
using log4net.Config;
using log4net;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;

[assembly: XmlConfigurator]

namespace NetSparkleUpdater.Samples.NetFramework.WPF
{
    public partial class MainWindow : Window
    {
        private SparkleUpdater _sparkle;
        /// <summary>
        /// Every extracted file is copied under this folder, keeping its relative path from the
        /// zip.
        /// </summary>
        private const string InstallPath = @"C:\Program Files\Landenor\IXLANO";
        /// <summary>
        /// Used both as the program started after the update and as the third argument to the
        /// SparkleUpdater constructor.
        /// </summary>
        private string KcomPath = @"C:\Program Files\Landenor\IXLANO\KCOM.exe";
        private string downloadFile;
        private string tempStoragePath;
        private MainViewModel viewModel;

        public MainWindow()
        {
            InitializeComponent();

            viewModel = new MainViewModel();
            this.DataContext = viewModel;

            try
            {
                // The entry assembly's associated icon is passed to the updater's UI factory.
                string fullAppPath = Assembly.GetEntryAssembly().ManifestModule.FullyQualifiedName;
                System.Drawing.Icon applicationIcon = System.Drawing.Icon.ExtractAssociatedIcon(fullAppPath);

                // A random subfolder under the temp IXLANO folder keeps each run's download and
                // extraction apart, so the later extraction into "Extract" does not collide with
                // files left by an earlier run.
                tempStoragePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "IXLANO", System.IO.Path.GetRandomFileName());
                App.logger.Info("Temp Strorage Create : " + tempStoragePath);
                if (Directory.Exists(tempStoragePath) == false)
                {
                    Directory.CreateDirectory(tempStoragePath);
                }
                // The bundled kcom.exe is copied into place only when missing; if the copy throws,
                // the catch below logs it and the updater is never created or started.
                if (System.IO.File.Exists(KcomPath) == false)
                {
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kcom.exe"), KcomPath);
                }

                // Signatures are checked with Ed25519 in strict mode against the named key file,
                // and downloads go into the per-run temp folder.
                _sparkle = new SparkleUpdater(App.AppCastUri, new Ed25519Checker(SecurityMode.Strict, null, "NetSparkle_Ed25519.pub"), KcomPath)
                {
                    UIFactory = new UIFactory(IconUtilities.ToImageSource(applicationIcon)),
                    ShowsUIOnMainThread = true,
                    TmpDownloadFilePath = tempStoragePath,
                    UserInteractionMode = UserInteractionMode.DownloadAndInstall,
                    RelaunchAfterUpdate = true
                };
                _sparkle.SecurityProtocolType = System.Net.SecurityProtocolType.Tls12;


                // Handlers are attached before Updater starts, so the download events it triggers
                // reach them.
                _sparkle.DownloadFinished += FullUpdate_DownloadFileIsReady;
                _sparkle.UpdateCheckFinished += _sparkle_UpdateCheckFinished;
                _sparkle.DownloadHadError += _sparkle_DownloadError;
                _sparkle.DownloadMadeProgress += _sparkle_DownloadMadeProgress;

                // Updater is async void: the constructor continues at its first await, and
                // exceptions raised after that are handled by Updater's own catch, not the one
                // here.
                Updater();

                App.logger.Info("main Initialize");
                this.Loaded += MainWindow_Loaded;
            }
            catch (Exception ex)
            {
                App.logger.Error("main Initialize", ex);

            }

        }
        private void _sparkle_DownloadMadeProgress(object sender, AppCastItem item, ItemDownloadProgressEventArgs args)
        {
            // Pushes the percentage into the view model so the bound progress display updates.
            viewModel.DownloadProgress = args.ProgressPercentage;
        }

        /// <summary>
        /// A failed download still starts the current viewer, then ends the updater.
        /// </summary>
        private void _sparkle_DownloadError(AppCastItem item, string path, Exception exception)
        {
            App.logger.Error("Download Error", exception);
            Process.Start(KcomPath, App.KcomParam);
            Application.Current.Shutdown();
        }

        private async void Updater()
        {
            App.logger.Info("main Load");
            try
            {
                // Checks without showing updater dialogs; the result decides whether to download
                // or just launch the viewer.
                UpdateInfo _updateInfo = await _sparkle.CheckForUpdatesQuietly();
                if (_updateInfo != null)
                {
                    App.logger.Info("Update Status : " + _updateInfo.Status);
                    switch (_updateInfo.Status)
                    {
                        case UpdateStatus.UpdateAvailable:
                            // The window is made visible in this branch, where a download is about
                            // to start.
                            this.Visibility = Visibility.Visible;
                            // Takes the first listed update; if the list were empty, First throws
                            // and the catch below only logs it.
                            AppCastItem castitem = _updateInfo.Updates.First();
                            viewModel.UpdateVersion = castitem.Version;
                            // Waits one second, without blocking the UI thread, so the shown version
                            // is visible before the download begins.
                            await System.Threading.Tasks.Task.Delay(1000);
                            // When the download completes, DownloadFinished runs
                            // FullUpdate_DownloadFileIsReady, which performs the extraction.
                            await _sparkle.InitAndBeginDownload(castitem);
                            App.logger.Info("Update available Version : " + castitem.Version + " Link : " + castitem.DownloadLink);
                            break;
                        case UpdateStatus.UpdateNotAvailable:
                        case UpdateStatus.CouldNotDetermine:
                            // The handler is attached before QuitApplication is awaited, so it is
                            // in place when the updater closes the application and it launches the
                            // viewer instead.
                            _sparkle.CloseApplication += () =>
                             {
                                 App.logger.Info("Start Ixlano : " + App.KcomParam);
                                 Process.Start(KcomPath, App.KcomParam);
                                 Application.Current.Shutdown();
                             };
                            App.logger.Info("Update Not available. Application Exit.");
                            await _sparkle.QuitApplication();
                            break;
                    }

                }
                else
                {
                    App.logger.Error("Update Is Null");
                    // With no update information the viewer is started and this process ends.
                    Process.Start(KcomPath, App.KcomParam);
                    Application.Current.Shutdown();
                }

            }
            catch (Exception ex)
            {
                // Errors here are only logged; the viewer is not launched and the window stays
                // open.
                App.logger.Error("main Load", ex);
            }
        }

        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void _sparkle_UpdateCheckFinished(object sender, UpdateStatus status)
        {

        }

        private void FullUpdate_DownloadFileIsReady(AppCastItem item, string downloadPath)
        {
            // Shows the waiting state before the blocking extraction begins.
            viewModel.IsWait = true;
            ExtractFiles(InstallPath, tempStoragePath, downloadPath, KcomPath, App.KcomParam);


        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        private void ExtractFiles(string InstallPath, string tempStoragePath, string downloadFile, string KcomPath, string Param)
        {
            viewModel.IsWait = true;
            try
            {
                // Extracting into a fresh subfolder of the per-run temp folder avoids
                // ExtractToDirectory throwing on files that already exist.
                string ExtractPath = System.IO.Path.Combine(tempStoragePath, "Extract");

                System.IO.Compression.ZipFile.ExtractToDirectory(downloadFile, ExtractPath);

                foreach (var filename in Directory.EnumerateFiles(ExtractPath, "*.*", SearchOption.AllDirectories))
                {
                    // Strips the extraction root and its leading separator to get the relative
                    // path, e.g. "...\Extract\bin\a.dll" becomes "bin\a.dll" and maps to
                    // "C:\Program Files\Landenor\IXLANO\bin\a.dll".
                    var destFile = Path.Combine(InstallPath, filename.Replace(ExtractPath, "").Substring(1));
                    var directory = Path.GetDirectoryName(destFile);

                    if (Directory.Exists(directory) == false)
                    {
                        Directory.CreateDirectory(directory);
                    }
                    // Overwrite is requested only when the target already exists, so existing
                    // files are replaced and new ones created.
                    System.IO.File.Copy(filename, destFile, FileExists(destFile));
                    App.logger.Info("Copy - " + destFile);
                }
                // The viewer starts only after every file is copied; any exception skips it and
                // goes to the catch.
                Process.Start(KcomPath, Param);
            }
            catch (Exception ex)
            {
                App.logger.Error("ExtractFile Error", ex);
                if (ex.InnerException != null)
                {
                    App.logger.Error("ExtractFile Error InnerException", ex.InnerException);
                }
            }
            finally
            {
                // Runs on success and on failure, so the updater always exits once extraction has
                // been attempted.
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Reports false rather than throwing when the existence check itself fails.
        /// </summary>
        private static bool FileExists(string fileName)
        {
            try
            {
                return System.IO.File.Exists(fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ExtractProcess(AppCastItem item, string downloadPath)
        {
            try
            {
                downloadFile = downloadPath;
                string endpoint = IIpc.Commons.shortGuid();


                IIpc.WcfServer server = new IIpc.WcfServer(endpoint + "M");
                server.Start();
                server.ProcessStart += (object sender, EventArgs e) =>
                {
                    IIpc.WcfClient client = new IIpc.WcfClient(endpoint + "E");
                    try
                    {
                        client.ParamReceived(InstallPath, tempStoragePath, downloadFile, KcomPath, App.KcomParam);
                    }
                    catch (Exception er)
                    {
                        App.logger.Error("ParamReceived ", er);
                    }
                };

                var helperPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "IxlanoExtractUpdate", "IxlanoUpdateExtract.exe");
                Process myProcess = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    FileName = helperPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    ErrorDialog = false,
                    Verb = "runas",
                    RedirectStandardInput = false,
                    RedirectStandardError = false,
                    Arguments = endpoint
                };
                myProcess.StartInfo = startInfo;
                myProcess.EnableRaisingEvents = false;
                myProcess.Start();

            }
            catch (Exception ex)
            {
                App.logger.Error("DownloadFileIsReady ", ex);
            }
        }
    }
}
