// Stand-in for the updater library's WPF user interface, which no registry here serves: the
// updater program shows its own window, so the factory only keeps the application's icon.
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater.UI.WPF
{
    public class UIFactory : IUIFactory
    {
        private readonly ImageSource _applicationIcon;

        public UIFactory(ImageSource applicationIcon)
        {
            _applicationIcon = applicationIcon;
        }
    }

    public static class IconUtilities
    {
        public static ImageSource ToImageSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
