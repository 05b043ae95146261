/*
 * Handles the commands that connect to the barrier through _Communication, read its stored
 * configuration back into the editor, report and validate the configuration being edited, and end
 * the connection. When connecting, the handshake response goes to ConfiguraTipoBarriera, which
 * sets the firmware version, resolution, beam count and model label. It can then read the
 * passwords and the stored configuration, and AggiornaSchermataConfigurazione copies that
 * configuration byte by byte onto the editor's selected values. Timer1 on _Communication is
 * switched off before each direct device request and switched back on only after a successful
 * answer, and RivalutaButton is called after connection state changes. The handlers share
 * IsConnected on _Communication, barriera_configurata_fili (which blocks sending a configuration)
 * and CRCPerFile (which validation sets).
 */
using My.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SafeGateConfigurator.UsbCom.Common;
using SafeGateConfigurator.Compilation;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using SafeGateConfigurator.UsbCom;
using static UsbCom.Common.common;

namespace SafeGateConfigurator.ViewModel
{
    public partial class MainViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// The report only uses values held in the editor, so it can run whether or not a barrier
        /// is connected.
        /// </summary>
        bool OnCanExecuteReportCommand(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Shows the project's information and each setting as its list shows it, then the CRC, or
        /// the compile messages when the configuration does not compile.
        /// </summary>
        bool OnExecuteReportCommand(object parameter)
        {
            // These are fresh buffers for each report, so messages or bytes from an earlier run
            // never appear in it.
            List<string> Errori = new List<string>();
            byte[] Configurazione = new byte[DIM_CONFIGURAZIONE_UTENTE];
            // The bool returned by cc.compile decides how the report ends: with a CRC taken from
            // Configurazione, or with the messages left in Errori.
            bool Compilato = cc.compile(ref Configurazione, ref Errori);

            string Stampa = Labels.InfoAzienda + ": " + InfoAzienda.Azienda + "\r\n"
                          + Labels.InfoUser + ": " + InfoAzienda.User + "\r\n"
                          + Labels.InfoProgetto + ": " + InfoAzienda.NomeProgetto + "\r\n\r\n";

            // Each setting is found by looking up the entry in its option list whose index equals
            // the selected value. FirstOrDefault gives null when nothing matches, and joining null
            // to a string adds nothing, so the label is then followed by an empty value.
            Stampa += Labels.tipomuting + ": " + TipoMuting.Where(t => t.MutingTypeIndex == SelectedTipoMuting).Select(t => t.TypeMuting).FirstOrDefault() + "\r\n";
            // Settings that have an enable flag print the noactive label instead of the looked-up
            // value when the flag is off.
            Stampa += Labels.tipoenable + ": " + (IsWithEnabled ? TipoEnable.Where(t => t.EnableTypeIndex == SelectedTipoEnable).Select(t => t.TypeEnable).FirstOrDefault() : Labels.noactive) + "\r\n";
            // TimeOut goes through a new TimeoutConverter in the current culture, so the report
            // shows it as that converter formats it and not as the raw number.
            Stampa += Labels.TimeOut + ": " + new Converters.TimeoutConverter().Convert(TimeOut, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) + "\r\n";
            Stampa += Labels.temposensori + ": " + SecTempoSensori.Where(t => t.SecSens == SelectedTempoSensori).Select(t => t.TempoSensori).FirstOrDefault() + "\r\n";
            // Boolean settings are printed with bool.ToString, so they show as True or False and
            // are not localised.
            Stampa += Labels.TempoMinimoSensori + ": " + AbilitaTempoMinimo + "\r\n";
            Stampa += Labels.tempofinemut + ": " + SecTempoFineMuting.Where(t => t.SecFinMut == SelectedTempoFineMuting).Select(t => t.TempoFineMuting).FirstOrDefault() + "\r\n";
            Stampa += Labels.blindtime + ": " + SecBlindTime.Where(t => t.SecBlindT == SelectedBlindTime).Select(t => t.BlindTime).FirstOrDefault() + "\r\n";
            Stampa += Labels.direzione + ": " + NumDirezione.Where(t => t.NumDir == SelectedDirezione).Select(t => t.Direzione).FirstOrDefault() + "\r\n";
            Stampa += Labels.ChiusuraMuting + ": " + NumChiusuraMuting.Where(t => t.NumChiusMut == SelectedChiusuraMuting).Select(t => t.ChiusuraMuting).FirstOrDefault() + "\r\n";
            Stampa += Labels.PosizioneSensore2 + ": " + PosizioneSensore2.Where(t => t.PosSensore2Index == SelectedPosizioneSensore2).Select(t => t.PosSensore2).FirstOrDefault() + "\r\n";
            Stampa += Labels.GapSensori + ": " + (IsGapSensEnabled ? GapSensori.Where(t => t.TempoGapSensoriIndex == SelectedTempoGapSensori).Select(t => t.TempoGapSensori).FirstOrDefault() : Labels.noactive) + "\r\n";
            // When override is enabled, the pulsed-muting choice and the override time are printed
            // on one line, separated by a comma.
            Stampa += Labels.OverrideModo + ": " + (OverrideAbilitato ? NumPulsedMuting.Where(t => t.NumPulsedMut == SelectedPulsedMuting).Select(t => t.PulsedMuting).FirstOrDefault()
                          + ", " + TempoOverride.Where(t => t.TimeOverrideIndex == SelectedTempoOverride).Select(t => t.TimeOverride).FirstOrDefault() : Labels.noactive) + "\r\n";
            Stampa += Labels.SensoriOccupati + ": " + ConSensoriOccupati + "\r\n";
            Stampa += Labels.TempoLetturaK + ": " + (IsK1K2Enabled ? K1K2TimeOut.Where(t => t.K1K2TimeOutIndex == SelectedK1K2TimeOut).Select(t => t.K1K2_TimeOut).FirstOrDefault() : Labels.noactive) + "\r\n";
            Stampa += Labels.RiarmoAutomatico + ": " + IsMutingAuto + "\r\n";
            Stampa += Labels.VerificaDistaccoLampadaEsterna + ": " + VerificaDistaccoLampadaEsterna + "\r\n";
            Stampa += Labels.PartialMutingEnable + ": " + (IsPartialMutingEnabled ? Labels.NumeroRaggi + " " + PartialMutingRaysNum : Labels.noactive) + "\r\n";
            // Partial-muting control prints the fixed English words Disable or Enable, chosen by
            // IsParzialeConDisable, and only when partial muting is enabled.
            Stampa += Labels.ControlloMutingParziale + ": " + (IsPartialMutingEnabled ? (IsParzialeConDisable ? "Disable" : "Enable") : Labels.noactive) + "\r\n\r\n";

            // The CRC is read little-endian, with byte 30 low and byte 31 high. For example, 0x34
            // and 0x12 give 0x1234, and X4 pads it to four hex digits, printed as "1234H".
            if (Compilato)
                Stampa += "CRC: " + ((UInt16)(Configurazione[30] + (Configurazione[31] << 8))).ToString("X4") + "H";
            else
                Stampa += Labels.attenzione + "\r\n" + string.Join(Environment.NewLine, Errori);

            // The report box is owned by ForegroundWindow.Instance, and the command returns true
            // whatever the outcome.
            System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Stampa, Labels.ReportValidazione, System.Windows.Forms.MessageBoxButtons.OK);
            return true;
        }
        /// <summary>
        /// Returns false only when cc.compile fails and leaves messages in Errori. When the
        /// parameter's text is "save", neither message box is shown, so the caller gets only the
        /// return value and, on success, CRCPerFile.
        /// </summary>
        public bool OnExecuteValidateCommand(object parameter)
        {
            List<string> Errori = new List<string>();
            string Risultato = "";
            byte[] Configurazione = new byte[DIM_CONFIGURAZIONE_UTENTE];

            // Replacing null with an empty string lets the later parameter.ToString() calls run
            // without a null check.
            if (parameter == null)
                parameter = "";

            // If the result is false but Errori is empty, nothing is shown, CRCPerFile is not
            // changed and the method still returns true.
            if (cc.compile(ref Configurazione, ref Errori) == false)
            {
                // Every message is followed by a newline, and a blank line closes the list, so the
                // KO box lists one message per line under the warning label.
                if (Errori.Count != 0)
                {
                    var Error = Errori.GetEnumerator();
                    Risultato = Labels.attenzione + "\r\n";

                    while (Error.MoveNext())
                    {
                        Risultato += Error.Current + Environment.NewLine;
                    }
                    Risultato += "\r\n";
                    if (parameter.ToString() != "save")
                        System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Risultato, Labels.ReportValidazione + ": " + "KO");

                    return false;
                }
            }
            else
            {
                // Same little-endian read as in the report: byte 30 is the low byte and byte 31
                // the high byte.
                UInt16 crc = (UInt16)(Configurazione[30] + (Configurazione[31] << 8));
                // On success, any messages still in Errori are shown as notes under the CRC rather
                // than as errors.
                if (Errori.Count != 0)
                {
                    var Error = Errori.GetEnumerator();
                    while (Error.MoveNext())
                    {
                        Risultato += Error.Current + Environment.NewLine;
                    }
                    Risultato += "\r\n";
                }
                string Stampa = "CRC:" + " " + crc.ToString("X4") + "H";

                // The notes section is added only when at least one message was collected, so a
                // clean result shows just the CRC line.
                if (Risultato != "")
                {
                    Stampa += "\r\n";
                    Stampa += "\r\n";
                    Stampa += Labels.Note + ":" + "\r\n";
                    Stampa += Risultato;
                }
                if (parameter.ToString() != "save")
                    System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Stampa, Labels.ReportValidazione + ": " + "OK", System.Windows.Forms.MessageBoxButtons.OK);

