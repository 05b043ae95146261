using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;

namespace SafeGateConfigurator.ViewModel
{
    /// <summary>
    /// Rappresenta la classe di modello di vista base.
    /// </summary>
    public abstract class ViewModelBase : System.ComponentModel.INotifyPropertyChanged, ICanBeSerialized
    {
        #region PropertyChanged implementation (INotifyPropertyChanged)

        /// <summary>
        /// Gestore di eventi che si verifica quando il valore di una proprietà viene modificato.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifica la modifica di una proprietà.
        /// </summary>
        /// <param name="propertyName">Nome della proprietà.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private IEnumerable<CultureInfo> _availableCultures;
        private CultureInfo _selectedCulture;

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="ViewModelBase" />. 
        /// </summary>
        protected ViewModelBase()
        {
            // This runs from the base constructor, before any derived constructor body, so
            // overrides must not rely on derived fields being set yet.
            OnInitialize();
        }

        bool _isCultureSelectable = true;

        /// <summary>
        /// Inizializza il viewmodel.
        /// </summary>
        protected virtual void OnInitialize()
        {


            // Cultures are loaded first so the list exists before SelectedCulture is set from the
            // saved settings.
            _availableCultures = CultureHelper.GetSupportedCultures();
            // On this first assignment SelectedCulture is still null, so the setter only stores
            // the value, with no message and no culture update.
            SelectedCulture = Configurator.Properties.Settings.Default.UICulture;
        }


        /// <summary>
        /// Valuta i comandi, ovvero le proprietà CanExecute.
        /// </summary>
        protected virtual void ReevaluateCommands()
        {
        }

        /// <summary>
        /// Ottiene le impostazioni cultura disponibili.
        /// </summary>
        public IEnumerable<CultureInfo> AvailableCultures
        {
            get
            {
                return _availableCultures;
            }
        }

        /// <summary>
        /// Ottiene o imposta le impostazioni cultura selezionate.
        /// </summary>
        public CultureInfo SelectedCulture
        {
            get
            {
                return _selectedCulture;
            }
            set
            {
                if (SelectedCulture != null)
                {
                    // Going from the invariant culture to the current UI culture is ignored, so
                    // the value stays invariant and no message is shown.
                    if (SelectedCulture.LCID == CultureInfo.InvariantCulture.LCID && value.LCID == CultureInfo.CurrentUICulture.LCID)
                        return;

                    // Choosing the same LCID again does nothing, so the warning is not repeated.
                    if (value.LCID != SelectedCulture.LCID)
                    {
                        _selectedCulture = value;

                        // The warning is shown before UpdateCulture, and no PropertyChanged is
                        // raised for SelectedCulture here.
                        MessageBox.Show(My.Resources.Labels.AvvisoCambiaLingua, "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        CultureHelper.UpdateCulture(SelectedCulture);
                    }
                }
                else
                    _selectedCulture = value;
            }
        }

        /// <summary>
        /// Viene chiamato quando la cultura viene modificata.
        /// </summary>
        protected virtual void OnCultureChanged()
        {
        }

        /// <summary>
        /// Ottiene se l'impostazione cultura è selezionabile.
        /// </summary>
        public bool IsCultureSelectable
        {
            get
            {
                return _isCultureSelectable;
            }
            protected set
            {
                // The event is raised only on a real change, so setting the same value twice
                // notifies once.
                if (value != IsCultureSelectable)
                {
                    _isCultureSelectable = value;
                    OnPropertyChanged("IsCultureSelectable");
                }
            }
        }

        #region ICanBeSerialized Membri di

        /// <summary>
        /// Ottiene il xml.
        /// </summary>
        /// <returns>Elemento Xml.</returns>
        public virtual XElement GetXml()
        {
            // The base returns an empty Configurator element, and overrides supply the content.
            var node = new XElement("Configurator");

            return node;
        }

        #endregion
    }
}
