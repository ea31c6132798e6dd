/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetSparkle.TestAppWPF.View
{
    /// <summary>
    /// Main.xaml 的互動邏輯
    /// </summary>
    public partial class Main : UserControl
    {
        public Main()
        {
            InitializeComponent();            
        }
    }
}
