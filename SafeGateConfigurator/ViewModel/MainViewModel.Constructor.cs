/*
 * Prepares the main view model at startup. The field initializers set the default combo
 * selections, indicator colours, image paths and placeholder texts that the bound view shows
 * first. The constructor then runs in a fixed order: it quits on a small screen and loads the
 * company name. It creates the compiler helper, a stopped timer and the thread slots, hooks the
 * USB events and starts the device search, then builds every read-only option list. Last, it
 * publishes the instance, sets the restore and unlock flags, and reads a file path from the
 * command line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using SafeGateConfigurator.Compilation;

using SafeGateConfigurator.RecentFileListLib;
using Microsoft.Win32;
using System.Windows.Forms;
using SafeGateConfigurator.BaseEditors;
using SafeGateConfigurator.Validation;
using SafeGateConfigurator.UsbCom;
using static UsbCom.Common.common;


namespace SafeGateConfigurator.ViewModel
{
    public partial class MainViewModel : ViewModelBase, INotifyPropertyChanged
    {
       
        /// <summary>
        /// Filled in the constructor from the user setting, which is given a default company label
        /// first if it was empty.
        /// </summary>
        public InfoUser InfoAzienda = new InfoUser();

        /// <summary>
        /// Allocated once with DIMENSIONE_DATI_MONITOR zero-filled bytes when the view model is
        /// created.
        /// </summary>
        public byte[] RispostaStatoMonitor = new byte[DIMENSIONE_DATI_MONITOR];
        /// <summary>
        /// One 16-bit slot per ray, up to MAX_NUMBER_RAYS_LR entries, all starting at zero.
        /// </summary>
        public UInt16[] RispostaLivelloRaggiMonitor = new UInt16[MAX_NUMBER_RAYS_LR];

        /// <summary>
        /// The constructor adds four null entries, so indexes 0 to 3 exist from the start and can
        /// be assigned by position rather than appended.
        /// </summary>
        private ArrayList m_ThreadList = new ArrayList();       


        // Editor governo monitor

        SafeGateConfigurator.Validation.ValidationTUV mvTUV = new SafeGateConfigurator.Validation.ValidationTUV();


        /// <summary>
        /// The constructor subscribes to this object's status and hardware events before calling
        /// USB_Find, so notifications raised during that first search reach this view model.
        /// </summary>
        SafeGateConfigurator.UsbCom.UsbCom _Communication = new UsbCom.UsbCom();
     
       
        public RecentFileList FileRecenti = new RecentFileList();


        /// <summary>
        /// Three integers, all zero until assigned.
        /// </summary>
        private int[] DatiRaggi = new int[3];
        
        private string _IconaForm = My.Resources.CompanyLabels.IconaForm_;

        private string _TitoloForm = My.Resources.CompanyLabels.InfoProductName;

        private string _Logo = "/Company;component/Resources/LogoAzienda.png";

        private string _NomeProgramma = "/Company;component/Resources/LogoSafeGate.png";

        private string _LogoBarriera = "/Company;component/Resources/LogoSafeGate_Barriera.png";

        private string _ImageMuting = "";

        // Configuratori attuali

        private int _VersioneConfiguratoreMinima = 100;

        private bool _IsParzialeConDisable = true;
        private bool _IsMutingMan = true;
        
        private int _TimeOut = 3;

        /// <summary>
        /// Key 2 in the TempoOverride list built by the constructor carries the text "15 min", so
        /// this default selects that entry.
        /// </summary>
        private int _SelectedTempoOverride = 2;//15 min
        
        /// <summary>
        /// Key 2 in SecTempoSensori is "4 s"; keys run 0 to 3 for 2 to 5 seconds.
        /// </summary>
        private int _SelectedTempoSensori = 2;//4s

        /// <summary>
        /// Key 3 in SecTempoFineMuting is "4.0 s", since key k stands for 2.5 + 0.5·k seconds.
        /// </summary>
        private int _SelectedTempoFineMuting = 3; //4.0
       
        // Renderizzazione modello

        private System.Windows.Visibility _MisureRealTimeVisibili = Visibility.Hidden;      //PER COMMERCIALIZZAZIONE Monitor

        /// <summary>
        /// The monitor counters are kept as strings, so they can be shown directly as text, and
        /// start at "0".
        /// </summary>
        private string _LBO_Monitor = "0";

        private string _FBO_Monitor = "0";

        private string _CBO_Monitor = "0";

        private string _NBO_Monitor = "0";

        private string _NCBO_Monitor = "0";

        private string _MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - white.png";



        /// <summary>
        /// Every indicator fill starts as the same hex colour string; each one is a separate field,
        /// so one indicator can change colour without affecting the others.
        /// </summary>
        private string _FillProg = "#ECE9D8";

        private string _FillBreakGuard = "#ECE9D8";

        private string _FillClear = "#ECE9D8";

        private string _FillMuting = "#ECE9D8";

        private string _FillOverride = "#ECE9D8";

        private string _FillComm = "#ECE9D8";

        private string _FillSensor1 = "#ECE9D8";

        private string _FillSensor2 = "#ECE9D8";

        private string _FillSensor3 = "#ECE9D8";

        private string _FillSensor4 = "#ECE9D8";


     

  
        /// <summary>
        /// Key 1 in SecBlindTime is "500 ms"; keys 0 to 3 step by 250 ms from 250 ms to 1 s.
        /// </summary>
        private int _SelectedBlindTime = 1;//500 ms

        /// <summary>
        /// Key 2 in NumDirezione is "BIDIR"; 0 is UP and 1 is DOWN.
        /// </summary>
        private int _SelectedDirezione = 2;//BIDIR


        /// <summary>
        /// Key 1 in NumChiusuraMuting is the Sensore label; key 0 is the ChiusuraBarriera label.
        /// </summary>
        private int _SelectedChiusuraMuting = 1;//Sensore


        private bool _AbilitaGruppoMutingParziale = true;

        private bool _AbilitaGruppoGenerale = true;


        private bool _ConSensoriOccupati = true;


        private bool _AbilitaTempoMinimoPresente = true;


        private bool _OverrideAbilitato = true;


       
        // Variabili che identificano le caratteristiche del modello

        private string _VersioneFwSafeGateRilevata = "-.-";

        /// <summary>
        /// The model fields hold "--" placeholders until real values replace them.
        /// </summary>
        private string _NumeroRaggi = "--";

        private string _Risoluzione = "--";

        private string _ModelloBarriera = "--";


        // Posizione renderer

        private int _PosizioneTopBarrieriaUp = 50;

        private int _PosizioneTopBarrieriaDown = 240;

        private int _PosizioneTopBarrieriaCenter = 60;

        private int _AltezzaAreaMutingParziale = 100;

        private int _PosizioneAreaMutingParziale = 100;

        private int _AltezzaZonaProtetta = 100;


        // Test

        private int _TopBarriera = 70;

        private int _PosizioneTopSincroStringa = 10;

        private int _PosizioneLeftSincroStringa = 155;


        // Editor generazione microprogramma

        private string _Sincro = My.Resources.Labels.Sincro;

        /* per S2 */
        private string _PosizioneS2Descr1Text = "";
        private string _PosizioneS2Descr2Text = "";
        private string _PosizioneS2Descr3Text = "";
        private string _PosizioneS2Descr4Text = "";

        /// <summary>
        /// Each description has its own brush instance, so changing the colour of one does not
        /// recolour the other three.
        /// </summary>
        private SolidColorBrush _PosizioneS2Descr1Color = new SolidColorBrush(Colors.Black);
        private SolidColorBrush _PosizioneS2Descr2Color = new SolidColorBrush(Colors.Black);
        private SolidColorBrush _PosizioneS2Descr3Color = new SolidColorBrush(Colors.Black);
        private SolidColorBrush _PosizioneS2Descr4Color = new SolidColorBrush(Colors.Black);

        private bool _AbilitaPropertyMutingEnable = true;

        private string _ColoreSfondoMutingEnable = "White";

        private bool _AbilitaCheckMutingParziale = true;

        private string _ColoreSfondoMutingParziale = "White";

        private bool _AbilitaSliderTimeoutMuting = true;

        private string _ColoreSliderMutingTimeout = "Black";

        private string _ColoreBackGroundComboTipoMuting = "Black";

        private bool _AbilitaComboTipoMuting = true;

        private bool _AbilitaSceltaSensore2 = true;

        private bool _VisualizzaLampadaMuting = true;
       
        // Editor Password segreta concessionaria
        private System.Windows.Visibility _VisibilitaPasswordSegreta = Visibility.Hidden;

        /// <summary>
        /// Both password fields start empty and the panel that holds them starts hidden.
        /// </summary>
        private string _Password1Segreta = "";

        private string _Password2Segreta = "";

        private string _IsConnessioneRemota = "";

        private bool _MonitorDisabled = true;

        private string _OpacityMonitor = "Black";

        private string _BackgroundMonitor = "Transparent";


        /// <summary>
        /// Steps run in order: the screen check can end the process before anything else is set up,
        /// the event handlers are attached before the USB search, and the instance is published
        /// only after all option lists exist.
        /// </summary>
        public MainViewModel()
        {


            #region verifico la risoluzione del PC, se la risoluzione e' inferiore a 1024x768 esco perchè il configuratore non stava nella sua finestra

            // Either dimension below the minimum is enough to stop; for example, a 1280x720 screen
            // fails because 720 < 768, even though 1280 is wide enough.
            if (Screen.PrimaryScreen.Bounds.Size.Height < 768 || Screen.PrimaryScreen.Bounds.Size.Width < 1024)
            {
                // Builds the actual size as "WIDTHxHEIGHT", for example "1280x720", to sit next to
                // "1024x768" in the warning text.
                string VertItem = Screen.PrimaryScreen.Bounds.Size.Width.ToString() + "x" + Screen.PrimaryScreen.Bounds.Size.Height.ToString();

                System.Windows.Forms.MessageBox.Show(String.Format(My.Resources.Labels.RisoluzioneMonitor, VertItem, "1024x768"), My.Resources.Labels.attenzione, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // Ends the process with exit code 0 as soon as the message box is closed, so the
                // rest of the constructor never runs.
                System.Environment.Exit(0);
               
            }
            #endregion
            #region carico il nome del'utente e protocollo
            //AGGIUNTO PER ACCESSO UTENTI INIZIO
            if (Configurator.Properties.Settings.Default.Azienda == "")
            {
                // An empty setting is replaced by the resource label and saved at once, so later
                // starts read a non-empty name and skip this branch.
                Configurator.Properties.Settings.Default.Azienda = My.Resources.Labels.InfoAzienda;
                Configurator.Properties.Settings.Default.Save();
            }

            InfoAzienda.Azienda = Configurator.Properties.Settings.Default.Azienda;
            
            #endregion

            #region Stub console
            // GetCommandLineArgs puts the program path in element 0, so the first user argument is
            // args[1]; it is read at the end of the constructor.
            string[] args = System.Environment.GetCommandLineArgs();


            #endregion

            // The compile helper receives this instance, so it can read from and update the view
            // model.
            cc = new CCompile(this);
           

            // The timer is created with a zero due time and then immediately set to
            // Infinite/Infinite, which leaves it idle until a later Change call gives it a period.
            TimerLampeggio = new System.Threading.Timer(TimerLampeggio_Tick, null, 0, PeriodoLampeggio);
            TimerLampeggio.Change(Timeout.Infinite, Timeout.Infinite);

            // Wraps ReceiveThreadMonitorMessage, so messages from worker threads can be routed
            // back to this view model.
            ThreadMonitor_NotifyMainWindow = new NotifyMainWindow(ReceiveThreadMonitorMessage);
            m_ThreadList.Add(null);
            m_ThreadList.Add(null);
            m_ThreadList.Add(null);
            m_ThreadList.Add(null);

            _Communication.AggiornaStato += OnAggiornaStato;
            _Communication.HardwareAvailabilityChanged += OnHardwareAvailabilityChanged;

            _Communication.USB_Find();

            #region Editor Muting
         
            // Key 0 is the "--" entry; keys 1 to 4 are the muting types, and the last two add a
            // localized suffix to the same T4P name.
            var listaTipoMuting = new List<EditorTipoMuting>();
            listaTipoMuting.Add(new EditorTipoMuting(0, "--"));
            listaTipoMuting.Add(new EditorTipoMuting(1, "Muting L2X/L2P")); 
            listaTipoMuting.Add(new EditorTipoMuting(2, "Muting T2X"));
            listaTipoMuting.Add(new EditorTipoMuting(3, "Muting T4P " + My.Resources.Labels.TipoMutingSeq));
            listaTipoMuting.Add(new EditorTipoMuting(4, "Muting T4P " + My.Resources.Labels.TipoMutingCon));

            // AsReadOnly gives a wrapper over the list, so bindings can read the entries but
            // cannot add or remove them through this property.
            TipoMuting = listaTipoMuting.AsReadOnly();

            #endregion

            #region Editor enable
            // Only keys 1 and 2 exist here, so this list has no key-0 placeholder, unlike the
            // muting list.
            var listaTipoEnable = new List<EditorTipoEnable>();
            listaTipoEnable.Add(new EditorTipoEnable(1, My.Resources.Labels.OnlyEditorType));
            listaTipoEnable.Add(new EditorTipoEnable(2, My.Resources.Labels.DisableEditorType));
          
          
            TipoEnable = listaTipoEnable.AsReadOnly();

           
            #endregion

            #region Editor tempo sensori
            var listaTempoSensori = new List<EditorTempoSensori>();           
            listaTempoSensori.Add(new EditorTempoSensori(0, "2 s"));
            listaTempoSensori.Add(new EditorTempoSensori(1, "3 s"));
            listaTempoSensori.Add(new EditorTempoSensori(2, "4 s"));
            listaTempoSensori.Add(new EditorTempoSensori(3, "5 s"));        
            SecTempoSensori = listaTempoSensori.AsReadOnly();
              #endregion

            #region Editor Fine Muting
            // Eight entries in half-second steps: key k maps to 2.5 + 0.5·k s, so key 0 is 2.5 s
            // and key 7 is 6.0 s.
            var listaTempoFineMuting = new List<EditorTempoFineMuting>();
            listaTempoFineMuting.Add(new EditorTempoFineMuting(0, "2.5 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(1, "3.0 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(2, "3.5 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(3, "4.0 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(4, "4.5 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(5, "5.0 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(6, "5.5 s"));
            listaTempoFineMuting.Add(new EditorTempoFineMuting(7, "6.0 s"));


           
          
            SecTempoFineMuting = listaTempoFineMuting.AsReadOnly();
            
            #endregion

            #region Editor Blind Time

            var listaBlindTime = new List<EditorBlindTime>();
            listaBlindTime.Add(new EditorBlindTime(0, "250 ms"));
            listaBlindTime.Add(new EditorBlindTime(1, "500 ms"));
            listaBlindTime.Add(new EditorBlindTime(2, "750 ms"));
            listaBlindTime.Add(new EditorBlindTime(3, "1 s"));           
            SecBlindTime = listaBlindTime.AsReadOnly();

            
            #endregion

            #region Editor direzione
            var listaDirezione = new List<EditorDirezione>();          
            listaDirezione.Add(new EditorDirezione(0, "UP"));
            listaDirezione.Add(new EditorDirezione(1, "DOWN"));
            listaDirezione.Add(new EditorDirezione(2, "BIDIR"));           
            NumDirezione = listaDirezione.AsReadOnly();
             #endregion

            #region Editor chiusura muting
            var listaChiusuraMuting = new List<EditorChiusuraMuting>();
            listaChiusuraMuting.Add(new EditorChiusuraMuting(0, My.Resources.Labels.ChiusuraBarriera));
            listaChiusuraMuting.Add(new EditorChiusuraMuting(1, My.Resources.Labels.Sensore));
            NumChiusuraMuting = listaChiusuraMuting.AsReadOnly();
              #endregion

            #region Editor Pulsed Muting
            var listaPulsedMuting = new List<EditorPulsedMuting>();
            listaPulsedMuting.Add(new EditorPulsedMuting(0, My.Resources.Labels.OverrideAzioneMantenuta));
            listaPulsedMuting.Add(new EditorPulsedMuting(1, My.Resources.Labels.OverridePulsed));
            NumPulsedMuting = listaPulsedMuting.AsReadOnly();
            #endregion

            #region Editor Tempo Override
            // Key k maps to 5·(k+1) minutes, from key 0 at 5 min to key 5 at 30 min.
            var listaTempoOverride = new List<EditorTempoOverride>();
            listaTempoOverride.Add(new EditorTempoOverride(0, "5 min"));
            listaTempoOverride.Add(new EditorTempoOverride(1, "10 min"));
            listaTempoOverride.Add(new EditorTempoOverride(2, "15 min"));
            listaTempoOverride.Add(new EditorTempoOverride(3, "20 min"));
            listaTempoOverride.Add(new EditorTempoOverride(4, "25 min"));
            listaTempoOverride.Add(new EditorTempoOverride(5, "30 min"));
          
            TempoOverride = listaTempoOverride.AsReadOnly();
            #endregion


           

            #region Editor K1K2 Time Out
            // Key 0 is "--"; every other key k maps to 100·k ms, so key 13 is 1300 ms.
            var listaK1K2TimeOut = new List<EditorK1K2TimeOut>();
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(0, "--"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(1, "100 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(2, "200 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(3, "300 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(4, "400 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(5, "500 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(6, "600 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(7, "700 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(8, "800 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(9, "900 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(10, "1000 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(11, "1100 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(12, "1200 ms"));
            listaK1K2TimeOut.Add(new EditorK1K2TimeOut(13, "1300 ms"));                  
            K1K2TimeOut = listaK1K2TimeOut.AsReadOnly();
              #endregion

            #region Editor Editor Tempo Gap Sensori
            var listaGapSensori = new List<EditorTempoGapSensori>();       
            listaGapSensori.Add(new EditorTempoGapSensori(0, "500 ms"));
            listaGapSensori.Add(new EditorTempoGapSensori(1, "1000 ms"));          
            GapSensori = listaGapSensori.AsReadOnly();
            #endregion


            #region Editor Editor  posizione S2

            // Two choices: key 0 uses the blue connector label and key 1 the red connector label.
            var listaPosizioneSensore2 = new List<EditorPosizioneSensore2>();
            listaPosizioneSensore2.Add(new EditorPosizioneSensore2(0, My.Resources.Labels.PosizioneS2ConnettoreBlu));
            listaPosizioneSensore2.Add(new EditorPosizioneSensore2(1, My.Resources.Labels.PosizioneS2ConnettoreRosso));           
            PosizioneSensore2 = listaPosizioneSensore2.AsReadOnly();

            #endregion

            // Set only after every option list is filled, so code that reaches the view model
            // through _instance sees complete lists, but the restore and unlock flags are not set
            // yet.
            _instance = this;

            // HasRestore simply follows the result of the restore-file check.
            if (RilevaFileRestoreFabbrica())
            {
                HasRestore = true;
            }
            else
            {
                HasRestore = false;
            }

            // The unlock flag becomes true only when the file is present, can be read, has a last
            // line of exactly 8 characters, and that line passes the hash test below; every other
            // path leaves it false.
            if (RilevaFileSbloccoPassword())
            {
                try
                {

                    //CONTROLLO SBLOCCO TELECOMANDO
                    StreamReader reader;
                    // The file is opened by relative name, so it is resolved against the current
                    // working directory and read with the system default encoding.
                    reader = new StreamReader("Unlock_curtain.dat", System.Text.Encoding.Default);
                    string stringa = "";
                    // Each pass overwrites stringa, so only the last line counts; an empty file
                    // leaves it "" and fails the length test.
                    while (!reader.EndOfStream)
                    {
                        stringa = reader.ReadLine();
                    }
                    reader.Close();
                    // Any length other than 8, shorter or longer, clears the flag without decoding
                    // anything.
                    if (stringa.Length == 8)
                    {
                        int i;
                          Byte[] PSW = new Byte[8];

                        for (i = 0; i < 8; i++)
                        {
                            // Each character is cast to a byte, so a character above 255 keeps
                            // only its low 8 bits.
                            PSW[i] = (Byte)Convert.ToChar(stringa.Substring(i, 1));
                        }
                        for (i = 0; i < 8; i++)
                        {
                            // Each byte is XORed with 31 + i, so position 0 uses 31 and position 7
                            // uses 38; XOR with the same value again restores the original byte.
                            PSW[i] = (byte)(PSW[i] ^ (31 + i));
                        }
                        string CodiceSblocco = "";
                        // Rebuilds an 8-character string from the transformed bytes, one character
                        // per byte.
                        for (i = 0; i < 8; i++)
                        {
                            CodiceSblocco += ((Char)PSW[i]).ToString();
                        }

                        // The rebuilt string is not compared directly; its GetHashCode result must
                        // equal this fixed value for the flag to be set.
                        if (CodiceSblocco.GetHashCode() == -531463242)
                        {
                            HasSbloccoPSW = true;
                         }
                        else
                        {
                            HasSbloccoPSW = false;
                         }
                    }
                    else
                    {
                        HasSbloccoPSW = false;
                     }
                }
                catch
                {
                    // Any exception from opening, reading or converting lands here; the message
                    // box is owned by the foreground window, and the flag is cleared.
                    System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, "Unlock_curtain.dat", My.Resources.Labels.FileVecchio, MessageBoxButtons.OK);
                    HasSbloccoPSW = false;
                }
            }
            else
            {
                HasSbloccoPSW = false;
            }

            #region Stub Console
            // At least one user argument makes the program load that file: only args[1] is kept as
            // the path, and any further arguments are ignored.
            if (args.Length > 1)
            {
                CaricaFile = true;
                percorso_rilevato = args[1];
            }

            else
            {
                CaricaFile = false;
            }
            #endregion
           
        }

    }

}
