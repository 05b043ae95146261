/*
 * Part of the main WPF view model for the configurator. This portion holds the state behind the
 * muting, timing and enable editors, the connection status bit masks, the blink timer and the
 * command backing fields. It raises events so the view can do file loading and saving, refresh its
 * layout and draw monitor lines. Each OnXxx helper raises its event only when a handler is
 * attached. Width and version strings are computed on read, and setters call OnPropertyChanged
 * with the property's name so bindings refresh.
 */
#region Using directive

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Timers;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Win32;

using SafeGateConfigurator;
using SafeGateConfigurator.ViewModel;
using SafeGateConfigurator.BaseEditors;
using SafeGateConfigurator.Compilation;

using UsbCom;



#endregion

namespace SafeGateConfigurator.ViewModel
{
    /// <summary>
    /// MainViewModel
    /// </summary>
    public partial class MainViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private CCompile cc;

        private System.Threading.Timer TimerLampeggio;
        private const int PeriodoLampeggio = 500;   // ms
        /// <summary>
        /// LAMPADA_INTEGRATA and CONFLITTO_CONFIGURAZIONE both use bit 0, and
        /// BARRIERA_CONFIGURATA_FILI and EXTERNAL_K_FAILURE both use bit 1, so a set bit alone does
        /// not say which flag it is. The meaning depends on which byte the mask is applied to.
        /// </summary>
        private const byte CONNESSIONE_LAMPADA_INTEGRATA_BM = 0b_0000_0001;
        private const byte CONNESSIONE_BARRIERA_CONFIGURATA_FILI_BM = 0b_0000_0010;
        private const byte CONNESSIONE_CONFLITTO_CONFIGURAZIONE_BM = 0b_0000_0001;
        private const byte CONNESSIONE_EXTERNAL_K_FAILURE_BM = 0b_0000_0010;
        /// <summary>
        /// Each failure flag has its own bit, so several can be set at once. For example
        /// 0b_0000_1010 means both the K failure and the sensor failure.
        /// </summary>
        private const byte CONNESSIONE_EXTERNAL_LAMP_FAILURE_BM = 0b_0000_0100;
        private const byte CONNESSIONE_EXTERNAL_SENSOR_FAILURE_BM = 0b_0000_1000;

        private MainViewModel.NotifyMainWindow ThreadMonitor_NotifyMainWindow;

        /// <summary>
        /// Backing value for LarghezzaLivelli. LarghezzaMonitor is derived from it.
        /// </summary>
        private int _LarghezzaLivelli;

        private bool barriera_configurata_fili = false;

        private bool _CaricaFile;
        private string _percorso_rilevato;

        private IEnumerable<EditorTipoMuting> _TipoMuting;
        private int _SelectedTipoMuting;
        private bool _IsParzialeConEnable;
        private bool _IsMutingAuto;
        private IEnumerable<EditorTempoOverride> _TempoOverride;
        private IEnumerable<EditorK1K2TimeOut> _K1K2TimeOut;
        private int _SelectedK1K2TimeOut;
        private IEnumerable<EditorTempoGapSensori> _GapSensori;
        private int _SelectedTempoGapSensori;
        private IEnumerable<EditorTipoEnable> _TipoEnable;
        private int _SelectedTipoEnable;
        private IEnumerable<EditorTempoSensori> _SecTempoSensori;
        private IEnumerable<EditorTempoFineMuting> _SecTempoFineMuting;
        private IEnumerable<EditorBlindTime> _SecBlindTime;
        private IEnumerable<EditorDirezione> _NumDirezione;
        private IEnumerable<EditorChiusuraMuting> _NumChiusuraMuting;
        private IEnumerable<EditorPulsedMuting> _NumPulsedMuting;
        private int _SelectedPulsedMuting;
        private System.Windows.Visibility _VisibilitaPosizioneSensore2;
        private IEnumerable<EditorPosizioneSensore2> _PosizioneSensore2;
        private int _SelectedPosizioneSensore2;
        private int _PartialMutingRaysNum;
        private bool _isWithEnabled;
        private bool _AbilitaGruppoOverride;
        private bool _IsK1K2Enabled;
        private bool _AbilitaComboGapSensori;
        private bool _IsGapSensEnabled;
        private bool _IsPartialMutingEnabled;
        private bool _AbilitaTempoMinimo;
        private bool _VerificaDistaccoLampadaEsterna;
        private bool _HasSbloccoPSW;
        private bool _HasRestore;
        private bool _AbilitazioneLivelloRaggi;
        private bool _BarrieraTRX;
        private string _InterpolatoreLivelli;
        private int _Xbase;
        private int _Y1base;
        private int _Y2base;
        private int _Xdebole;
        private int _Xrilevamento;
        private bool _AreaMutingParziale;
        private bool _ManualeAtteso;
        private int _ComboMutingAtteso;
        private bool _AbilitaComboDirezione;
        private bool _AbilitaPropertyMuting;
        private bool _VisualizzaAbilitaTempoMinimo;
        private bool _VisualizzaTempoSensori;
        private bool _VisualizzaTempoFineMuting;
        private bool _VisualizzaBlindTime;
        private bool _VisualizzaDirezione;
        private bool _VisualizzaChiusuraMuting;
        private bool _VisualizzaPosizioneS2DescrText;
        private bool _VisualizzaTipoEnable;
        private string _hardwareStatus;
        private int _CRCPerFile;
        private int _StoreCRCPerFile;

