/*
 * Application startup takes the first command-line argument and an update feed address from an INI
 * file beside the executable, keeping both in static fields for other code and logging the
 * address. Any exception during this setup is logged rather than rethrown, and base startup is
 * then skipped.
 */
using log4net;
using Salaros.Configuration;
using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace NetSparkleUpdater.Samples.NetFramework.WPF
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        public static string KcomParam = null;
        public static string AppCastUri = null;
        public static ILog logger = log4net.LogManager.GetLogger(typeof(App));

        public App() : base()
        {            
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // The viewer's launch argument; with none, the viewer is started without one.
                KcomParam = e.Args.Length > 0 ? e.Args[0] : null;
               
               
                string appPath = AppDomain.CurrentDomain.BaseDirectory;             
                // The INI path is built from the application's base directory, not the working
                // directory, so it does not depend on where the app is launched from.
                string iniPath = Path.Combine(appPath, "Ixlano.AppUpdate.ini");

                var Config = new ConfigParser(iniPath, new ConfigParserSettings()               
                {
                    MultiLineValues = MultiLineValues.AllowMultiLineLiterals | MultiLineValues.QuoteDelimitedValues,
                    Culture = new CultureInfo("en-US")
                });
               

                AppCastUri = Config.GetValue("APP_CAST", "URI");

                logger.Info("App Cast Uri : "+ AppCastUri);

                base.OnStartup(e);
            }
            catch (Exception ex)
            {
                // Because the exception is swallowed, AppCastUri may still be null afterwards.
                logger.Error("Startup Error ", ex);
            }

        }
    }
}
