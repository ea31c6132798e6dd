using System.ComponentModel;

namespace WPFTemplate.Helpers
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the property name a setter passes.
    /// </summary>
    public class ChangeNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