                // CRCPerFile is updated on every successful run, including silent "save" runs, and
                // is never changed on failure.
                CRCPerFile = crc;
            }

            return true;
        }


        /// <summary>
        /// Connecting is possible only when the hardware is present and no connection is open yet.
        /// </summary>
        bool OnCanExecuteConnectionCommand(object parameter)
        {
            return !_Communication.IsConnected && _Communication.IsHardwareAvailable;
        }

        /// <summary>
        /// Reads the handshake response: bytes 6 to 8 are the firmware version, byte 9 is the
        /// resolution code, byte 10 is the beam count, and bit 0 of byte 11 chooses the model
        /// family. Two switches on the resolution code first set the resolution display, then the
        /// model label and the flags.
        /// </summary>
        private void ConfiguraTipoBarriera(ref byte[] ArrayRisposta)
        {
            byte Raggi = ArrayRisposta[10];
            byte Risoluzione = ArrayRisposta[9];

            // For example, bytes 1, 4 and 2 give the text "1.4.2".
            VersioneFwSafeGateRilevata = (ArrayRisposta[6]).ToString() + "." + (ArrayRisposta[7]).ToString() + "." + (ArrayRisposta[8]).ToString();
            
            // Codes 30, 40, 50 and 90 are shown directly in millimetres, and codes 130 to 190 are
            // shown after subtracting 100, so 140 becomes "40 mm". All other codes show "--" and
            // hide the real-time measures, but the beam count is shown in every case.
            switch (Risoluzione)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 100:
                    this.Risoluzione = "--";
                    NumeroRaggi = Raggi.ToString();
                    MisureRealTimeVisibili = Visibility.Hidden;
                    break;
                case 30:
                case 40:
                case 50:
                case 90:
                    this.Risoluzione = Risoluzione.ToString() + " mm";
                    NumeroRaggi = Raggi.ToString();
                    MisureRealTimeVisibili = Visibility.Visible;
                    break;
                case 130:
                case 140:
                case 150:
                case 190:
                    // Subtracting 100 is safe here because only codes of 130 or more reach this
                    // branch.
                    this.Risoluzione = ((byte)(Risoluzione - 100)).ToString() + " mm";
                    NumeroRaggi = Raggi.ToString();
                    MisureRealTimeVisibili = Visibility.Visible;
                    break;
                default:
                    this.Risoluzione = "--";
                    NumeroRaggi = Raggi.ToString();
                    MisureRealTimeVisibili = Visibility.Hidden;
                    break;
            }

            // Bit 0 of byte 11 chooses one of two base model labels and whether the muting lamp is
            // shown. The second switch below then adds a size suffix to that label or replaces it.
            if ((ArrayRisposta[11] & 0x01) == 0)
            {
                ModelloBarriera = "SMP";
                VisualizzaLampadaMuting = false;
            }
            else
            {
                ModelloBarriera = "SMPO";
                VisualizzaLampadaMuting = true;
            }

            bool IsCustomModel;

            // The flag comes from resource text. bool.TryParse accepts only "true" or "false",
            // ignoring case, and any other text leaves IsCustomModel false.
            if (bool.TryParse(My.Resources.CompanyLabels.CustomModel, out IsCustomModel) == false)
                IsCustomModel = false;

            // For resolution codes 30 and 40, the beam count must match one of the listed cases.
            // For example, code 30 with 16 beams adds " 303" to the base label. When IsCustomModel
            // is set, the whole label is replaced by a fixed code, or by "--" where the table has
            // none.
            switch (Risoluzione)
            {
                case 30:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = false;
                    switch (Raggi)
                    {
                        case 16:
                            ModelloBarriera += " 303";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H031N";
                            break;
                        case 23:
                            ModelloBarriera += " 453";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H046N";
                            break;

                        case 31:
                            ModelloBarriera += " 603";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H061N";
                            break;

                        case 38:
                            ModelloBarriera += " 753";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H076N";
                            break;

                        case 46:
                            ModelloBarriera += " 903";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H091N";
                            break;

                        case 53:
                            ModelloBarriera += " 1053";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H106N";
                            break;

                        case 61:
                            ModelloBarriera += " 1203";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H121N";
                            break;

                        case 68:
                            ModelloBarriera += " 1353";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H136N";
                            break;

                        case 76:
                            ModelloBarriera += " 1503";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H151N";
                            break;

                        case 83:
                            ModelloBarriera += " 1653";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA30H166N";
                            break;

                        case 91:
                            ModelloBarriera += " 1803";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 98:
                            ModelloBarriera += " 1953";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 106:
                            ModelloBarriera += " 2103";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 113:
                            ModelloBarriera += " 2253";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 121:
                            ModelloBarriera += " 2303";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 128:
                            ModelloBarriera += " 2353";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        // An unlisted beam count replaces the whole label with "--", so the base
                        // label set from byte 11 is lost.
                        default:
                            ModelloBarriera = "--";
                            break;
                    }
                             
                       
                    break;
                // Same scheme for code 40, with its own beam counts and suffixes ending in 4. For
                // example, 31 beams adds " 904".
                case 40:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = false;
                    switch (Raggi)
                    {
                        case 11:
                            ModelloBarriera += " 304";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;
                        case 16:
                            ModelloBarriera += " 454";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 21:
                            ModelloBarriera += " 604";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 26:
                            ModelloBarriera += " 754";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 31:
                            ModelloBarriera += " 904";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H091N";
                            break;

                        case 36:
                            ModelloBarriera += " 1054";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H106N";
                            break;

                        case 41:
                            ModelloBarriera += " 1204";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H121N";
                            break;

                        case 46:
                            ModelloBarriera += " 1354";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H136N";
                            break;

                        case 51:
                            ModelloBarriera += " 1504";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H151N";
                            break;

                        case 56:
                            ModelloBarriera += " 1654";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H166N";
                            break;

                        case 61:
                            ModelloBarriera += " 1804";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H181N";
                            break;

                        case 66:
                            ModelloBarriera += " 1954";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H196N";
                            break;

                        case 71:
                            ModelloBarriera += " 2104";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H211N";
                            break;

                        case 76:
                            ModelloBarriera += " 2254";
                            if (IsCustomModel)
                                ModelloBarriera = "XUSL4MA40H226N";
                            break;

                        case 81:
                            ModelloBarriera += " 2304";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        case 86:
                            ModelloBarriera += " 2354";
                            if (IsCustomModel)
                                ModelloBarriera = "--";
                            break;

                        default:
                            ModelloBarriera = "--";
                            break;
                    }


                    break;

                // Code 2 accepts only 2, 3 or 4 beams and adds the count followed by "B". For
                // example, 3 beams adds " 3B", and the custom code is chosen from the same beam
                // count.
                case 2:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = false;
                    switch (Raggi)
                    {
                        case 2:
                        case 3:
                        case 4:
                            ModelloBarriera += " " + Raggi.ToString() + "B";
                            if (IsCustomModel)
                            {
                                if (Raggi == 2)
                                    ModelloBarriera = "XUSL4MA2BB051N";
                                else if(Raggi == 3)
                                    ModelloBarriera = "XUSL4MA3BB081N";
                                else
                                    ModelloBarriera = "XUSL4MA4BB091N";
                            }
                            break;
                        default:
                            ModelloBarriera = "--";
                            break;

                    }

                    break;

                // Code 100 accepts the same beam counts, adds the suffix "B LR" and enables
                // AbilitazioneLivelloRaggi. It has no custom replacement.
                case 100:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = true;
                    switch (Raggi)
                    {
                        case 2:
                        case 3:
                        case 4:
                            ModelloBarriera += " " + Raggi.ToString() + "B LR";
                            break;
                        default:
                            ModelloBarriera = "--";
                            break;
                    }

                    break;
                // Codes 130, 140, 150 and 190 enable AbilitazioneLivelloRaggi but always set the
                // label to "--".
                case 130:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera = "--";
                    break;

                case 140:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera = "--";

                    break;

                case 150:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera = "--";

                    break;

                case 190:
                    BarrieraTRX = false;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera = "--";
                    break;

                // Codes 3, 4 and 5 mark the barrier as TRX and add a fixed suffix whatever the
                // beam count byte says.
                case 3:
                    BarrieraTRX = true;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera += " 2B TRX";
                    break;

                case 4:
                    BarrieraTRX = true;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera += " 3B TRX";
                    break;

                case 5:
                    BarrieraTRX = true;
                    AbilitazioneLivelloRaggi = true;
                    ModelloBarriera += " 4B TRX";
                    break;

                // Any other code clears both flags and sets the label to "--", which matches the
                // "--" resolution set by the first switch.
                default:
                    BarrieraTRX = false;
                    ModelloBarriera = "--";
                    AbilitazioneLivelloRaggi = false;
                    break;
            }


        }

        /// <summary>
        /// Runs in this order: the handshake, parsing the barrier type, the optional password read,
        /// reading the configuration, then warnings that depend on the status bits. Every device
        /// call here is synchronous on the calling thread, and the Sleep pauses block it too.
        /// </summary>
        bool OnExecuteConnectionCommand(object parameter)
        {
            UsbCom.UsbCom.RiletturaSafeGate ConfigurazioneLetta;
            byte[] ArrayRisposta = new byte[DIM_MESSAGGIO_CONNESSIONE];
            string Password1 = "";
            string Password2 = "";


            // Without hardware, only a warning box is shown and no connection state changes.
            if (_Communication.IsHardwareAvailable) // con IsHardwareAvailable verifico che SafeGate COM è presente
            {
                string risultato;
                var ReportConnec = new SafeGateConfigurator.UsbCom.Common.common_local.ReportConnessione();

                // When the handshake fails, nothing is changed, no message is shown and
                // RivalutaButton is not called.
                if (_Communication.Connessione("Livello", ref ReportConnec, ref ArrayRisposta))
                {
                    // Timer1 and IsConnected are set before the response is parsed, so the
                    // connection counts as open even if later reads fail.
                    this._Communication.Timer1.Enabled = true;

                    _Communication.IsConnected = true; // se si presenta l'hardware ed è collegato al cavo, restituisce TRUE

                    ConfiguraTipoBarriera(ref ArrayRisposta);

                    // These are the starting indicator colours and lamp image for a connection
                    // that has just opened.
                    FillComm = "Orange";
                    FillBreakGuard = "Red";

                    MutingLamp = "/Company;component/Resources/Barriera/MutingLamp - red.png";


                    // For a super-user connection, the code waits 120 ms, stops Timer1 and reads
                    // both passwords. Timer1 is turned back on only if that read succeeds, and the
                    // configuration read below switches it off again in any case.
                    if (_Communication.SuperUserConnection)
                    {
                        System.Threading.Thread.Sleep(120);

                        _Communication.Timer1.Enabled = false;
                        if (_Communication.LetturaTuttePWD(ref Password1, ref Password2))
                        {
                            Password1Segreta = Password1;
                            Password2Segreta = Password2;

                            VisibilitaPasswordSegreta = Visibility.Visible;
                            _Communication.Timer1.Enabled = true;
                        }
                    }

                    // Shows the remote-connection label only when _Communication reports a remote
                    // link, and clears it otherwise.
                    if (_Communication.ConnessioneRemota)
                    {
                        IsConnessioneRemota = Labels.ConnessioneRemota;
                    }
                    else
                        IsConnessioneRemota = "";

                    // aggiorno la voce di Menu hardwareStatus
                    HardwareStatus = CompanyLabels.Barriera + ": " + Labels.presente + "   " + Labels.stato + ": " + Labels.connesso + " " + _Communication.LivelloConn;


                    // Waits 150 ms and stops Timer1 before reading the configuration. If the read
                    // fails, Timer1 stays off, no warning is shown and only RivalutaButton runs.
                    System.Threading.Thread.Sleep(150);
                    this._Communication.Timer1.Enabled = false;
                    ConfigurazioneLetta = _Communication.Leggi_configurazione();

                    if (ConfigurazioneLetta.esito == true)
                    {
                        this._Communication.Timer1.Enabled = true;

                        // When bit 0 of byte 12 is set, only the DoppiaConfigurazione warning is
                        // shown, and barriera_configurata_fili keeps its earlier value.
                        if ((ArrayRisposta[12] & 0x01) == 0) // la barriera non è filata
                        {
                            // In the not-configured case, barriera_configurata_fili is cleared,
                            // which is one of the conditions for sending a configuration. The
                            // indicator turns blue only when a read-back exists.
                            if ((ArrayRisposta[11] & 0x02) == 0) //la barriera non è configurata
                            {
                                barriera_configurata_fili = false;

                                if (ConfigurazioneLetta.EsisteRilettura == true)
                                    FillProg = "Blue";
                                else
                                    FillProg = "#ECE9D8";

                                // Bits 1, 2 and 3 of byte 12 each raise their own warning, so up
                                // to three boxes can appear one after another.
                                if ((ArrayRisposta[12] & 0x02) != 0)
                                    System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Labels.K1_K2Mancante, Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                                if ((ArrayRisposta[12] & 0x04) != 0)
                                    System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Labels.LampadaExtMancante, Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                                if ((ArrayRisposta[12] & 0x08) != 0)
                                    System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Labels.OccupatoSensoreInaspettato, Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // In the configured case, the flag is set, which disables sending.
                                // The stored configuration is loaded into the editor, and the
                                // sensor 2 position is hidden.
                                barriera_configurata_fili = true;

                                FillProg = "#ECE9D8";
                                AggiornaSchermataConfigurazione(ref ConfigurazioneLetta);
                                VisibilitaPosizioneSensore2 = Visibility.Hidden;

                                // Bit 3 of byte 12 adds the unexpected-occupied-sensor text as a
                                // second line of the same box.
                                if ((ArrayRisposta[12] & 0x08) != 0)
                                {
                                    risultato = string.Format(Labels.SafeGateConFilatura, CompanyLabels.Barriera) + "\r\n";
                                    risultato += Labels.OccupatoSensoreInaspettato;
                                }
                                else
                                    risultato = string.Format(Labels.SafeGateConFilatura, CompanyLabels.Barriera);


                                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, risultato, Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, string.Format(Labels.DoppiaConfigurazione, CompanyLabels.Barriera), Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }

                    // Runs after every successful handshake, whatever happened in the steps above.
                    RivalutaButton();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, string.Format(Labels.SafeGateNonRilevato, CompanyLabels.Barriera), Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            return true;
        }
        /// <summary>
        /// Available whenever hardware is present. Without an open connection the command calls
        /// Restart_SafeGate instead.
        /// </summary>
        bool OnCanExecuteEndConnectionCommand(object parameter)
        {
            return _Communication.IsHardwareAvailable;
        }

        bool OnExecuteEndConnectionCommand(object parameter)
        {

            // With an open connection, it ends the link, stops Timer1, resets the LED display and
            // the barrier fields to placeholders, and re-enables the muting controls.
            if (_Communication.IsConnected == true)
            {
                _Communication.EndConnection();

                _Communication.IsConnected = false;
                _Communication.Timer1.Enabled = false;
                RivalutaButton();


                ResetLedDisplay();

                // resetto le voci del pannello di destra
                VersioneFwSafeGateRilevata = "-.-";
                Risoluzione = "--";
                NumeroRaggi = "--";
                ModelloBarriera = "--";
                IsConnessioneRemota = "";
                Password1Segreta = "";
                Password2Segreta = "";

                VisibilitaPasswordSegreta = Visibility.Hidden;
                MisureRealTimeVisibili = Visibility.Hidden;
                AbilitaComboTipoMuting = true;
                ColoreBackGroundComboTipoMuting = "Black";
                AbilitaSliderTimeoutMuting = true;
                ColoreSliderMutingTimeout = "Black";

                AbilitaPropertyMutingEnable = true;
                ColoreSfondoMutingEnable = "White";
                AbilitaCheckMutingParziale = true;
                ColoreSfondoMutingParziale = "White";
                // This restores the lamp flag to true, the value ConfiguraTipoBarriera sets when
                // bit 0 of byte 11 is 1.
                VisualizzaLampadaMuting = true;
            }
            else
            {
                // Without an open connection, only Restart_SafeGate and RivalutaButton run, and
                // none of the display fields are reset.
                _Communication.Restart_SafeGate();
                RivalutaButton();
            }


            return true;
        }


        /// <summary>
        /// The history commands and the password command are enabled only while connected.
        /// </summary>
        bool OnCanExecuteStoryCommand(object parameter)
        {
            return _Communication.IsConnected;
        }


        bool OnExecuteStoryCommand(object parameter)
        {
            // RivalutaButton runs only when the returned status is false. On success the button
            // state is left as it is.
            var risultato = _Communication.Leggi_storia();
            if (risultato.status == false)
                RivalutaButton();

            return true;
        }

        bool OnCanExecuteVisualizzaStoriaErroriCommand(object parameter)
        {
            return _Communication.IsConnected;
        }

        bool OnExecuteVisualizzaStoriaErroriCommand(object parameter)
        {
            // Same pattern as the history read; the argument true is passed to
            // VisualizzaStoriaErrori as given.
            var risultato = _Communication.VisualizzaStoriaErrori(true);
            if (risultato.status == false)
                RivalutaButton();

            return true;
        }

        bool OnCanExecuteCancellaStoriaErroriCommand(object parameter)
        {
            return _Communication.IsConnected;

        }

        bool OnExecuteCancellaStoriaErroriCommand(object parameter)
        {
            // The Yes/No confirmation has Yes as its default button. The clear and RivalutaButton
            // run only after Yes, and the result of the clear is not checked.
            if (System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Labels.CancellaStoriErrori, Labels.info, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
            {
                _Communication.CancellaStoriaErrori();
                RivalutaButton();
            }

            return true;
        }

        bool OnCanExecuteChangePSWCommand(object parameter)
        {
            return _Communication.IsConnected;
        }

        bool OnExecuteChangePSWCommand(object parameter)
        {
            // The result of Cambia_PSW is not used, and the command always returns true.
            _Communication.Cambia_PSW();


            return true;
        }


        /// <summary>
        /// Reading the configuration is enabled only while connected.
        /// </summary>
        bool OnCanExecuteLetturaConfigurazioneCommand(object parameter)
        {
            if (_Communication.IsConnected == true)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Copies each read-back byte onto an editor property after checking it against its allowed
        /// values. A value outside them sets DatiCorrotti and leaves that property unchanged, and
        /// the loop goes on, so valid bytes are still applied. One warning is shown at the end,
        /// however many bytes failed.
        /// </summary>
        private void AggiornaSchermataConfigurazione(ref UsbCom.UsbCom.RiletturaSafeGate ConfigurazioneLetta)
        {
            bool DatiCorrotti = false;

            if (ConfigurazioneLetta.EsisteRilettura == false)
            {
                // When no read-back exists, the editor is left untouched and only this box is
                // shown.
                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, string.Format(Labels.SafeGateNOSchemi, CompanyLabels.Barriera), Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            // The project name is reset to the label text every time a configuration is loaded.
            InfoAzienda.NomeProgetto = Labels.InfoProgetto; // il nome del progetto rimarrà per tutta l'esistenza del configuratore visto che non è legata al singolo riferimento SafeGate

            // aggiorno IsMutingByTFunct
            if (ConfigurazioneLetta.Rilettura[1] == 0)
            {
                // Byte 1 equal to 0 means automatic and 1 means manual. The two flags are always
                // set as a pair that excludes each other.
                IsMutingMan = false;
                IsMutingAuto = true;
            }
            else if (ConfigurazioneLetta.Rilettura[1] == 1)
            {
                IsMutingMan = true;
                IsMutingAuto = false;
            }
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno K1K2TimeOut
            if (ConfigurazioneLetta.Rilettura[2] == 0)
            {
                // Byte 2 enables the K1/K2 timeout. Byte 3 is read only when it is enabled and
                // must be 0 to 13; when disabled, SelectedK1K2TimeOut keeps its earlier value.
                IsK1K2Enabled = false;
            }
            else if (ConfigurazioneLetta.Rilettura[2] == 1)
            {
                IsK1K2Enabled = true;
                if (ConfigurazioneLetta.Rilettura[3] < 14)
                    SelectedK1K2TimeOut = ConfigurazioneLetta.Rilettura[3];
                else
                {
                    DatiCorrotti = true;
                }
            }
            else
            {
                DatiCorrotti = true;
            }


            // aggiorno Abilitazione_Override
            if (ConfigurazioneLetta.Rilettura[4] == 0)
            {
                // Byte 4 enables override, and byte 5 below does the same for restart with sensors
                // occupied; each is accepted only as 0 or 1.
                OverrideAbilitato = false;
            }
            else if (ConfigurazioneLetta.Rilettura[4] == 1)
            {
                OverrideAbilitato = true;
            }
            else
            {
                DatiCorrotti = true;
            }


            // aggiorno Riarmo_Con_Sensori_Occupati
            if (ConfigurazioneLetta.Rilettura[5] == 0)
            {
                ConSensoriOccupati = false;
            }
            else if (ConfigurazioneLetta.Rilettura[5] == 1)
            {
                ConSensoriOccupati = true;
            }
            else
            {
                DatiCorrotti = true;
            }


            // aggiorno Pulsed_Muting
            if (ConfigurazioneLetta.Rilettura[6] == 0)
            {
                // Byte 6 is copied as the pulsed-muting index only when it is 0 or 1.
                SelectedPulsedMuting = 0;
            }
            else if (ConfigurazioneLetta.Rilettura[6] == 1)
            {
                SelectedPulsedMuting = 1;
            }
            else
            {
                DatiCorrotti = true;
            }


            // aggiorno Tempo_Override
            if (ConfigurazioneLetta.Rilettura[7] < 6)
                SelectedTempoOverride = ConfigurazioneLetta.Rilettura[7];
            else
            {
                // Byte 7 is the override time index, valid from 0 to 5.
                DatiCorrotti = true;
            }

            // aggiorno Abilitazione_T_Enable
            if (ConfigurazioneLetta.Rilettura[8] == 0)
            {
                // Byte 8 equal to 0 turns enable off. A value of 1 or 2 turns it on and becomes
                // SelectedTipoEnable. When it is off, SelectedTipoEnable keeps its earlier value.
                IsWithEnabled = false;
            }
            else if (ConfigurazioneLetta.Rilettura[8] == 1)
            {
                IsWithEnabled = true;
                SelectedTipoEnable = 1;
            }
            else if (ConfigurazioneLetta.Rilettura[8] == 2)
            {
                IsWithEnabled = true;
                SelectedTipoEnable = 2;
            }
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno Tipo_Muting (tra T e L)
            if (ConfigurazioneLetta.Rilettura[9] == 2)
            {
                // Bytes 9 and 10 together pick the muting type. (2,0) gives 2, (2,1) gives 1,
                // (4,0) gives 3 and (4,1) gives 4. Any other pair is flagged as corrupt.
                if (ConfigurazioneLetta.Rilettura[10] == 0)
                {
                    SelectedTipoMuting = 2;
                }
                else if (ConfigurazioneLetta.Rilettura[10] == 1)
                {
                    SelectedTipoMuting = 1;
                }
                else
                {
                    DatiCorrotti = true;
                }
            }
            else if (ConfigurazioneLetta.Rilettura[9] == 4)
            {
                if (ConfigurazioneLetta.Rilettura[10] == 0)
                {
                    SelectedTipoMuting = 3;
                }
                else if (ConfigurazioneLetta.Rilettura[10] == 1)
                {
                    SelectedTipoMuting = 4;
                }
                else
                {
                    DatiCorrotti = true;
                }
            }
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno TimeOut
            TimeOut = ConfigurazioneLetta.Rilettura[11];

            // aggiorno ccc
            if (ConfigurazioneLetta.Rilettura[12] < 4)
                SelectedBlindTime = ConfigurazioneLetta.Rilettura[12];
            else
            {
                // Byte 12 is the blind-time index, valid from 0 to 3. Byte 11 above is copied into
                // TimeOut without any range check.
                DatiCorrotti = true;
            }

            // aggiorno ConfigurazioneChiusa.Rilettura[13]
            if (ConfigurazioneLetta.Rilettura[13] < 4)
                SelectedTempoSensori = ConfigurazioneLetta.Rilettura[13];
            else
            {
                // Byte 13 is the sensor-time index, valid from 0 to 3, and byte 14 below accepts
                // only 0 or 1.
                DatiCorrotti = true;
            }


            // aggiorno ConfigurazioneChiusa.Rilettura[14], ABILITA_T_MINIMO
            if (ConfigurazioneLetta.Rilettura[14] == 0)
            {
                AbilitaTempoMinimo = false;
            }
            else if (ConfigurazioneLetta.Rilettura[14] == 1)
            {
                AbilitaTempoMinimo = true;
            }
            else
            {
                DatiCorrotti = true;
            }


            // aggiorno posizione_Sensor_2
            if (ConfigurazioneLetta.Rilettura[15] == 2)
            {
                // Byte 15 is stored as 2 or 3 and maps to index 0 or 1. For example, 3 selects
                // index 1.
                SelectedPosizioneSensore2 = 0;
            }
            else if (ConfigurazioneLetta.Rilettura[15] == 3)
            {
                SelectedPosizioneSensore2 = 1;
            }
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno ccc ConfigurazioneChiusa.Rilettura[16],
            if (ConfigurazioneLetta.Rilettura[16] < 8)
                SelectedTempoFineMuting = ConfigurazioneLetta.Rilettura[16];
            else
            {
                // Byte 16 must be 0 to 7, byte 17 must be 0 or 1, and byte 18 must be 0 to 2.
                DatiCorrotti = true;
            }

            // aggiorno Chiusura_Muting_Set_Reset
            if (ConfigurazioneLetta.Rilettura[17] < 2)
                SelectedChiusuraMuting = ConfigurazioneLetta.Rilettura[17];
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno ConfigurazioneChiusa.Rilettura[18]
            if (ConfigurazioneLetta.Rilettura[18] < 3)
                SelectedDirezione = ConfigurazioneLetta.Rilettura[18];
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno ConfigurazioneChiusa.Rilettura[19], ABILITA_T_GAP_SENSORI
            if (ConfigurazioneLetta.Rilettura[19] == 0)
            {
                IsGapSensEnabled = false;
            }
            else if (ConfigurazioneLetta.Rilettura[19] == 1)
            {
                // Byte 20 is read only when byte 19 enables the sensor gap, and it must be 0 or 1.
                IsGapSensEnabled = true;
                // aggiorno T_GAP_SENSORI ConfigurazioneChiusa.Rilettura[20]
                if (ConfigurazioneLetta.Rilettura[20] < 2)
                    SelectedTempoGapSensori = ConfigurazioneLetta.Rilettura[20];
                else
                {
                    DatiCorrotti = true;
                }
            }
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno ConfigurazioneChiusa.Rilettura[21], ABILITA_MUTING_PARZIALE
            if (ConfigurazioneLetta.Rilettura[21] == 0)
            {
                IsPartialMutingEnabled = false;
            }
            else if (ConfigurazioneLetta.Rilettura[21] == 1)
            {
                // The ray count in byte 23 is copied without a range check, and only when byte 21
                // enables partial muting.
                IsPartialMutingEnabled = true;
                // aggiorno ConfigurazioneChiusa.Rilettura[23],
                PartialMutingRaysNum = ConfigurazioneLetta.Rilettura[23];
            }
            else
            {
                DatiCorrotti = true;
            }

            // aggiorno ConfigurazioneChiusa.Rilettura[22], 
            if (ConfigurazioneLetta.Rilettura[22] == 0)
            {
                // Byte 22 is never flagged as corrupt: any value other than 0 selects Disable.
                IsParzialeConDisable = false;
                IsParzialeConEnable = true;
            }
            else
            {
                IsParzialeConDisable = true;
                IsParzialeConEnable = false;
            }

            // aggiorno ConfigurazioneChiusa.Rilettura[24], verifica_lampada_esterna
            if (ConfigurazioneLetta.Rilettura[24] == 0)
            {
                VerificaDistaccoLampadaEsterna = false;
            }
            else if (ConfigurazioneLetta.Rilettura[24] == 1)
            {
                VerificaDistaccoLampadaEsterna = true;
            }
            else
            {
                DatiCorrotti = true;
            }

            // riabilito le proprietà per l'abilitazione dei vari tipi di muting e di muting parziale, sia da configuratore che da DualDisplay
            AbilitaComboTipoMuting = true;
            ColoreBackGroundComboTipoMuting = "Black";
            AbilitaSliderTimeoutMuting = true;
            ColoreSliderMutingTimeout = "Black";

            AbilitaPropertyMutingEnable = true;
            // The background colours set here are "#ECE9D8", while ending a connection sets these
            // same backgrounds to "White".
            ColoreSfondoMutingEnable = "#ECE9D8";
            AbilitaCheckMutingParziale = true;
            ColoreSfondoMutingParziale = "#ECE9D8";


            // aggiorno ConfigurazioneChiusa.Rilettura[0]
            if (ConfigurazioneLetta.Rilettura[0] > 3)
                DatiCorrotti = true;

            // Byte 0 may be 0 to 3. A larger value sets DatiCorrotti both in the check above and
            // in the default case, which still produces a single warning. Case 1 copies the five
            // bytes starting at 33 into a local array.
            switch (ConfigurazioneLetta.Rilettura[0])
            {
                case 0x01:
                    byte[] Validita = new byte[5];
                    for (int i = 0; i < 5; i++)
                        Validita[i] = ConfigurazioneLetta.Rilettura[33 + i];
                    break;

                case 0x00:
                    break;
                case 0x02:  // rilevato un SafeGate con filatura. La barriera NON è conforme
                    break;

                case 0x03:
                    break;

                default:
                    DatiCorrotti = true;
                    break;
            }


            if (DatiCorrotti)
            {
                // Shown once at the end, after all the valid bytes have already been applied to
                // the editor.
                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Labels.ConfigurazioneErrata, Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reads the stored configuration again, loads it into the editor and shows its CRC,
        /// marking whether it is a wired configuration. On a failed read, the barrier fields are
        /// reset as if disconnected.
        /// </summary>
        bool OnExecuteLetturaConfigurazioneCommand(object parameter)
        {
            // Timer1 is stopped before the read and turned back on only when the read succeeds.
            this._Communication.Timer1.Enabled = false;
            var ConfigurazioneLetta = _Communication.Leggi_configurazione();
            if (ConfigurazioneLetta.esito == true)
            {

                this._Communication.Timer1.Enabled = true;

                // AggiornaSchermataConfigurazione shows its own box when there is no read-back,
                // and then no CRC box follows.
                AggiornaSchermataConfigurazione(ref ConfigurazioneLetta);


                if (ConfigurazioneLetta.EsisteRilettura == true)
                {
                    TitoloForm = "";

                    string stampa;
                    // In the read-back, the CRC sits one byte later than in the compiled buffer:
                    // byte 32 is high and byte 31 is low. For example, 0x12 and 0x34 give 0x1234.
                    UInt16 crc = (UInt16)(ConfigurazioneLetta.Rilettura[32] << 8);
                    // Adding the low byte cannot overflow, because the low eight bits of crc are
                    // still zero at this point.
                    crc += ConfigurazioneLetta.Rilettura[31];

                    string CRC = "CRC: " + crc.ToString("X4") + "H";


                    // Bit 0 of byte 0 sets barriera_configurata_fili. Values 0 and 2 clear it and
                    // show a plain CRC box; values 1 and 3 set it and show the wiring warning with
                    // the CRC.
                    if ((ConfigurazioneLetta.Rilettura[0] & 0x01) == 0)
                    {
                        barriera_configurata_fili = false;
                        System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, CRC, "OK", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        barriera_configurata_fili = true;

                        stampa = string.Format(Labels.SafeGateConFilatura, CompanyLabels.Barriera);
                        stampa += "\r\n";
                        stampa += CRC;

                        System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, stampa, Labels.attenzione, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // On a failed read, the status text switches to disconnected and the LED display
                // and barrier fields are cleared. IsConnected is not changed, and Timer1 stays off
                // from the start of the method.
                System.Windows.Forms.MessageBox.Show(ForegroundWindow.Instance, Labels.ReadFail, Labels.Errore, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                HardwareStatus = CompanyLabels.Barriera + ": " + Labels.presente + "   " + Labels.stato + ": " + Labels.sconnesso;

                // Making the sensor 2 position visible again undoes the hiding done when a wired
                // configuration was loaded.
                VisibilitaPosizioneSensore2 = Visibility.Visible; // rendo visibile la voce: posizione sensore 2
                VisibilitaPasswordSegreta = Visibility.Hidden;
                ResetLedDisplay();

                // reinserisco il codice che resetta le proprietà relative alla barriera collegata. In caso la connessione con l'hardware venga persa senza che il pulsante di "end connection" sia stato premuto, il ciclo temporale che agisce sui led di SafeGate e del Display viene comunque interrotto
                VersioneFwSafeGateRilevata = "-.-";
                Risoluzione = "--";
                NumeroRaggi = "--";
                IsConnessioneRemota = "";
                Password1Segreta = "";
                Password2Segreta = "";
            }

            return true;
        }


        /// <summary>
        /// Sending requires hardware present, an open connection at Livello2 and
        /// barriera_configurata_fili cleared. The connect and read commands set that flag, and only
        /// when the stored configuration is the wired kind.
        /// </summary>
        bool OnCanExecuteInvioConfigurazioneCommand(object parameter)
        {
            if (_Communication.IsHardwareAvailable == true && _Communication.IsConnected == true && (_Communication.LivelloConnessione == SafeGateConfigurator.UsbCom.Common.common_local.LivelliComunicazione.Livello2) && barriera_configurata_fili == false)
                return true;
            else
                return false;
        }
    }
}
