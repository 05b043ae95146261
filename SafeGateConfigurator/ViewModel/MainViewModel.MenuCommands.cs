using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using SafeGateConfigurator.RecentFileListLib;
using System.Threading;
using SafeGateConfigurator.UsbCom;
using SafeGateConfigurator.Compilation;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using SafeGateConfigurator.UsbCom.Common;
using static UsbCom.Common.common;

namespace SafeGateConfigurator.ViewModel
{
public partial class MainViewModel : ViewModelBase, INotifyPropertyChanged
	{

    #region Esecuzione Comandi Menu File
    #region Invio configurazione alla eeprom SafeGate
    /// <summary>
    /// Metodo eseguito alla pressione del tasto su menu Send Config to SafeGate
    /// </summary>
    /// <param name="parameter">Parametro che non serve, eliminabile</param>
    private bool OnExecuteInvioConfigurazioneCommand(object parameter)
    {
        List<string> moreErrorMessage = new List<string>();
        string MsgError = "";
        byte[] ConfigurazioneEeprom = new byte[DIM_CONFIGURAZIONE_UTENTE];

        // On a failed compile, the dialog is shown and false returned only if there are messages.
        // A failure with an empty message list falls through and the method returns true without
        // sending anything.
        if (!cc.compile(ref ConfigurazioneEeprom , ref moreErrorMessage))
        {
            if (moreErrorMessage.Count > 0)
            {
                MsgError = My.Resources.Labels.attenzione + "\r\n";
                foreach (string line in moreErrorMessage)
                {
                    MsgError += line + Environment.NewLine;
                }
                MsgError += "\r\n";

                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, MsgError, My.Resources.Labels.Errore);
                return false;
            }
        }
        else
        {
            // The CRC is read little-endian from the last two bytes of the 32-byte image, low byte
            // at index 30 and high byte at 31. For example, [30]=0x34 and [31]=0x12 give 0x1234,
            // which is shown as "1234H".
            int CRCproject = ConfigurazioneEeprom[30] |
                            (ConfigurazioneEeprom[31] << 8);
            string FinalMsg;
            // When compilation succeeds, any messages are only notes. They are appended under the
            // confirmation question rather than blocking the send.
            if (moreErrorMessage.Count > 0)
            {
                foreach (string line in moreErrorMessage)
                {
                    MsgError += line + Environment.NewLine;
                }
                MsgError += "\r\n";
            }

            FinalMsg = String.Format(My.Resources.Labels.InvioSiNo, My.Resources.CompanyLabels.Barriera);
            FinalMsg += " ";
            FinalMsg += CRCproject.ToString("X4");
            FinalMsg += "H";
            if (MsgError != "")
            {
                FinalMsg += "\r\n";
                FinalMsg += "\r\n";
                FinalMsg += My.Resources.Labels.Note;
                FinalMsg += ":";
                FinalMsg += "\r\n";
                FinalMsg += MsgError;
            }


            if (System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, FinalMsg, My.Resources.Labels.info, System.Windows.Forms.MessageBoxButtons.YesNo,
                                System.Windows.Forms.MessageBoxIcon.Exclamation,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
            {
                return false;
            }
            // disalibita il timer per il controllo delle seriali attive. aspetto 150ms cosi posso essere sicuro di uscire dall'eventuale richiesta che l'intefaccia scatena.
            _Communication.Timer1.Enabled = false;
            System.Threading.Thread.Sleep(150);

            if (_Communication.Upload(ref ConfigurazioneEeprom))
            {
                // The timer is turned back on only after a successful upload. On failure it stays
                // off and the display is reset to the disconnected state.
                _Communication.Timer1.Enabled = true;
                // quando il programma arriva in questo punto in realtà non esiste più un errore di comunicazione con la barriera.
                //a stato cmq rimane gialla e quindi con failure sulla comunicazione.
                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, My.Resources.Labels.ProgOK, My.Resources.Labels.info
                                , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, My.Resources.Labels.ProgNO, My.Resources.Labels.Errore
                                , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente + "   "
                                        + My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
                VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
                VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;
                RivalutaButton();
                ResetLedDisplay();
                VersioneFwSafeGateRilevata = "-.-";
                Risoluzione = "--";
                NumeroRaggi = "--";
                IsConnessioneRemota = "";
                Password1Segreta = "";
                Password2Segreta = "";
            }

        }
        return true;
    }
    #endregion
    #region New config
    private bool OnCanExecuteNuovaConfCommand(object parameter)
    {
        if (barriera_configurata_fili == false)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Metodo eseguito alla pressione del tasto su menu New configuration
    /// </summary>
    /// <param name="parameter">Parametro che non serve, eliminabile</param>
    private bool OnExecuteNuovaConfCommand(object parameter)
    {
        // A non-zero muting type is treated as unsaved work, so the user must confirm before it is
        // reset to 0.
        if (SelectedTipoMuting != 0)
        {
            if (System.Windows.Forms.MessageBox.Show(My.Resources.Labels.MSG_ModificheEffettuatePerse, My.Resources.Labels.info, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
            {
                    SelectedTipoMuting = 0;
                    TitoloForm = My.Resources.CompanyLabels.InfoProductName;
                    object AzioneNessuna = "";
                    OnExecuteConfigurationUserCommand(AzioneNessuna);
            }
        }
        else
        {
            TitoloForm = My.Resources.CompanyLabels.InfoProductName;
            object AzioneNessuna = "";
            OnExecuteConfigurationUserCommand(AzioneNessuna);
        }
        
        return true;
    }
    #endregion

    #region Save configuration to file
    private bool OnCanExecuteSaveCommand(object parameter)
    {
        return true;

    }
    /// <summary>
    /// Metodo eseguito alla pressione del tasto su menu Save Config
    /// </summary>
    /// <param name="parameter">Parametro che non serve, eliminabile</param>
    public bool OnExecuteSaveCommand(object parameter)
    {
        // The XML is built before the file dialog opens, so it reflects the screen state at the
        // moment the command runs.
        XElement root = GetXml();
        FileSystemRequestEventArgs e = new FileSystemRequestEventArgs();
        OnSaveNewRequest(e);
        if (!String.IsNullOrEmpty(e.SelectedFile))
        {
            root.Save(e.SelectedFile);
            FileRecenti.InsertFile(e.SelectedFile);
            object tmp_oggetto = "save";
            // Validation runs with "save" and then the resulting CRC is stored as the last-saved
            // reference. Save enabling compares the current CRC against this stored one, so the
            // two lines must stay in this order.
            OnExecuteValidateCommand(tmp_oggetto);
            StoreCRCPerFile = CRCPerFile;
            return true;
        }
        return false;
    }
    #endregion
    #region Load configuration from file
    private bool OnCanExecuteLoadCommand(object parameter)
    {
        return true;
    }
    /// <summary>
    /// Metodo eseguito alla pressione del tasto su menu Load Config
    /// </summary>
    /// <param name="parameter">Parametro che non serve, eliminabile</param>
    private bool OnExecuteLoadCommand(object parameter)
    {
        FileSystemRequestEventArgs e = new FileSystemRequestEventArgs();
        OnLoadRequest(e);
        string FilePath = e.SelectedFile;

        // Only successfully loaded files go into the recent list. A cancelled dialog gives an
        // empty path, which LoadFileProject rejects.
        if (LoadFileProject(FilePath))
        {
            FileRecenti.InsertFile(e.SelectedFile);
        }
        return true;
    }

    public bool LoadFileProject(string percorso_file)
    {
        bool FileLetto;
        if (!String.IsNullOrEmpty(percorso_file))
        {
            try
            {
            // DTDs are ignored and no resolver is set, so project files cannot pull in external
            // entities during parsing.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XDocument doc;
            using (XmlReader reader = XmlReader.Create(percorso_file, settings))
            {
                doc = XDocument.Load(reader);
            }
            FileLetto = LeggiXML(doc);
            if (FileLetto)
            {
                TitoloForm = My.Resources.CompanyLabels.InfoProductName + " -  "  + My.Resources.Labels.NomeFile + ": " + percorso_file;
                
            }
            }
            catch 
            {
                MessageBox.Show(My.Resources.Labels.FileCorrotto, My.Resources.Labels.Errore, MessageBoxButton.OK, MessageBoxImage.Error);
                FileLetto = false;
            }


        }
        else
        {
            FileLetto = false;
        }
        if (FileLetto)
        {
            // setto il CRC dei dati che ho ora su visual come ultimi salvati
            // se configuro oltre al CRC nuovo ho anche i riferimenti di ultima volta che ho salvato
            // in questo modo la mia determinazione di abilitazione di salvataggio delle configurazione si basa 
            // su questi due CRC


            object tmp_oggetto = "save";
            OnExecuteValidateCommand(tmp_oggetto);
            StoreCRCPerFile = CRCPerFile;
        }
        return FileLetto;
    }

    /// <summary>
    /// Apertura di un file direttamente dal menu file. aggiungo gestore evento nel primo istante possibile
    /// </summary>
    /// <param name="sender">Nel sender ho il percorso del file, quindi lo passo direttamente come parametro al comando</param>
    /// <param name="e"></param>
    public void ApriFileMenu(object sender, EventArgs e)
    {
        // The recent-file menu passes the path as the sender, so ToString() on it gives the file
        // path.
        string Percorso_File = sender.ToString();
        if (LoadFileProject(Percorso_File))
        {
            FileRecenti.InsertFile(Percorso_File);
        }


    }
    #endregion
    #endregion

    #region Esecuzione Comandi Menu Communication

    private bool OnCanExecuteSbloccoPSWCommand(object parameter)
    {
        return _Communication.IsHardwareAvailable;
    }
    private bool OnExecuteSbloccoPSWCommand(object parameter)
    {
        _Communication.Ripristina_PSW_Default();
        return true;
    }

    #region Reset Configurazione Utente
    private bool OnCanExecuteConfUtenteRestoreCommand(object parameter)
    {
        if (_Communication.IsHardwareAvailable)
        {
            if (_Communication.IsConnected)
            {
                // Restoring the user configuration requires hardware present, a connection open
                // and the link at level 3.
                if (_Communication.LivelloConnessione == common_local.LivelliComunicazione.Livello3)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool OnExecuteConfUtenteRestoreCommand(object parameter)
    {
        if (System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, My.Resources.Labels.CancellaConfigurazione, My.Resources.Labels.info, System.Windows.Forms.MessageBoxButtons.YesNo,
            System.Windows.Forms.MessageBoxIcon.Exclamation,
            System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
        {
            _Communication.ConfUtenteRestore();
            RivalutaButton();
        }
        return true;
    }
    #endregion



    #region Aggiorna Informazioni Utente

    private bool OnCanExecuteConfigurationUserCommand(object parameter)
    {
        return true;
    }

    private bool OnExecuteConfigurationUserCommand(object parameter)
    {
        var Configurazione = new InfoUserWindow(InfoAzienda);
        Configurazione.DataContext = InfoAzienda;
        Configurazione.Show();
        return true;
    }
    #endregion

    #region EEprom Restore
    private bool OnCanExecuteEEromRestoreCommand(object parameter)
    {
        return _Communication.IsHardwareAvailable;
    }
    private bool OnExecuteEEromRestoreCommand(object parameter)
    {
        // per il backup non faccio controllo di scrittura completa.
        _Communication.EEromRestore();
        RivalutaButton();
        return true;
    }
    #endregion
    #region Start Stop monitor
    private bool OnCanExecuteMonitorCommand(object parameter)
    {
        if (_Communication.IsHardwareAvailable)
        {
            return true;
        }
        return false;
    }
    private bool OnExecuteMonitorCommand(object parameter)
    {
        UsbCom.UsbCom.RiletturaSafeGate ReadEeprom;
        int CRCproject;
        List<string> moreErrorMessage = new List<string>();
        byte[] ConfigurazioneEeprom = new byte[DIM_CONFIGURAZIONE_UTENTE];


        // richiesta bidirezione non è abilitata la prima doplice handshake faccio il monitor

        if (_Communication.IsConnected && _Communication.LivelloConnessione != common_local.LivelliComunicazione.Monitor)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // utilizzo la richiesta come metodo di disconnessione.
            OnExecuteEndConnectionCommand(null);
            // attendo obbligatorio che il monitor micro sia in standby monitor ( 3s è il tempo scan)
            System.Threading.Thread.Sleep(5000);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        if (MonitorDisabled)
        {

            common_local.ReportConnessione MyConnessioneStruc = new common_local.ReportConnessione();
            byte[] Cr_08 = new byte[DIM_MESSAGGIO_CONNESSIONE];
            // Cr_08 receives the 13-byte connection reply. ConfiguraTipoBarriera and the bit test
            // further down both read from it.
            if (_Communication.Connessione("monitor", ref MyConnessioneStruc, ref Cr_08))// nuova fase connessione
            {
                _Communication.IsConnected = true;
                ConfiguraTipoBarriera(ref Cr_08);
                Password1Segreta = "";
                Password2Segreta = "";
                VisibilitaPasswordSegreta = Visibility.Collapsed;
                _Communication.Timer1.Enabled = false;
                // attesa di fine messaggi interfaccia
                System.Threading.Thread.Sleep(150);
           
                /********************************/
                ReadEeprom = _Communication.Leggi_configurazione();
                Thread AbilitaMonitor;
                if (ReadEeprom.esito)
                {
                    // The readback buffer is shifted by one against the compiled image, so the CRC
                    // sits at indexes 31 and 32 here rather than 30 and 31. The two values are
                    // compared directly below, so both offsets must stay in step.
                    CRCproject = ReadEeprom.Rilettura[31] |
                              (ReadEeprom.Rilettura[32] << 8);

                    // Bit 0 of the first readback byte selects between the on-screen project and
                    // the device's own configuration. When it is clear, the on-screen project is
                    // compiled and must match the device. When it is set, the screen is rebuilt
                    // from the device data instead.
                    if ((ReadEeprom.Rilettura[0] & 0x01) == 0x00)
                    {
                        barriera_configurata_fili = false;
                        if ((ReadEeprom.Rilettura[0] & 0x02) != 0x00)
                        {
                            FillProg = "Blue";
                        }

                        // compilo il progetto attuale e verifico se il CRC del progetto da monitorare coincide con quello in stampa
                        if (!cc.compile(ref ConfigurazioneEeprom, ref moreErrorMessage))
                        {

                            if (System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, My.Resources.Labels.ProgettoInvalido + "\r\n"
                                   + My.Resources.Labels.MSG_MonitorEseguireLoStesso, My.Resources.Labels.info, System.Windows.Forms.MessageBoxButtons.YesNo,
                                   System.Windows.Forms.MessageBoxIcon.Exclamation,
                                   System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                            {
                                // non inserisco nel log file nessuna funzione
                                _Communication.EndMonitor();
                                _Communication.IsConnected = false;
                                MisureRealTimeVisibili = Visibility.Hidden;
                                return false;
                            }
                        }
                        else // compilazione OK
                        {
                            // This compares the CRC compiled from the current screen with the CRC
                            // stored in the device. If they differ, the monitor is stopped,
                            // because the beam layout on screen would not match the configuration
                            // actually running.
                            if ((ConfigurazioneEeprom[30] | (ConfigurazioneEeprom[31] << 8)) != CRCproject) // quello che sta in eeprom non combacia con gli stampati allora avviso l'utente per il ribaltamento delle configurazioni
                            {
                                _Communication.EndMonitor();
                                _Communication.IsConnected = false;
                                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, My.Resources.Labels.ProgettoNonCaricato, My.Resources.Labels.info
                                              , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation
                                              , System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        barriera_configurata_fili = true;
                        AggiornaSchermataConfigurazione(ref ReadEeprom);
                    }

                    // The 64 beam levels are cleared before polling starts so that old values are
                    // not drawn.
                    if (AbilitazioneLivelloRaggi)
                    {
                        LarghezzaLivelli = 200;

                        for (int i = 0; i < MAX_NUMBER_RAYS_LR; i++)
                        {
                            RispostaLivelloRaggiMonitor[i] = 0;
                        }

                    }
                }
                else
                {
                    _Communication.EndMonitor();
                    _Communication.IsConnected = false;
                    MisureRealTimeVisibili = Visibility.Hidden;
                    LarghezzaLivelli = 0;
                    return false;
                }
                // TimerLampeggio starts the blink toggle immediately, repeating every
                // PeriodoLampeggio. It is stopped with Timeout.Infinite when the monitor closes.
                TimerLampeggio.Change(0, PeriodoLampeggio);
                FillComm = "Orange";
                // Bit 1 of byte 11 of the connection reply sets barriera_configurata_fili again
                // here, overriding the value taken from the readback above. The second sensor
                // position is hidden when this bit is set.
                if ((Cr_08[11] & 0x02) == 0)
                {
                    barriera_configurata_fili = false;
                    VisibilitaPosizioneSensore2 = Visibility.Visible;
                }
                else
                {
                    barriera_configurata_fili = true;
                    VisibilitaPosizioneSensore2 = Visibility.Hidden;
                }
                if (_Communication.ConnessioneRemota)
                {
                    IsConnessioneRemota = My.Resources.Labels.ConnessioneRemota;
                }
                else
                {
                    IsConnessioneRemota = "";
                }

                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente + "   " +
                                 My.Resources.Labels.stato + ": " + My.Resources.Labels.connesso + " " + _Communication.LivelloConn;
                // While monitoring, the muting and configuration controls are disabled so the
                // project cannot be edited against the live device. The stop branch and the
                // monitor thread enable them again.
                AbilitaComboTipoMuting = false;
                AbilitaSliderTimeoutMuting = false;
                AbilitaPropertyMutingEnable = false;
                AbilitaCheckMutingParziale = false;

                AbilitaGruppoOverride = false;
                AbilitaGruppoGenerale = false;
                AbilitaGruppoMutingParziale = false;



                RivalutaButton();
                /***************************/
                CompilaMonitor();
                /***************************/
                System.Threading.Thread.Sleep(200);// attendo cmq 200ms prima di avviare monitor altrimenti il vecchio monitor ancora scrive se ho già chiuso
                AbilitaMonitor = new Thread(ThreadMonitor);
                AbilitaMonitor.CurrentUICulture = Configurator.Properties.Settings.Default.UICulture;
                AbilitaMonitor.IsBackground = true;
                // The thread is stored in slot 0 so the monitor loop can abort itself through
                // m_ThreadList when it closes.
                m_ThreadList[0] = AbilitaMonitor;
                MonitorDisabled = false;
                OpacityMonitor = "Red";
                AbilitaMonitor.Start();
            }
        }
        else
        {
            // disabilito il ciclo che legge dalla seriale il buffer, altrimenti mentre chiudo il monitor su seriali ho
            // una condizione monitor stote asyncrona rispetto il thread del monitor.
            _Communication.Timer1.Enabled = false;
            MonitorDisabled = true;
            System.Threading.Thread.Sleep(200);
            _Communication.EndMonitor();
            _Communication.IsConnected = false;
            LarghezzaLivelli = 0;
            ResetLedDisplay();
            OpacityMonitor = "Black";
            AbilitaComboTipoMuting = true;
            ColoreBackGroundComboTipoMuting = "Black";
            AbilitaSliderTimeoutMuting = true;
            ColoreSliderMutingTimeout = "Black";
            AbilitaPropertyMutingEnable = true;
            ColoreSfondoMutingEnable = "White";
            AbilitaCheckMutingParziale = true;
            AreaMutingParziale = false;

            
            AbilitaGruppoOverride = true;
            AbilitaGruppoGenerale = true;
            AbilitaGruppoMutingParziale = true;

            VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
            HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente + "   " +
                                 My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
            VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
            VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;
            MisureRealTimeVisibili = Visibility.Hidden;
            ResetLedDisplay();
            VersioneFwSafeGateRilevata = "-.-";
            Risoluzione = "--";
            NumeroRaggi = "--";
            ModelloBarriera = "--";
            VisualizzaLampadaMuting = true;
            BarrieraTRX = false;
            RivalutaButton();
        }

        return true;
    }

    // comandi per monitor real time
    private void ThreadMonitor()
    {
        UsbCom.Common.common_local.ReportMonitor ReturnCode;
        // invia al device lo stato monitor.

      byte param;
        int retry=0;
        int retry_boot = 0;
        int MaxRetry;
        int MaxRetry_boot;
        // A remote connection uses fewer retries, 2 instead of 3, and fewer reboot attempts, 1
        // instead of 2, before the link is declared lost.
        if (!_Communication.ConnessioneRemota) // gestione connessione remota
        {
            MaxRetry = 3;
            MaxRetry_boot = 2;
        }
        else // se connessione remota il ritardo in risposta è maggiore, incremento i ripetitori
        {
            MaxRetry = 2;
            MaxRetry_boot = 1;
        }
        int old_head_raggi = 1;
        byte old_raggi = 12;

        while (true)
        {
            // The toggle flips on every cycle and is sent as param. With beam levels enabled, the
            // same toggle alternates between state frames and level frames, so each kind is
            // refreshed every second cycle.
            if (!UsbCom.UsbCom.ToggleTrasmissioneMonitor) // gestione invio frme di bilanciamento per un eventuale oggetto intruso con hw diverso
            {
                param = 0;
            }
            else
            {
                param = 1;
            }

            if (!AbilitazioneLivelloRaggi) //se non è abilitata la visualizzazione dei livelli, esclude l'invio dell'altro messaggio.
            {
                ReturnCode = _Communication.LeggiDatiMonitor(ref RispostaStatoMonitor, param);
            }

            else
            {

                if (!UsbCom.UsbCom.ToggleTrasmissioneMonitor)
                {
                    ReturnCode = _Communication.LeggiDatiMonitor(ref RispostaStatoMonitor, param);
                }
                else
                {
                    ReturnCode = _Communication.LeggiLivelloRaggi(ref RispostaLivelloRaggiMonitor, param);
                }
            }


            // The toggle is static on UsbCom, so its phase carries over from one monitor session
            // to the next.
            UsbCom.UsbCom.ToggleTrasmissioneMonitor = !UsbCom.UsbCom.ToggleTrasmissioneMonitor;

            if (!ReturnCode.RichiestaFineMonitor)
            {
                if (!ReturnCode.RispostaMicro)// se non ho risposta inctemento contatore
                {
                    retry++;
                }
                // Aggiorna Interfaccia Grafica Monitor
                else
                {
                        // The UI refresh runs on the window's thread, through the application's
                        // dispatcher. The three arguments are fixed values;
                        // ReceiveThreadMonitorMessage ignores them and reads the shared buffers.
                        System.Windows.Application.Current.Dispatcher.Invoke(ThreadMonitor_NotifyMainWindow, old_head_raggi, old_raggi, false);
                    // azzera il contatore se hai ricezione buona off retry
                    retry = 0;
                    // attendo buffer full per poter ripristinare la visualizzazione dello stato barriera
                    // attendo il caso in cui barriera già configurata = notifico comunque allo stato della barriera.
                    retry_boot = 0;
                }
            }
            else// utente richiesta fine monitor
            {
                MonitorDisabled = true;// setto flag di fine mntor
                ResetLedDisplay();
            }


            // gestione massimo tempo totale di retry monitor.
            if (retry >= MaxRetry)
            {
                if (retry_boot < MaxRetry_boot)
                {
                    retry_boot++;
                    _Communication.azzera_sequenze();
                    // durante la connessione il contatore viene azzerato.
                    retry = 0;
                    // attendo un tempo in modo che si colleghi in modo stabile. ma con questa comanda il micro deve anche cambiare sincronia.
                    byte[] Broadcast_bufferLL = new byte[constant_pc.MAX_MESSAGE_LEN_PC];
                    // Only bytes 2 to 4 of the 150-byte broadcast buffer are set; all other bytes
                    // stay zero.
                    Broadcast_bufferLL[2] = 2;//CONNESSIONE_EXT_BOOT
                    Broadcast_bufferLL[3] = constant_pc.BROADCAST_COMMAND_PC;
                    Broadcast_bufferLL[4] = constant_pc.INIT_COMMUNICATION;
                    _Communication.Spedisci_messaggio_broadcast(ref Broadcast_bufferLL);
                    System.Threading.Thread.Sleep(150);
                    _Communication.Spedisci_messaggio_broadcast(ref Broadcast_bufferLL);
                    System.Threading.Thread.Sleep(150);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(String.Format(My.Resources.Labels.SafeGateNonComunica, My.Resources.CompanyLabels.Barriera), My.Resources.Labels.info, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    MonitorDisabled = true;
                    ResetLedDisplay();
                }
            }

            // Closing resets the UI and then aborts the current thread, since slot 0 holds this
            // thread. Nothing after Abort runs.
            if (MonitorDisabled)
            {
                // chiudo il monitor
                _Communication.Timer1.Enabled = false;
                TimerLampeggio.Change(Timeout.Infinite, Timeout.Infinite);
                ResetLedDisplay();
                OpacityMonitor = "Black";

                AbilitaComboTipoMuting = true;
                ColoreBackGroundComboTipoMuting = "Black";
                AbilitaSliderTimeoutMuting = true;
                ColoreSliderMutingTimeout = "Black";
                AbilitaPropertyMutingEnable = true;
                ColoreSfondoMutingEnable = "White";

                AbilitaCheckMutingParziale = true;
                AreaMutingParziale = false;
                AbilitaGruppoOverride = true;
                AbilitaGruppoGenerale = true;
                AbilitaGruppoMutingParziale = true;
                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente + "   " +
                                 My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
                VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
                VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;

                ((Thread)m_ThreadList[0]).Abort();
            }
        }
    }

    public void ReceiveThreadMonitorMessage(int Index, byte Code, bool AggiungiLinee)
    {

            AggiornaMisureMonitor(ref RispostaStatoMonitor, ref RispostaLivelloRaggiMonitor);
            OnChangeLineColorMonitor();
        


    }

    private void AggiornaMisureMonitor(ref byte[] RispostaMonitor, ref UInt16[] LivelliMonitor)
    {
        // Byte 0 gives the frame length L. Byte L-1 carries the four sensor bits and byte L
        // carries the status flags. Beam bytes start at index 3 and there are L-4 of them. For
        // example, with L=10, sensors are in [9], status in [10], and beams in [3]..[8].
        int indiceSensori = RispostaMonitor[0] - 1;
        int indiceStato = RispostaMonitor[0];
        //verifichiamo gli stati delle sicurezze interne


        #region Visualizzo Sensori
        int byteRaggi;

        byteRaggi = RispostaMonitor[0] - 4;
        // j_value goes 1, 2, 4, 8, one bit for each sensor lamp 1 to 4.
        for (int j_value = 1; j_value < 16; j_value <<= 1)
        {
            if ((RispostaMonitor[indiceSensori] & j_value) != 0)
            {
              switch (j_value)
              {
                  case 0x01:
                      FillSensor1 = "#FED700";
                      break;
                  case 0x02:
                      FillSensor2 = "#FED700";
                      break;
                  case 0x04:
                      FillSensor3 = "#FED700";
                      break;
                  case 0x08:
                      FillSensor4 = "#FED700";
                      break;
              }
            }
            else
            {
                  switch (j_value)
              {
                  case 0x01:
                      FillSensor1 = "#ECE9D8";
                      break;
                  case 0x02:
                      FillSensor2 = "#ECE9D8";
                      break;
                  case 0x04:
                      FillSensor3 = "#ECE9D8";
                      break;
                  case 0x08:
                      FillSensor4 = "#ECE9D8";
                      break;
              }
            }
        }
        #endregion

        #region Visualizzo Comunicazione e Muting PArziale

        //GESTIONE Rosso Mutti Parziale
        if ((RispostaMonitor[indiceStato] & 0x80) == 0)
        {
            FillComm = "Orange";
            conta_toggle = 0;
            visto_toggle = false;
        }
        else
        {
            if (ToggleBlinkRequest == true)
            {
                if (visto_toggle == false)
                {
                    conta_toggle++;

                    if (conta_toggle >= 4)
                    {
                        FillComm = "Blue";
                    }
                    else
                    {
                        FillComm = "Orange";
                    }
                }

                visto_toggle = true;
            }
            else
            {
                visto_toggle = false;
                if (conta_toggle >= 4)
                {
                    conta_toggle = 0;
                }
            }

        }
        #endregion

        #region abilitazione gruppo Muting Parziale

        if ((RispostaMonitor[indiceStato] & 0x40) == 0)
        {
            AreaMutingParziale = false;
        }
        else
        {
            AreaMutingParziale = true;
        }
        #endregion

        #region Visualizzo Muting e Lampeggio Muting


        //GESTIONE Rosso Muting Parziale
        if ((RispostaMonitor[indiceStato] & 0x08) != 0)
        {
            FillBreakGuard = "LimeGreen";
            FillClear = "#ECE9D8";
            MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - yellow.png";
            FillMuting = "#FED700";
            FillOverride = "#ECE9D8";

        }
        else
        {
            if ((RispostaMonitor[indiceStato] & 0x10) != 0) // > 16
            {
                FillBreakGuard = "LimeGreen";
                FillClear = "#ECE9D8";
                if (ToggleBlinkRequest == true)
                {
                    MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - yellow.png";
                }
                else
                {
                    MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - white.png";
                }

                FillMuting = "#ECE9D8";
                FillOverride = "#FED700";
            }
            else
            {
                if ((RispostaMonitor[indiceStato] & 0x20) != 0) // > 32
                {

                    // Under 0x20, bit 0x02 clear lights the break lamp red. Bit 0x02 set turns it
                    // off.
                    if ((RispostaMonitor[indiceStato] & 0x02) == 0 )
                    {
                        FillBreakGuard = "Red";
                    }
                    else
                    {
                        FillBreakGuard = "#ECE9D8";
                    }

                    FillClear = "#ECE9D8";
                    FillMuting = "#ECE9D8";

                    if (ToggleBlinkRequest == true)
                    {
                        FillOverride = "#FED700";
                        MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - yellow.png";
                    }
                    else
                    {
                        FillOverride = "#ECE9D8";
                        MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - red.png";
                    }

                }
                else
                {
                    FillOverride = "#ECE9D8";
                    FillMuting = "#ECE9D8";
                    // barriera non in conufsione gestisco solo il rosso verde
                    if ((RispostaMonitor[indiceStato] & 0x01) == 0)// stato barriera rossa
                    {
                        if ((RispostaMonitor[indiceStato] & 0x04) == 0)
                        {
                            FillClear = "#ECE9D8";
                            FillBreakGuard = "Red";
                            MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - red.png";
                        }
                        else
                        {
                            FillClear = "#FED700";
                            FillBreakGuard = "#ECE9D8";
                            if (ToggleBlinkRequest == true)
                            {
                                MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - yellow.png";
                            }
                            else
                            {
                                MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - green.png";
                            }
                        }
                    }
                    else
                    {
                        FillBreakGuard = "LimeGreen";
                        MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - green.png";
                        FillClear = "#ECE9D8";
                    }
                }
            }
        }
        #endregion

        #region Visualizzo Se barriera CBO
        int NumeroRaggi;
        int SommaRaggi;
        int k;
        // quello successivo ovviamente è il numero di raggi che compone la barrira
        NumeroRaggi = Convert.ToInt32(this.NumeroRaggi); // quanti raggi ci sono in totale
        k = 1;                                              // primo raggi 1
        SommaRaggi = 0;
        int count_fbo = 0;
        int count_lbo = 0;
        int count_nbo = 0;
        bool FBO_utilizzato = false;
        bool LBO_utilizzato = false;
        FBO_Monitor = "0";
        LBO_Monitor = "0";
        NBO_Monitor = "0";
        CBO_Monitor = "0";
        NCBO_Monitor = "0";
        // Each beam byte holds 8 beams, and a clear bit means that beam is interrupted. k numbers
        // beams from 1. FBO is the first interrupted beam, LBO the last, and NBO the total. NCBO
        // is the longest run of adjacent interrupted beams, and count_fbo is where that run
        // starts.
        for (int l = 0; l < byteRaggi; l++)
        {
            try
            {
                for (int bit_pos = 1; bit_pos < 0x100; bit_pos <<= 1)// 6x8 = max 48 raggi più 16 sicurtezze esterne.
                {
                    if ((RispostaMonitor[l + 3] & bit_pos) == 0)//=0
                    {

                        if (!FBO_utilizzato)
                        {
                            FBO_Monitor = k.ToString();
                            FBO_utilizzato = true;
                        }

                        if (!LBO_utilizzato)
                        {
                            // count_lbo records where the current run starts. It is reset by
                            // setting LBO_utilizzato to false whenever a clear beam is found.
                            count_lbo = k;
                            LBO_utilizzato = true;

                        }
                        LBO_Monitor = k.ToString();
                        SommaRaggi++;
                        NBO_Monitor = SommaRaggi.ToString();
                        count_nbo++;
                    }
                    else // devo chiudere il conteggio di raggi adiacenti bloccati e kiudere il conto attuale
                    {
                        LBO_utilizzato = false;
                        // aggiorno il count_fbo solo se il conteggio attuale di raggi oscurati continui è maggiore di quello salvato
                        if (count_nbo > Convert.ToInt32(NCBO_Monitor))
                        {
                            // qui devo aggiornare l'NCBO, devo salvare il raggio in inizio
                            NCBO_Monitor = count_nbo.ToString();
                            count_fbo = count_lbo;
                        }

                        count_nbo = 0;
                        // IL raggio 0/63/64 non c'è nel microcontrollore è solo una convenzione per collegamento tra due RS485 fisiche ( raggi sequenziale 1 - this->numero di raggi).
 
                    }
                    k = k + 1;

                    // The longest run is checked after every beam as well, so a run that reaches
                    // the last beam is still counted.
                    if (count_nbo > Convert.ToInt32(this.NCBO_Monitor))
                    {
                        // qui devo aggiornare l'NCBO, devo salvare il raggio in inizio
                        NCBO_Monitor = count_nbo.ToString();
                        count_fbo = count_lbo;
                    }

                    // CBO is the start of the longest run plus half its length, using integer
                    // division. For example, a run starting at beam 5 with length 4 gives CBO 7.
                    this.CBO_Monitor = (count_fbo + Convert.ToInt32(this.NCBO_Monitor) / 2).ToString();
                    // Decoding stops once the configured beam count is used up, so spare bits in
                    // the last byte are ignored.
                    NumeroRaggi--; // decremento subito il numero di raggi, per poter acciarciare premeturamente il while su num raggi
                    if (NumeroRaggi == 0)
                    {
                        break;
                    }

                }
                if (NumeroRaggi == 0)
                {
                    break;
                }
            }
            catch
            {
                break;
            }

        }
        #endregion

    }

    public void TimerLampeggio_Tick(object state)
    {
            // This is called from the TimerLampeggio callback. Each call flips the blink phase that
            // the lamp logic reads.
            ToggleBlinkRequest = !ToggleBlinkRequest;
    }
        /// <summary>
        /// reset visualizzazione led hw per la barriera
        /// </summary>
    private void ResetLedDisplay()
    {
        FBO_Monitor = "0";
        LBO_Monitor = "0";
        NBO_Monitor = "0";
        CBO_Monitor = "0";
        NCBO_Monitor = "0";

        FillComm = "#ECE9D8";
        FillProg = "#ECE9D8";
        FillBreakGuard = "#ECE9D8";
        FillClear = "#ECE9D8";
        FillMuting = "#ECE9D8";
        FillOverride = "#ECE9D8";
        FillSensor1 = "#ECE9D8";
        FillSensor2 = "#ECE9D8";
        FillSensor3 = "#ECE9D8";
        FillSensor4 = "#ECE9D8";
        MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - white.png";
    }

    /// <summary>
    /// Compilo grafico monitor
    /// </summary>
    private void CompilaMonitor()
    {
        //DATI UTILI GRAFICI
        int Pitch;
        int NumRaggi;
        string StrRisoluzione;


        // compilo dato monitor grafico
        NumRaggi = Convert.ToInt32(this.NumeroRaggi);
        StrRisoluzione = Risoluzione;
        PosizioneTopBarrieriaCenter = 0;
        // With no resolution known, the value falls back to 2, the case whose pitch depends on the
        // beam count.
        if (StrRisoluzione == "--")
        {
            StrRisoluzione = "2";
        }
        // Only the first word of the resolution text is parsed. For example, "30 mm" gives 30.
        switch (Convert.ToInt32(StrRisoluzione.Split(' ', '\t')[0]))
        {
            case 2:
                switch (NumRaggi)
                {
                    case 2:
                        Pitch = 224;
                        break;
                    case 3:
                        Pitch = 168;
                        break;
                    case 4:
                        Pitch = 121;
                        break;
                    default: // 31 - ERROR
                        Pitch = 0;
                        break;
                }
                break;
            case 30:
                Pitch = 7;
                // Bars with fewer than 19 beams are drawn at double pitch so that short bars still
                // fill the picture.
                if (NumRaggi < 19)
                {
                    Pitch *= 2; // stesso discorso di prima, accumulo dei decimali, non mi va bene la divisone, prefriright l'aggiunta
                }
                break;
            case 40:
                Pitch = 9;
                if (NumRaggi < 19)
                {
                    Pitch *= 2; // stesso discorso di prima
                }
                break;
            case 50:
                Pitch = 11;
                if (NumRaggi < 19)
                {
                    Pitch *= 2; // stesso discorso di prima
                }
                break;
            case 90:
                Pitch = 15;
                if (NumRaggi < 19)
                {
                    Pitch *= 2; // stesso discorso di prima
                }
                break;
            default: // 31 - ERROR
                Pitch = 0;
                break;
        }
        // The drawn height is pitch times the gaps between beams. For example, resolution 30 with
        // 30 beams gives 7 × 29 = 203, so Down = 70 + 63 = 133 and Center = 60.
        AltezzaZonaProtetta = Pitch * (NumRaggi - 1);

        // posizione raggi
        PosizioneTopBarrieriaDown = 70 + (AltezzaZonaProtetta - 140);

        if (PosizioneTopBarrieriaDown < 70)
        {
            PosizioneTopBarrieriaDown = 70;
        }

        // Heights that give Down between 245 and 369 move the centre proportionally. From 370 up,
        // the pitch is scaled by 370/Down and kept at least 1, and the geometry is worked out
        // again.
        if ((PosizioneTopBarrieriaDown >= 245) && (PosizioneTopBarrieriaDown < 370))
        {
            PosizioneTopBarrieriaCenter = 60 + (PosizioneTopBarrieriaDown - 230);

        }
        else if (PosizioneTopBarrieriaDown >= 370)
        {
            // For example, Down = 740 gives a scale of 0.5, so a pitch of 15 becomes 7.
            Pitch = (int)(Pitch * (370.0 / PosizioneTopBarrieriaDown));
            if (Pitch < 1)
            {
                Pitch = 1;// tengo naturalmente una sola la sequenza
            }
            AltezzaZonaProtetta = Pitch * (NumRaggi - 1);
            PosizioneTopBarrieriaDown = 70 + (AltezzaZonaProtetta - 140);
            PosizioneTopBarrieriaCenter = 60 + (PosizioneTopBarrieriaDown - 230);
            if (PosizioneTopBarrieriaCenter < 60)
            {
                PosizioneTopBarrieriaCenter = 60;
            }

        }
        else
        {
            PosizioneTopBarrieriaCenter = 60;
        }


        // posizione sincro
        PosizioneTopSincroStringa = TopBarriera - 25;
        // creo il tutto per i raggi
        // leggenda
        // byte 1 = numero raggi
        // byte 2 = distanza tra raggi in pixel
        // byte 3 = altezza totale, perchè variabile e dipende anche dal modello di monitor che gira
        DatiRaggi[0] = NumRaggi;
        // DatiRaggi holds beam count, pitch and top offset, and OnAddLineMonitor reads them to
        // draw the beams. They must be set before that call.
        DatiRaggi[1] = Pitch;
        DatiRaggi[2] = TopBarriera;

        //prima istruzione di codice per inizializzazioni raggi devo sempre passare da qui
        if (IsPartialMutingEnabled)
        {
            // sempre configurato con mutiing parziale pulsante sempre abilitato
            if (_IsParzialeConDisable)
            {
                AreaMutingParziale = true;// sotto spacco
            }
            else
            {
                AreaMutingParziale = false;// nel visivo gestisco solo il true false, ovviamene visivo non in quello calcolo
            }
        }



        OnAddLineMonitor();

        // compilo dati aree di pericolo
        // 4, offset 70 +( 8to1) posizione del primo raggio,8px il salto tra raggi, +10 Height immagine /2, raggio ultimo -
        Xbase = 4;
        Y1base = TopBarriera - 10;
        // The danger area spans from 10 px above the first beam to 10 px below the last one.
        Y2base = ((NumRaggi - 1) * Pitch) + TopBarriera + 10;
        Xdebole = 78;
        Xrilevamento = 48;


    }


    /// <summary>
    /// Recupero l'istanza dello stato della barriera
    /// </summary>
    public static MainViewModel Instance
    {
        get {return _instance;}
    }

    #endregion
    #endregion
	}
}
