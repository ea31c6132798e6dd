/*
 * Holds the values the update window binds to: download percentage, the version being installed
 * and a waiting flag. Each setter stores its value and raises a change notification under the
 * property's name so bound controls refresh.
 */
using System.Windows;
using WPFTemplate.Helpers;

namespace NetSparkle.TestAppWPF.ViewModels
{
    public class MainViewModel : ChangeNotifier
    {
        private int _DownloadProgress;
        private string _UpdateVersion;

        public MainViewModel()
        {
        }

        public int DownloadProgress
        {
            get { return _DownloadProgress; }
            set
            {
                _DownloadProgress = value;
                // The string must match the property name exactly, or bound controls stop
                // refreshing; the notification is raised even when the value is unchanged.
                NotifyPropertyChanged("DownloadProgress");
            }
        }

        public string UpdateVersion
        {
            get { return _UpdateVersion; }
            set
            {
                _UpdateVersion = value;
                NotifyPropertyChanged("UpdateVersion");
            }
        }

        private bool _IsWait;
        public bool IsWait
        {
            get { return _IsWait; }
            set
            {
                _IsWait = value;
                NotifyPropertyChanged("IsWait");
            }
        }
    }
}
