using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using UsbCom;

namespace SafeGateConfigurator.ViewModel
{
    /// <summary>
    /// Event arguments used when a file is selected from a file dialog.
    /// </summary>
    public class FileSystemRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the selected file.
        /// </summary>
        /// <value>The selected file.</value>
        public string SelectedFile { get; set; }
    }

    /// <summary>
    /// manages user information
    /// </summary>
    public class InfoUser : INotifyPropertyChanged
    {
        /// <summary>
        /// Event implementation for IPropertyChanged interface
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Implementation of on property changed
        /// </summary>
        /// <param name="propertyName">A prototype  of     name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //internal variable used as proxy for properties of class
        private static My.Resources.Labels _labels = new My.Resources.Labels();

        /// <summary>
        /// Initial texts are read from resources once, when the instance is created. The company
        /// starts empty, matching the Azienda setting's default.
        /// </summary>
        private string _IconaForm = My.Resources.CompanyLabels.IconaForm_;
        private string _Azienda = "";
        private string _User = My.Resources.Labels.InfoNome;
        private string _NomeProgetto = My.Resources.Labels.InfoProgetto;
      
   

        /// <summary>
        /// Gets the icona form (used as properties).
        /// </summary>
        /// <value>
        /// The icona form.
        /// </value>
        public string IconaForm
        {
            get
            {
                return _IconaForm;
            }
        }

        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>
        /// The company.
        /// </value>
        public string Azienda
        {
            get
            {
                return _Azienda;
            }
            set
            {
                _Azienda = value;
                
                OnPropertyChanged("Azienda");

                // Written to user settings only when a MainViewModel exists, the value does not
                // come from loading a project file, and it differs from the stored one. So opening
                // a project never replaces the remembered company, and repeated equal assignments
                // do not rewrite the settings.
                if (ViewModel.MainViewModel.Instance != null && !ViewModel.MainViewModel.Instance.CaricamentoDaFile && Configurator.Properties.Settings.Default.Azienda != value)
                {
                    Configurator.Properties.Settings.Default.Azienda = value;
                    Configurator.Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        public string User
        {
            get { return _User; }
            set
            {
                _User = value;
                OnPropertyChanged("User");
            }
        }


        /// <summary>
        /// Offered by SaveFile as the suggested file name.
        /// </summary>
        public string NomeProgetto
        {
            get
            {
                return _NomeProgetto;
            }
            set
            {
                _NomeProgetto = value;
                OnPropertyChanged("NomeProgetto");
            }
        }
        
        /// <summary>
        /// Gets the labels (from resource) (used as properties).
        /// </summary>
        /// <value>The labels.</value>
        public My.Resources.Labels UILabels
        {
            get { return _labels; }
        }
    }    
}
