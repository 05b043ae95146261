/*
 * Code-behind for the main window; it answers view-model events with dialogs and drawing. File
 * dialog handlers write the chosen path, or null, into FileSystemRequestEventArgs.SelectedFile. A
 * recent-file click is passed on as ApriMenuFile, with the path as sender. Closing, by the window
 * or by the close command, asks for confirmation. When the stored and current CRC differ, it also
 * offers a save. Monitor events hand raw values to a line editor and a level editor, whose Data
 * collections feed two items controls. ShowHelp picks a localized .chm file from the culture
 * suffix.
 */
using System;
using System.IO;
using System.Windows;
using SafeGateConfigurator.ViewModel;
using SafeGateConfigurator.AboutBox;
using SafeGateConfigurator.Line;
using SafeGateConfigurator.Level;
using System.Windows.Media;
using SafeGateConfigurator.WpfAboutBox;
using SafeGateConfigurator.RecentFileListLib;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Controls;

namespace SafeGateConfigurator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region public variables

        public ViewModel.MainViewModel m_CC;
        /// <summary>
        /// Path of the file last picked from the recent-file list; OnApriMenuFile sends it to
        /// subscribers as the sender.
        /// </summary>
        private string _FileMenu;

        #endregion

        #region evento apertura file da menu

        /// <summary>
        /// Subscribers get the file path as the sender argument and EventArgs.Empty as the
        /// arguments.
        /// </summary>
        public event EventHandler ApriMenuFile;
        /// <summary>
        /// Method that handles the ApriMenuFile event
        /// </summary>
        private void OnApriMenuFile()
        {
            // With no subscriber, a recent-file click does nothing.
            if (this.ApriMenuFile != null)
                this.ApriMenuFile(FileMenu, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// object istances
        /// </summary>

        //oggetti utilizzati per editore grafico linee
        private SimpleLineEditor _simpleLineEditor = new SimpleLineEditor();
        /// <summary>
        /// The constructor sets the Data of each editor as the ItemsSource of one items control, so
        /// both editors must exist before it runs.
        /// </summary>
        private SimpleLevelEditor _simpleLevelEditor = new SimpleLevelEditor();

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="MainWindow"/>.
        /// </summary>
        /// <param name="iCC">The classe that manages the main commands</param>
        public MainWindow(ViewModel.MainViewModel iCC)
        {
            // Must run first: the named elements used below, such as RecentFileList and the two
            // items controls, are null until the XAML is loaded.
            InitializeComponent();

            this.RecentFileList.MenuClick += (s, e) =>
            {

                FileOpenCore(e.Filepath);
            };

            // Closing by any route asks for confirmation and may be cancelled; see
            // MainWindow_Closing.
            Closing += MainWindow_Closing;
            this.linesItemsControl.ItemsSource = _simpleLineEditor.Data;
            this.levelItemsControl.ItemsSource = _simpleLevelEditor.Data;            

            m_CC = iCC;
        }

        /// <summary>
        /// The path is stored before the event is raised, because OnApriMenuFile reads FileMenu as
        /// the sender.
        /// </summary>
        public void FileOpenCore (String NomeFile)
        {
            FileMenu = NomeFile;
            OnApriMenuFile();
        }


        public string FileMenu
        {
            get { return _FileMenu; }
            set { _FileMenu = value; }
        }

        /// <summary>
        /// The code that raised the event reads SelectedFile back once the handler returns; null
        /// means the dialog was cancelled.
        /// </summary>
        public void OnLoadRequest(object sender, FileSystemRequestEventArgs e)
        {
            e.SelectedFile = OpenFile();
        }

        public void OnSaveRequest(object sender, FileSystemRequestEventArgs e)
        {
            e.SelectedFile = SaveFile();
        }

        public void OnUpdateLayout_TUV(object sender, EventArgs e)
        {
            UpdateLayout_TUV();
        }

        private void UpdateLayout_TUV()
        {
        }

        #region apertura salavatggio

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <returns></returns>
        private string OpenFile()
        {
            using (System.Windows.Forms.OpenFileDialog dialog = new  System.Windows.Forms.OpenFileDialog())
            {
                dialog.DefaultExt = ".sgx";
                dialog.Filter = "SafeGate Configuration Files|*.sgx";
                // Only OK returns a path; Cancel or closing the dialog falls through to the null
                // below.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return dialog.FileName;
                }
            }
            return null; 
        }

         /// <summary>
        /// Saves the file.
        /// </summary>
        /// <returns></returns>
        private string SaveFile()
        {
            using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
            {
                MainViewModel viewModel = System.Windows.Application.Current.MainWindow.DataContext as MainViewModel;
  
                // A project name is proposed as the file name only if it is a valid file name.
                // Example: "Gate/1" contains '/', so the default project label is proposed;
                // "Gate1" is proposed as is.
                if (viewModel.InfoAzienda.NomeProgetto.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)                    
                    dialog.FileName = My.Resources.Labels.InfoProgetto;
                else
                    dialog.FileName = viewModel.InfoAzienda.NomeProgetto;
 
                 dialog.DefaultExt = ".sgx";
                 dialog.Filter = "SafeGate Configuration Files|*.sgx";
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The title is updated only on OK, before returning, so it shows the path the
                    // user just chose.
                    MainViewModel.Instance.TitoloForm = My.Resources.CompanyLabels.InfoProductName + " -  " + My.Resources.Labels.NomeFile + ": " + dialog.FileName;

                    return dialog.FileName;
                }
            }
            return null; 
        }

        #endregion

        #region gestione eventi chiusura-salvataggio

        /// <summary>
        /// Evento di chiusura applicazione
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chiudi(object sender, RoutedEventArgs e)
        {
            // Close command path. Environment.Exit ends the process without raising Closing, so
            // the questions in MainWindow_Closing are not asked a second time.
            MainViewModel viewModel = System.Windows.Application.Current.MainWindow.DataContext as MainViewModel;

            // Answering No to the exit question returns at once and the application keeps running.
            if (System.Windows.MessageBox.Show(My.Resources.Labels.uscita, My.Resources.CompanyLabels.Prodotto, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                bool ret = true;

                // The validate command runs with "save" before the two CRC values are read below.
                viewModel.OnExecuteValidateCommand("save");

                // Equal values skip the save question and go straight to exit. Example: a stored
                // value of 0x1A2B against a current 0x1A2C leads to the save prompt. Declining the
                // save leaves ret true, so the application exits without saving.
                if (MainViewModel.Instance.StoreCRCPerFile != MainViewModel.Instance.CRCPerFile)
                {
                    if (System.Windows.MessageBox.Show(My.Resources.Labels.salva, My.Resources.CompanyLabels.Prodotto, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                    {
                        ret = viewModel.OnExecuteSaveCommand(null);
                    }
                }

                //cliccato su annulla non voglio salvare
                if (ret == false)
                    return;
            }
            else
                return;

            // Ends the process at once with exit code 0.
            Environment.Exit(0);
        }
        #endregion


        #region gestione e chiusura della finestra principale

        /// <summary>
        /// Asks before the main window closes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {

            // Same sequence as Chiudi, but setting e.Cancel keeps the window open instead of
            // returning. A Yes to exit with no failed save lets the close go ahead.
            MainViewModel viewModel = System.Windows.Application.Current.MainWindow.DataContext as MainViewModel;

            if (System.Windows.MessageBox.Show(My.Resources.Labels.uscita, My.Resources.CompanyLabels.Prodotto, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                bool ret = true;

                viewModel.OnExecuteValidateCommand("save");

                if (MainViewModel.Instance.StoreCRCPerFile != MainViewModel.Instance.CRCPerFile)
                {
                    if (System.Windows.MessageBox.Show(My.Resources.Labels.salva, My.Resources.CompanyLabels.Prodotto, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                    {
                        // A false result, from a cancelled or failed save, cancels the close
                        // below.
                        ret = viewModel.OnExecuteSaveCommand(null);
                    }
                }
                //cliccato su annulla non voglio salvare
                if (ret == false)
                    e.Cancel = true;
            }
            else
              e.Cancel = true;
        }
        #endregion

        #region gestione richiamo about
        /// <summary>
        /// Apertura Finetsra Informazioni
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowAboutBox(object sender, RoutedEventArgs e)
        {
            AboutBoxViewModel viewModel = new AboutBoxViewModel();
            WpfAboutBox.AboutBox About = new WpfAboutBox.AboutBox(viewModel);
            About.DataContext = viewModel;
            // Owner keeps the modeless about box above the main window and minimizes it along with
            // it.
            About.Owner = this;
            About.Show();
        }
        #endregion

        #region help in linea

        /// <summary>
        /// Method that Show the Help file
        /// </summary>        
        private void ShowHelp(object sender, RoutedEventArgs e)
        {
            string fileName;
            string cultureHelpFilePostFix = CultureHelper.GetHelpFileCulturePostFix();

            // In the standard help set these four languages fall back to English. Example: a ja UI
            // culture gives "JPN", which becomes "ENG" and opens Help\Configurator_Help.ENG.chm.
            if ((cultureHelpFilePostFix == "JPN" ||
                cultureHelpFilePostFix == "CHI" ||
                cultureHelpFilePostFix == "POR" ||
                cultureHelpFilePostFix == "RUS") && My.Resources.CompanyLabels.HelpCustom == "No")
            {
                //if selected language is not supported default eng language                
                cultureHelpFilePostFix = "ENG";
            }
            // Relative path; the suffix and ".chm" are appended below.
            fileName = "Help\\Configurator_Help.";

            if (My.Resources.CompanyLabels.HelpCustom == "No")
            {
                System.Windows.Forms.Help.ShowHelp(null, fileName + cultureHelpFilePostFix + ".chm");
            }
            else
            {
                // Custom help files use a dotted suffix instead. "CHI" maps to ".CHS", and any
                // unlisted suffix maps to ".ENG".
                switch (cultureHelpFilePostFix)
                {
                    case "ITA":
                        cultureHelpFilePostFix = ".ITA";
                        break;
                    case "ENG":
                        cultureHelpFilePostFix = ".ENG";
                        break;
                    case "FRA":
                        cultureHelpFilePostFix = ".FRA";
                        break;
                    case "ESP":
                        cultureHelpFilePostFix = ".ESP";
                        break;
                    case "DEU":
                        cultureHelpFilePostFix = ".DEU";
                        break;
                    case "POR":
                        cultureHelpFilePostFix = ".POR";
                        break;
                    case "RUS":
                        cultureHelpFilePostFix = ".RUS";
                        break;
                    case "JPN":
                        cultureHelpFilePostFix = ".JPN";
                        break;
                    case "CHI":
                        cultureHelpFilePostFix = ".CHS";
                        break;
                    default:
                        cultureHelpFilePostFix = ".ENG";
                        break;

                }
                System.Windows.Forms.Help.ShowHelp(null, "Help\\XUSL4Mslc" + cultureHelpFilePostFix + ".chm");
            }
        }

        #endregion


        //event handler allcciato alla classe main view model
        public void OnAddLineMonitor (object sender, EventArgs e)
        {
            // The sender carries the line values itself; anything other than an int[] makes this
            // cast throw InvalidCastException.
            int[] value = (int[])sender;

            //dimensione del singolo pixel
            Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            // Width of one physical pixel in device-independent units. At 150% scaling M11 is 1.5,
            // giving about 0.667.
            double realPixelWidth = 1.0 / m.M11;

            //mi serve per ottimizzare le posizioni dei punti di inizio e fine tirati da memoria
            Pen docPen = new Pen(Brushes.Black, 1 * realPixelWidth);

            // Zero, so both editors place lines exactly at the given values.
            double offset = 0; //non voglio nessun delta +-
            // Both editors receive the same values with the same zero offset.
            _simpleLineEditor.AddParallelLine(value, offset);

            _simpleLevelEditor.AddParallelLine(value, offset);

        }

        public void OnChangeColorLine (object sender, EventArgs e)
        {
            // The sender is expected to be the view model; with any other sender, value is null
            // and the next line throws.
            MainViewModel value = sender as MainViewModel;

            byte[] StatoAllarmi = value.RispostaStatoMonitor;
            UInt16[] LivelloRaggi = value.RispostaLivelloRaggiMonitor;

            _simpleLineEditor.ChangeColorLine(StatoAllarmi);

            // The level editor is updated only when beam levels are enabled. It reads the alarm
            // byte at index 2, so StatoAllarmi must hold at least three bytes in that case.
            if (value.AbilitazioneLivelloRaggi == true)
                _simpleLevelEditor.ChangeColorLevel(StatoAllarmi[2], LivelloRaggi); //terzo byte
        }

    
    }
}