        private System.Windows.Input.ICommand _NuovaConf;
        private System.Windows.Input.ICommand _Save;
        private System.Windows.Input.ICommand _Load;
        private System.Windows.Input.ICommand _Report;
        private System.Windows.Input.ICommand _Validate;
        private System.Windows.Input.ICommand _Connection;
        private System.Windows.Input.ICommand _EndConnection;
        private System.Windows.Input.ICommand _InvioConfigurazione;
        private System.Windows.Input.ICommand _Monitor;
        private System.Windows.Input.ICommand _LetturaConfigurazione;
        private System.Windows.Input.ICommand _Story;
        private System.Windows.Input.ICommand _VisualizzaStoriaErrori;
        private System.Windows.Input.ICommand _CancellaStoriaErrori;
        private System.Windows.Input.ICommand _ChangePSW;
        private System.Windows.Input.ICommand _SbloccoPSW;
        private System.Windows.Input.ICommand _EEromRestore;
        private System.Windows.Input.ICommand _ConfUtenteRestore;
        private System.Windows.Input.ICommand _ConfigurationUser;

        #region JobConfig

        public event EventHandler<FileSystemRequestEventArgs> LoadRequest;
        
        /// <summary>
        /// The null check skips raising the event when no view has subscribed. Invoking a null
        /// delegate would throw NullReferenceException.
        /// </summary>
        private void OnLoadRequest(FileSystemRequestEventArgs args)
        {
            if (LoadRequest != null)
                LoadRequest(this, args);
        }
        public event EventHandler<FileSystemRequestEventArgs> SaveNewRequest;

        private void OnSaveNewRequest(FileSystemRequestEventArgs args)
        {
            if (SaveNewRequest != null)
                SaveNewRequest(this, args);
        }

        public event EventHandler UpdateLayout_TUVRequest;

        private void OnUpdateLayout_TUVRequest()
        {
            // The sender passed here is an empty string, not the view model, so handlers cannot
            // reach this instance through sender.
            if (UpdateLayout_TUVRequest != null)
                UpdateLayout_TUVRequest("", EventArgs.Empty);
        }

        #endregion

        #region Monitoraggio

        public event EventHandler AddLineMonitor;

        private void OnAddLineMonitor()
        {
            // DatiRaggi goes as the sender, so handlers receive the data for the new monitor line
            // through that argument, not the view model.
            if (AddLineMonitor != null)
                AddLineMonitor(DatiRaggi, EventArgs.Empty);
        }

        public event EventHandler ChangeLineColorMonitor;

        private void OnChangeLineColorMonitor()
        {
            // Unlike AddLineMonitor, this passes the view model itself as sender.
            if (ChangeLineColorMonitor != null)
                ChangeLineColorMonitor(this, EventArgs.Empty);
        }

        #endregion

        #region string Properties

        public string IconaForm
        {
            get
            {
                return _IconaForm;
            }
        }
        public string TitoloForm
        {
            get
            {
                return _TitoloForm;
            }
            set
            {
                _TitoloForm = value;
                // The string must match the property name exactly, or bound controls will not
                // refresh.
                OnPropertyChanged("TitoloForm");
            }
        }
        // Monitoraggio
        public int LarghezzaMonitor
        {
            get
            {
                // The monitor is the level area plus a fixed 540 added here. For example,
                // LarghezzaLivelli 200 gives 740.
                return LarghezzaLivelli + 540;
            }
        }
        public int LarghezzaLivelli
        {
            get
            {
                return _LarghezzaLivelli;
            }
            // LarghezzaMonitor has no setter, so this setter raises its notification too. Without
            // the second call, the monitor width would stay stale after the levels width changes.
            set
            {
                _LarghezzaLivelli = value;

                OnPropertyChanged("LarghezzaLivelli");
                OnPropertyChanged("LarghezzaMonitor");
            }
        }
        public string Logo { get { return _Logo; } }
        public string NomeProgramma { get { return _NomeProgramma; } }

        public string LogoBarriera { get { return _LogoBarriera; } }
        public string ImageMuting
        {
            get { return _ImageMuting; }
            set
            {
                // Setting the image path notifies the view so the displayed muting picture is
                // reloaded through its binding.
                _ImageMuting = value;
                OnPropertyChanged("ImageMuting");
            }
        }

        //Configurator version

        public string SafeGateConfiguratorVersion
        {
            get
            {
                // The version comes from the executing assembly, so it reflects the built
                // configurator, not any connected device.
                Version CurrentConfiguratorVersion = Assembly.GetExecutingAssembly().GetName().Version;

                if (CurrentConfiguratorVersion.MinorRevision == 0)
                    return "Ver.: " + CurrentConfiguratorVersion.Major +"."+ CurrentConfiguratorVersion.Minor+"."+CurrentConfiguratorVersion.Build;
                else
                    return "Ver.: " + CurrentConfiguratorVersion.Major + "." + CurrentConfiguratorVersion.Minor + "." + CurrentConfiguratorVersion.Build + "." + CurrentConfiguratorVersion.MinorRevision;
            }

        }


        #endregion

        #region boolean Properties
        private bool _CaricamentoDaFile;
        public bool CaricamentoDaFile
        {
            get { return _CaricamentoDaFile; }
            // The setter only stores the value and raises no PropertyChanged. A bound view picks
            // up a change only when it reads the property again.
            set
            {
                _CaricamentoDaFile = value;
            }

        }

        #endregion

        #region Override e Properties

        /// <summary>
        /// This is virtual, so a derived view model can report a different minimum configurator
        /// version than the stored field.
        /// </summary>
        public virtual int VersioneConfiguratoreMinima
        {
            get 
            {
                return _VersioneConfiguratoreMinima; 
            }
        }

        #endregion

        #region Singleton
        /// <summary>
        /// Static, so it is shared by every MainViewModel; it starts as null.
        /// </summary>
        private static MainViewModel _instance = null;
        #endregion
    }



}
