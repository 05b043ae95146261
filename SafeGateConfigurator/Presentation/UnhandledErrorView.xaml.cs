/*
 * Builds the error window from its XAML and closes it when the OK button is clicked, with no other
 * logic in code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using SafeGateConfigurator.ViewModel;


using Configurator.Properties;

namespace SafeGateConfigurator.Presentation
{
    public partial class UnhandledErrorView : Window
    {
        public UnhandledErrorView()
        {
            InitializeComponent();
        }
        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }


}
