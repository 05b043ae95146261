using System.Windows;
using System.Windows.Controls;
using SafeGateConfigurator.ViewModel;

namespace SafeGateConfigurator
{
    /// <summary>
    /// Interaction logic for infoUserWindow.xaml
    /// </summary>
    public partial class InfoUserWindow : Window
    {        
        private ViewModel.InfoUser m_CC;
        
        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="InfoUserWindow"/>.
        /// </summary>
        /// <param name="iCC">The i CC.</param>
        public InfoUserWindow(ViewModel.InfoUser iCC)
        {
            InitializeComponent();
            m_CC = iCC;
        }
        
        /// <summary>
        /// Both buttons only close. The two-way TextBox bindings have already written edits to the
        /// DataContext, so Cancel does not undo them.
        /// </summary>
        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
