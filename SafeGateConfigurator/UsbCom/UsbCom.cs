/*
 * Drives the serial link to the curtain. Cerca opens the port, named in the settings or found
 * through the CP210x bridge in the registry, and a presence timer reopens the port or drops it.
 * Scambia is the request/reply path that every command goes through, and it holds _lock, which
 * also guards the port, the sequence counter and the input buffer. Connetti opens a session and
 * records its level and whether the link is remote; Timer1 then sends keep-alive refreshes and
 * raises AggiornaStato. The configuration, password, history and monitor methods each wrap one
 * exchange and decode the bytes of the reply, with dialogs owned by the foreground window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using My.Resources;
using Configurator.Properties;
using SafeGateConfigurator.UsbCom.Common;
using SafeGateConfigurator.UsbCom.USB_Find;
using static UsbCom.Common.common;
using static SafeGateConfigurator.UsbCom.Common.common_local;

namespace SafeGateConfigurator.UsbCom
{
    /// <summary>
    /// The serial link to the light curtain (CP210x bridge, 115200 8N1): finding the port, one
    /// request/reply exchange at a time, sessions, keep-alive, monitor, histories and passwords.
    /// </summary>
    public class UsbCom
    {
        /// <summary>
        /// The configuration read back: status byte, 32-byte image, wiring bytes.
        /// </summary>
        public struct RiletturaSafeGate
        {
            /// <summary>
            /// esito is true when the exchange got either the configuration reply or the
            /// NO_SCHEMATIC reply; EsisteRilettura is set only for the first, and Rilettura is
            /// always DIM_RILETTURA bytes, left zero when nothing was copied.
            /// </summary>
            public bool esito;
            public bool EsisteRilettura;
            public byte[] Rilettura;
        }

        /// <summary>
        /// What a history request read: the loads (date and CRC, newest first) or the errors.
        /// </summary>
        public class StoriaSafeGate
        {
            /// <summary>
            /// Set only when the curtain answered with the matching type; otherwise the lists stay
            /// empty.
            /// </summary>
            public bool status;
            public List<Identificazione_configurazione> Caricamenti = new List<Identificazione_configurazione>();
            public Storia_errori Errori = new Storia_errori();
        }

        /// <summary>
        /// Status byte plus the user configuration image plus the wiring bytes, as they follow
        /// [N][type] in a CONFIGURATION_READ reply.
        /// </summary>
        public const int DIM_RILETTURA = 1 + DIM_CONFIGURAZIONE_UTENTE + DIM_WIRED;
        /// <summary>
        /// Each error entry holds a code, three address bytes and three firmware bytes.
        /// </summary>
        private const int DIM_VOCE_ERRORE = 7;
        /// <summary>
        /// Reply windows in milliseconds, counted from the write; a link flagged remote by Connetti
        /// gets the longer one.
        /// </summary>
        private const int ATTESA_RISPOSTA = 300;
        private const int ATTESA_RISPOSTA_REMOTA = 900;
        /// <summary>
        /// Period of the presence check, which is also its first delay.
        /// </summary>
        private const int PERIODO_PRESENZA = 2000;

        public static bool ToggleTrasmissioneMonitor;

        /// <summary>
        /// Keep-alive period in ms; Elapsed runs on a thread-pool thread, and its exchange waits on
        /// _lock like any UI call.
        /// </summary>
        public System.Timers.Timer Timer1 = new System.Timers.Timer(1000);

        public event EventHandler AggiornaStato;
        public event EventHandler HardwareAvailabilityChanged;

        /// <summary>
        /// Guards _porta, _sequenza and _ingresso; each exchange holds it for its whole
        /// write-and-wait, so callers from the timers and from the UI are served one at a time.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Bytes already read but not yet taken as a frame; Trama.Estrai consumes them from the
        /// front.
        /// </summary>
        private readonly List<byte> _ingresso = new List<byte>();
        /// <summary>
        /// Sequence byte of the next request, which the reply must repeat; as a byte it goes from
        /// 255 back to 0.
        /// </summary>
        internal byte _sequenza;
        private SerialPort _porta;
        /// <summary>
        /// Created only by the first USB_Find.
        /// </summary>
        private System.Threading.Timer _presenza;

        public UsbCom()
        {
            Timer1.Elapsed += Timer1_Elapsed;
            // An empty string means there is no session.
            LivelloConn = "";
        }

        public bool IsHardwareAvailable
        {
            // True whenever the port is open, whether or not the curtain answers.
            get { return _porta != null && _porta.IsOpen; }
        }

        public bool IsConnected { get; set; }
        public bool ConnessioneRemota { get; private set; }
        public bool SuperUserConnection { get; private set; }
        public LivelliComunicazione LivelloConnessione { get; private set; }
        public string LivelloConn { get; private set; }
        public string VersioneFwSafeGate { get; set; }

        #region Porta

        /// <summary>
        /// Opens the curtain's port, tells what it found, then keeps watching: a 2 s timer retries
        /// while nothing is found and drops the port when it disappears.
        /// </summary>
        public void USB_Find()
        {
            // The first search runs at once, and the event is raised whatever the outcome.
            Cerca();
            OnHardwareAvailabilityChanged();
            // Repeated calls don't add a second timer.
            if (_presenza == null)
                _presenza = new System.Threading.Timer(ControllaPresenza, null, PERIODO_PRESENZA, PERIODO_PRESENZA);
        }

        private void ControllaPresenza(object stato)
        {
            // While no port is open, each tick retries the search and raises the event only when
            // it succeeds. While a port is open, the tick checks that its name is still listed; if
            // it is not, the tick closes the port, clears the session state and raises the event.
            if (!IsHardwareAvailable)
            {
                if (Cerca())
                    OnHardwareAvailabilityChanged();
            }
            else if (!PortaEsiste(_porta.PortName))
            {
                lock (_lock)
                {
                    // Closing a port whose device is gone can throw IOException; the port is
                    // dropped either way.
                    try { _porta.Close(); }
                    catch (IOException) { }
                    _porta = null;
                }
                ChiudiSessione();
                OnHardwareAvailabilityChanged();
            }
        }

        private bool Cerca()
        {
            // A port name saved in the settings is used before any bridge search; an empty name
            // means search.
            string nome = Settings.Default.PortaSeriale;
            if (string.IsNullOrEmpty(nome))
                nome = CercaBridge();
            // CercaBridge returns null when it finds nothing, and a name that is no longer present
            // is not opened.
            if (nome == null || !PortaEsiste(nome))
                return false;

            // 115200 baud, no parity, 8 data bits, one stop bit and no flow control.
            SerialPort porta = new SerialPort(nome, 115200, Parity.None, 8, StopBits.One);
            porta.Handshake = Handshake.None;
            try
            {
                // Open fails if another program holds the port or the port has vanished; the
                // search then counts as failed and the presence timer retries.
                porta.Open();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                return false;
            }
            // A new port starts at sequence 0 with no leftover bytes, and both are set under the
            // lock so that no exchange sees a half-updated state.
            lock (_lock)
            {
                _porta = porta;
                _sequenza = 0;
                _ingresso.Clear();
            }
            return true;
        }

        private static bool PortaEsiste(string nome)
        {
            // On Windows the name must appear among the COM ports, compared without case; on other
            // systems the port is a device path, so its file must exist.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return SerialPort.GetPortNames().Contains(nome, StringComparer.OrdinalIgnoreCase);
            return File.Exists(nome);
        }

        /// <summary>
        /// The port of the first CP210x bridge, from its VID, PID and serial number in the registry;
        /// null when there is none or the CP210x library cannot be loaded.
        /// </summary>
        private static string CercaBridge()
        {
            try
            {
                int numero = 0;
                // A failed device count gives null.
                if (CP210xInterop.CP210x_GetNumDevices(ref numero) != CP210xInterop.CP210x_SUCCESS)
                    return null;
                for (int i = 0; i < numero; i++)
                {
                    byte[] seriale = new byte[CP210xInterop.CP210x_MAX_DEVICE_STRLEN];
                    int handle = 0, vid = 0, pid = 0;
                    // The serial number is read by index before the device is opened, and a device
                    // that fails either call is skipped.
                    if (CP210xInterop.CP210x_GetProductString(i, ref seriale[0], CP210xInterop.CP210x_RETURN_SERIAL_NUMBER) != CP210xInterop.CP210x_SUCCESS
                        || CP210xInterop.CP210x_Open(i, ref handle) != CP210xInterop.CP210x_SUCCESS)
                        continue;
                    // The handle is closed whether or not VID and PID were read.
                    bool letti = CP210xInterop.CP210x_GetDeviceVid(handle, ref vid) == CP210xInterop.CP210x_SUCCESS
                        && CP210xInterop.CP210x_GetDevicePid(handle, ref pid) == CP210xInterop.CP210x_SUCCESS;
                    CP210xInterop.CP210x_Close(handle);
                    if (!letti)
                        continue;

                    // The device's USB enumeration key is built from VID and PID as four uppercase
                    // hex digits plus the serial number, e.g. VID 0x1234 and PID 0xAB give
                    // VID_1234&PID_00AB; its Device Parameters subkey holds PortName.
                    string chiave = string.Format(@"SYSTEM\CurrentControlSet\Enum\USB\VID_{0:X4}&PID_{1:X4}\{2}\Device Parameters", vid, pid, Testo(seriale, 0, seriale.Length));
                    // The first device whose key yields a name is used.
                    string nome = LeggiRegistro(chiave, "PortName");
                    if (nome != null)
                        return nome;
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is BadImageFormatException)
            {
            }
            return null;
        }

        private static string LeggiRegistro(string chiave, string valore)
        {
            int hKey = 0;
            if (OsInterop.RegOpenKeyEx(OsInterop.HKEY_LOCAL_MACHINE, chiave, 0, OsInterop.KEY_READ, ref hKey) != OsInterop.ERROR_SUCCESS)
                return null;
            // lunghezza goes in as the buffer size and comes back as the number of bytes written;
            // Testo then cuts the result at the first zero byte.
            byte[] dati = new byte[256];
            int tipo = 0;
            int lunghezza = dati.Length;
            int esito = OsInterop.RegQueryValueEx(hKey, valore, 0, ref tipo, ref dati[0], ref lunghezza);
            // The key is closed before the result is checked, on both paths.
            OsInterop.RegCloseKey((UInt32)hKey);
            return esito == OsInterop.ERROR_SUCCESS ? Testo(dati, 0, lunghezza) : null;
        }

        private void OnHardwareAvailabilityChanged()
        {
            if (HardwareAvailabilityChanged != null)
                HardwareAvailabilityChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Scambio

        /// <summary>
        /// Sends one request and waits for the reply that repeats its sequence number; replies to
        /// earlier requests and damaged frames are dropped. The reply comes back from byte 2 on:
        /// [N][type][payload].
        /// </summary>
        internal bool Scambia(int tipo, out byte[] risposta, params byte[] dati)
        {
            // risposta stays null on every false return, so callers must test the result before
            // they touch it.
            risposta = null;
            lock (_lock)
            {
                if (!IsHardwareAvailable)
                    return false;
                // The sequence is taken and advanced under the lock, so two pending requests never
                // share a number.
                byte sequenza = _sequenza++;
                byte[] richiesta = Trama.Componi(constant_pc.SAFEGATE_0, sequenza, tipo, dati);
                byte[] letti = new byte[constant_pc.MAX_MESSAGE_LEN_PC];
                int attesa = ConnessioneRemota ? ATTESA_RISPOSTA_REMOTA : ATTESA_RISPOSTA;
                try
                {
                    // The stopwatch starts after the write, so the window covers only the wait for
                    // the reply.
                    _porta.Write(richiesta, 0, richiesta.Length);
                    Stopwatch tempo = Stopwatch.StartNew();
                    while (true)
                    {
                        byte[] trama;
                        // Frames already in the buffer are checked first; a frame for the PC with
                        // a different sequence, such as a late reply to an earlier request that
                        // timed out, is consumed and dropped.
                        while ((trama = Trama.Estrai(_ingresso, constant_pc.SAFEGATE_PC)) != null)
                        {
                            if (trama[1] == sequenza)
                            {
                                // Drops destination and sequence at the front and the checksum at
                                // the end: a 4+N byte frame gives N+1 bytes, with risposta[0] = N
                                // and risposta[1] = type.
                                risposta = trama.Skip(2).Take(trama.Length - 3).ToArray();
                                return true;
                            }
                        }
                        // Each Read gets only what is left of the window, e.g. a 300 ms window
                        // with 120 ms elapsed leaves 180 ms for the next Read.
                        int resto = attesa - (int)tempo.ElapsedMilliseconds;
                        if (resto <= 0)
                            return false;
                        _porta.ReadTimeout = resto;
                        // Read returns as soon as at least one byte has arrived, or throws
                        // TimeoutException, which ends the exchange as a failure.
                        int n = _porta.Read(letti, 0, letti.Length);
                        _ingresso.AddRange(letti.Take(n));
                    }
                }
                catch (Exception ex) when (ex is TimeoutException || ex is IOException || ex is InvalidOperationException)
                {
                    // Timeouts, I/O errors and a port closed in the meantime all return false, and
                    // any bytes read stay in _ingresso for the next exchange.
                    return false;
                }
            }
        }

        /// <summary>
        /// An exchange that succeeds only when the reply has the expected type.
        /// </summary>
        private bool Comando(int tipo, int atteso, params byte[] dati)
        {
            byte[] risposta;
            // Because of the short-circuit, risposta[1] is never read after a failed exchange.
            return Scambia(tipo, out risposta, dati) && risposta[1] == atteso;
        }

        /// <summary>
        /// Sends a broadcast whose bytes 2.. (N, type, code) the caller has set; no reply comes.
        /// </summary>
        public bool Spedisci_messaggio_broadcast(ref byte[] buffer)
        {
            // N is taken from the caller's buffer, so the buffer must hold at least N+4 bytes; the
            // checksum goes at index 3+N and covers every byte before it.
            int n = buffer[2];
            buffer[0] = constant_pc.BROADCAST;
            // A broadcast carries sequence 0 and leaves _sequenza unchanged.
            buffer[1] = 0;
            buffer[3 + n] = Trama.Checksum(buffer, 3 + n);
            lock (_lock)
            {
                if (!IsHardwareAvailable)
                    return false;
                try
                {
                    _porta.Write(buffer, 0, n + 4);
                    return true;
                }
                catch (Exception ex) when (ex is TimeoutException || ex is IOException || ex is InvalidOperationException)
                {
                    return false;
                }
            }
        }

        private bool Broadcast(int codice)
        {
            // N = 2 covers the type and the code, and the last zero byte is the slot the checksum
            // fills.
            byte[] buffer = { 0, 0, 2, constant_pc.BROADCAST_COMMAND_PC, (byte)codice, 0 };
            return Spedisci_messaggio_broadcast(ref buffer);
        }

        /// <summary>
        /// Counts the requests from 0 again and drops what is waiting to be read.
        /// </summary>
        public void azzera_sequenze()
        {
            // Runs under the lock, so it never interrupts an exchange; DiscardInBuffer also drops
            // bytes the driver holds but hasn't handed over yet.
            lock (_lock)
            {
                _sequenza = 0;
                _ingresso.Clear();
                try
                {
                    if (IsHardwareAvailable)
                        _porta.DiscardInBuffer();
                }
                catch (IOException)
                {
                }
            }
        }

        private void Timer1_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Only an open session is refreshed, and one missed or wrong reply marks it closed;
            // AggiornaStato is raised on every tick, on the timer's thread.
            if (IsConnected && !Comando(constant_pc.REFRESH_COMMUNICATION, constant_pc.REFRESH_PC))
                IsConnected = false;
            if (AggiornaStato != null)
                AggiornaStato(this, EventArgs.Empty);
        }

        #endregion

        #region Sessione

        /// <summary>
        /// "monitor" opens a monitor session; any other mode asks for level and password first
        /// (Cancel returns false silently). A refusal is explained in a message box.
        /// </summary>
        public bool Connessione(string modo, ref ReportConnessione report, ref byte[] risposta)
        {
            // Monitor needs no password and sends an empty payload.
            LivelliComunicazione livello = LivelliComunicazione.Monitor;
            string password = "";
            if (modo != "monitor" && !ChiediPassword(CompanyLabels.Barriera, new[] { LivelliComunicazione.Livello1, LivelliComunicazione.Livello2, LivelliComunicazione.Livello3 }, out livello, out password))
                return false;

            string motivo;
            if (Connetti(livello, password, ref report, ref risposta, out motivo))
                return true;
            MessageBox.Show(ForegroundWindow.Instance, motivo, Labels.attenzione, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        internal bool Connetti(LivelliComunicazione livello, string password, ref ReportConnessione report, ref byte[] risposta, out string motivo)
        {
            // Each array is indexed by (int)livello, with Monitor as the fourth entry;
            // password_errate is only searched with Contains, so it has no Monitor entry.
            int[] richieste = { constant_pc.LEVEL1_CONNECTION, constant_pc.LEVEL2_CONNECTION, constant_pc.LEVEL3_CONNECTION, constant_pc.MONITOR_CONNECTION };
            int[] accettate = { constant_pc.LEVEL1_CONNECTION_OK, constant_pc.LEVEL2_CONNECTION_OK, constant_pc.LEVEL3_CONNECTION_OK, constant_pc.MONITOR_CONNECTION_OK };
            int[] password_errate = { constant_pc.LEVEL1_CONNECTION_KO, constant_pc.LEVEL2_CONNECTION_KO, constant_pc.LEVEL3_CONNECTION_KO };

            byte[] r;
            byte[] dati = livello == LivelliComunicazione.Monitor ? new byte[0] : Password(password);
            // No valid reply at all means the curtain did not answer.
            if (!Scambia(richieste[(int)livello], out r, dati))
            {
                motivo = string.Format(Labels.SafeGateNonComunica, CompanyLabels.Barriera);
                return false;
            }
            // A reply of the accepted type that is shorter than DIM_MESSAGGIO_CONNESSIONE is also
            // a refusal. The message is chosen as follows: wrong password for any level's KO code,
            // its own text for NO_LEVEL3_POSSIBLE, and a generic refusal otherwise.
            if (r[1] != accettate[(int)livello] || r.Length < DIM_MESSAGGIO_CONNESSIONE)
            {
                if (password_errate.Contains(r[1]))
                    motivo = Labels.PasswordErrata;
                else if (r[1] == constant_pc.NO_LEVEL3_POSSIBLE)
                    motivo = string.Format(Labels.SafeGateConFilatura, CompanyLabels.Barriera);
                else
                    motivo = string.Format(Labels.ConnessioneRifiutata, CompanyLabels.Barriera);
                return false;
            }

            // The caller's buffer receives at most its own length, starting with [N][type].
            Array.Copy(r, risposta, Math.Min(r.Length, risposta.Length));
            // Bytes 2 to 5 of the reply are stored as two-digit hex strings.
            report.Error_Code_A = r[2].ToString("X2");
            report.Error_Code_B = r[3].ToString("X2");
            report.Address_Code_A = r[4].ToString("X2");
            report.Address_Code_B = r[5].ToString("X2");

            LivelloConnessione = livello;
            SuperUserConnection = livello == LivelliComunicazione.Livello3;
            // Bit 7 of reply byte 11 marks a remote link, and every later exchange then waits
            // ATTESA_RISPOSTA_REMOTA.
            ConnessioneRemota = (r[11] & 0x80) != 0;
            // A level is shown as the Livello label followed by its value plus one.
            LivelloConn = livello == LivelliComunicazione.Monitor ? "Monitor" : Labels.Livello + " " + ((int)livello + 1);
            IsConnected = true;
            motivo = "";
            return true;
        }

        /// <summary>
        /// Clears the session state only: nothing is sent, the port stays open, and
        /// ConnessioneRemota and LivelloConnessione keep their last values.
        /// </summary>
        private void ChiudiSessione()
        {
            IsConnected = false;
            SuperUserConnection = false;
            LivelloConn = "";
        }

        public bool EndConnection()
        {
            // The end code is sent as the payload and is also the expected reply type; the local
            // session closes even when the curtain doesn't confirm.
            bool esito = Comando(constant_pc.COMMAND_PC, constant_pc.END_CONNECTION, constant_pc.END_CONNECTION);
            ChiudiSessione();
            return esito;
        }

        public bool EndMonitor()
        {
            bool esito = Comando(constant_pc.COMMAND_PC, constant_pc.END_MONITOR, constant_pc.END_MONITOR);
            ChiudiSessione();
            return esito;
        }

        public bool Restart_SafeGate()
        {
            // The session is cleared first, because no reply to the broadcast comes back.
            ChiudiSessione();
            return Broadcast(constant_pc.RESTART);
        }

        public bool EEromRestore()
        {
            ChiudiSessione();
            return Broadcast(constant_pc.EEROM_RESTORE);
        }

        public bool Ripristina_PSW_Default()
        {
            return Broadcast(constant_pc.SAVE_PASSWORD);
        }

        #endregion

        #region Configurazione

        public RiletturaSafeGate Leggi_configurazione()
        {
            RiletturaSafeGate lettura = new RiletturaSafeGate();
            lettura.Rilettura = new byte[DIM_RILETTURA];
            byte[] r;
            if (Scambia(constant_pc.LEVEL1_READ, out r))
            {
                // A CONFIGURATION_READ reply shorter than 2 + DIM_RILETTURA counts as a failure;
                // the data is copied from just after [N][type].
                if (r[1] == constant_pc.CONFIGURATION_READ && r.Length >= 2 + DIM_RILETTURA)
                {
                    Array.Copy(r, 2, lettura.Rilettura, 0, DIM_RILETTURA);
                    lettura.esito = true;
                    lettura.EsisteRilettura = true;
                }
                else if (r[1] == constant_pc.NO_SCHEMATIC)
                {
                    lettura.esito = true;
                }
            }
            return lettura;
        }

        public bool Upload(ref byte[] configurazione)
        {
            // Succeeds only on a NUOVA_CONF_ACK reply; any other answer, or none, gives false.
            return Comando(constant_pc.NEW_CONFIGURATION_WRITE, constant_pc.NUOVA_CONF_ACK, configurazione);
        }

        public bool ConfUtenteRestore()
        {
            return Comando(constant_pc.COMMAND_PC, constant_pc.CONF_UTENTE_RESTORE, constant_pc.CONF_UTENTE_RESTORE);
        }

        #endregion

        #region Password

        /// <summary>
        /// Asks which password to change and the new text, then sends it and says how it went.
        /// </summary>
        public bool Cambia_PSW()
        {
            LivelliComunicazione livello;
            string password;
            // This dialog offers only levels 1 and 2.
            if (!ChiediPassword(Labels.Password, new[] { LivelliComunicazione.Livello1, LivelliComunicazione.Livello2 }, out livello, out password))
                return false;

            bool esito = CambiaPassword(livello, password);
            MessageBox.Show(ForegroundWindow.Instance, esito ? Labels.PasswordModificata : Labels.PasswordNonModificata, Labels.info,
                MessageBoxButtons.OK, esito ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            return esito;
        }

        internal bool CambiaPassword(LivelliComunicazione livello, string password)
        {
            // Any level other than Livello1 uses the level-2 command.
            if (livello == LivelliComunicazione.Livello1)
                return Comando(constant_pc.LEVEL1_MODIFICATION, constant_pc.LEVEL1_MODIFICATION_OK, Password(password));
            return Comando(constant_pc.LEVEL2_MODIFICATION, constant_pc.LEVEL2_MODIFICATION_OK, Password(password));
        }

        public bool LetturaTuttePWD(ref string password1, ref string password2)
        {
            byte[] r;
            // The reply must echo READ and hold two padded passwords after [N][type]; otherwise
            // the ref strings keep their values.
            if (!Scambia(constant_pc.COMMAND_PC, out r, constant_pc.READ) || r[1] != constant_pc.READ || r.Length < 2 + 2 * constant_pc.LUNGHEZZA_PASSWORD)
                return false;
            password1 = Testo(r, 2, constant_pc.LUNGHEZZA_PASSWORD);
            password2 = Testo(r, 2 + constant_pc.LUNGHEZZA_PASSWORD, constant_pc.LUNGHEZZA_PASSWORD);
            return true;
        }

        /// <summary>
        /// A password on the link: LUNGHEZZA_PASSWORD ASCII bytes, zero-padded.
        /// </summary>
        private static byte[] Password(string testo)
        {
            byte[] password = new byte[constant_pc.LUNGHEZZA_PASSWORD];
            // Null counts as empty text; longer text is cut to LUNGHEZZA_PASSWORD, shorter text is
            // zero-padded, and non-ASCII characters become '?'.
            byte[] ascii = Encoding.ASCII.GetBytes(testo ?? "");
            Array.Copy(ascii, password, Math.Min(ascii.Length, password.Length));
            return password;
        }

        private static string Testo(byte[] dati, int inizio, int lunghezza)
        {
            // Stops at the first zero byte inside the range, or takes all lunghezza bytes when
            // there is none, e.g. 'a','b',0,'c' gives "ab".
            int fine = Array.IndexOf(dati, (byte)0, inizio, lunghezza);
            return Encoding.ASCII.GetString(dati, inizio, (fine < 0 ? inizio + lunghezza : fine) - inizio);
        }

        #endregion

        #region Storie

        public StoriaSafeGate Leggi_storia(bool mostra = true)
        {
            StoriaSafeGate storia = new StoriaSafeGate();
            byte[] r;
            if (Scambia(constant_pc.COMMAND_PC, out r, constant_pc.STORIA_CARICAMENTI) && r[1] == constant_pc.STORIA_CARICAMENTI)
            {
                // r[2] is the entry count. Each entry is 8 bytes from offset 3: six date bytes,
                // then CRC low and high. Entry 1 spans bytes 11 to 18, with its CRC in 17 and 18,
                // and the loop stops at the first truncated entry.
                for (int i = 0; i < r[2] && 3 + 8 * (i + 1) <= r.Length; i++)
                {
                    Identificazione_configurazione voce = new Identificazione_configurazione();
                    Array.Copy(r, 3 + 8 * i, voce.data_configurazione, 0, 6);
                    voce.crc_configurazione_utente = (UInt16)(r[9 + 8 * i] | (r[10 + 8 * i] << 8));
                    storia.Caricamenti.Add(voce);
                }
                // status is true even when there are no entries.
                storia.status = true;
            }

            if (mostra)
            {
                // One line per load, e.g. date digits 010203 with CRC 0x1A2B give "01/02/03  CRC:
                // 1A2BH".
                string testo = string.Join("\r\n", storia.Caricamenti.Select(v => Data(v.data_configurazione) + "  CRC: " + v.crc_configurazione_utente.ToString("X4") + "H"));
                // An empty list shows "--"; a failed read shows the ReadFail box instead.
                Mostra(storia.status, testo == "" ? "--" : testo, Labels.StoriaCaricamenti);
            }
            return storia;
        }

        public StoriaSafeGate VisualizzaStoriaErrori(bool mostra)
        {
            StoriaSafeGate storia = new StoriaSafeGate();
            byte[] r;
            // The entry count comes from the size of the storia array, not from the reply.
            int voci = storia.Errori.storia.Length;
            // The reply must cover every entry plus the erase date; a shorter one counts as a
            // failed read and leaves storia empty.
            if (Scambia(constant_pc.COMMAND_PC, out r, constant_pc.ERROR_READ) && r[1] == constant_pc.ERROR_READ
                && r.Length >= 2 + voci * DIM_VOCE_ERRORE + storia.Errori.data_cancellazione.Length)
            {
                for (int i = 0; i < voci; i++)
                {
                    // Entry i starts at 2 + 7i, e.g. entry 2 spans bytes 16 to 22.
                    int p = 2 + i * DIM_VOCE_ERRORE;
                    Identificazione_errore voce = new Identificazione_errore();
                    voce.codice_errore = r[p];
                    Array.Copy(r, p + 1, voce.indirizzo, 0, 3);
                    Array.Copy(r, p + 4, voce.fw_version, 0, 3);
                    storia.Errori.storia[i] = voce;
                }
                Array.Copy(r, 2 + voci * DIM_VOCE_ERRORE, storia.Errori.data_cancellazione, 0, storia.Errori.data_cancellazione.Length);
                storia.status = true;
            }

            if (mostra)
            {
                StringBuilder testo = new StringBuilder();
                // Null slots and code 0 are left out; the address is shown in hex joined by dots,
                // the firmware bytes in decimal.
                foreach (Identificazione_errore voce in storia.Errori.storia.Where(v => v != null && v.codice_errore != 0))
                {
                    testo.AppendLine(voce.codice_errore.ToString("X2") + "h  " + DescrizioneErrore(voce.codice_errore)
                        + "  " + Labels.Indirizzo + ": " + string.Join(".", voce.indirizzo.Select(b => b.ToString("X2")))
                        + "  Firmware: " + string.Join(".", voce.fw_version));
                }
                testo.AppendLine();
                // The erase date is appended even after a failed read, but Mostra then shows only
                // ReadFail.
                testo.Append(Labels.DataCancellazione + ": " + Data(storia.Errori.data_cancellazione));
                Mostra(storia.status, testo.ToString(), Labels.StoriaErrori);
            }
            return storia;
        }

        public bool CancellaStoriaErrori()
        {
            return Comando(constant_pc.COMMAND_PC, constant_pc.ERROR_ERASE, constant_pc.ERROR_ERASE);
        }

        /// <summary>
        /// The texts of the error codes, the bits of the identification's fault byte.
        /// </summary>
        private static ErroreRilevato[] TabellaErrori()
        {
            return new[]
            {
                new ErroreRilevato { codice_errore = 0x01, descrizione = string.Format(Labels.DoppiaConfigurazione, CompanyLabels.Barriera) },
                new ErroreRilevato { codice_errore = 0x02, descrizione = Labels.K1_K2Mancante },
                new ErroreRilevato { codice_errore = 0x04, descrizione = Labels.LampadaExtMancante },
                new ErroreRilevato { codice_errore = 0x08, descrizione = Labels.OccupatoSensoreInaspettato },
            };
        }

        private static string DescrizioneErrore(byte codice)
        {
            // The lookup needs an exact match, so a byte with several bits set finds no entry and
            // falls through to the generic text with its hex value.
            foreach (ErroreRilevato errore in TabellaErrori())
            {
                if (errore.codice_errore == codice)
                    return errore.descrizione;
            }
            return Labels.Errore + " " + codice.ToString("X2") + "h";
        }

        /// <summary>
        /// Six ASCII digits ddMMyy shown as dd/MM/yy; "--" when the date was never set.
        /// </summary>
        private static string Data(byte[] data)
        {
            // All zero bytes mean the date was never set; otherwise the six characters are split
            // into pairs, e.g. "010203" gives "01/02/03".
            if (data.All(b => b == 0))
                return "--";
            string testo = Encoding.ASCII.GetString(data);
            return testo.Substring(0, 2) + "/" + testo.Substring(2, 2) + "/" + testo.Substring(4, 2);
        }

        private static void Mostra(bool letto, string testo, string titolo)
        {
            if (letto)
                MessageBox.Show(ForegroundWindow.Instance, testo, titolo, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(ForegroundWindow.Instance, Labels.ReadFail, Labels.Errore, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        #endregion

        #region Monitor

        public ReportMonitor LeggiDatiMonitor(ref byte[] stato, byte param)
        {
            byte[] r;
            ReportMonitor report = Monitor(constant_pc.READ_STATUS, param, out r);
            // The status is copied only for a READ_STATUS reply, and the report is returned either
            // way.
            if (r != null && r[1] == constant_pc.READ_STATUS)
                Array.Copy(r, stato, Math.Min(r.Length, stato.Length));
            return report;
        }

        public ReportMonitor LeggiLivelloRaggi(ref UInt16[] livelli, byte param)
        {
            byte[] r;
            ReportMonitor report = Monitor(constant_pc.READ_POWER, param, out r);
            if (r != null && r[1] == constant_pc.READ_POWER)
            {
                // r[2] is the beam count, and each level is two bytes, low byte first, from offset
                // 3, e.g. 0x34 0x12 give 0x1234; the loop stops at the caller's array size or at a
                // truncated reply.
                for (int i = 0; i < r[2] && i < livelli.Length && 4 + 2 * i < r.Length; i++)
                    livelli[i] = (UInt16)(r[3 + 2 * i] | (r[4 + 2 * i] << 8));
            }
            return report;
        }

        private ReportMonitor Monitor(int codice, byte param, out byte[] risposta)
        {
            ReportMonitor report = new ReportMonitor();
            // The payload is the parameter followed by the monitor code.
            if (Scambia(constant_pc.MONITOR_COMMAND, out risposta, param, (byte)codice))
            {
                report.RispostaMicro = true;
                // An END_MONITOR or MONITOR_REQUESTED reply sets RichiestaFineMonitor, and because
                // its type differs, the callers skip their copy.
                report.RichiestaFineMonitor = risposta[1] == constant_pc.END_MONITOR || risposta[1] == constant_pc.MONITOR_REQUESTED;
            }
            return report;
        }

        #endregion

        #region Finestra password

        /// <summary>
        /// Small dialog with the level and the password; false on Cancel.
        /// </summary>
        private static bool ChiediPassword(string titolo, LivelliComunicazione[] livelli, out LivelliComunicazione livello, out string password)
        {
            // The form is disposed on return, so its values are read inside the using block.
            using (Form finestra = new Form())
            {
                finestra.Text = titolo;
                finestra.FormBorderStyle = FormBorderStyle.FixedDialog;
                finestra.StartPosition = FormStartPosition.CenterParent;
                finestra.MinimizeBox = false;
                finestra.MaximizeBox = false;
                finestra.ClientSize = new System.Drawing.Size(260, 110);

                ComboBox scelta = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 90, Top = 10, Width = 160 };
                // The items follow livelli in order, so SelectedIndex maps back to the level, and
                // the first item is preselected.
                scelta.Items.AddRange(livelli.Select(l => (object)(Labels.Livello + " " + ((int)l + 1))).ToArray());
                scelta.SelectedIndex = 0;
                // MaxLength stops typing beyond what Password keeps.
                TextBox testo = new TextBox { UseSystemPasswordChar = true, MaxLength = constant_pc.LUNGHEZZA_PASSWORD, Left = 90, Top = 40, Width = 160 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 90, Top = 75, Width = 75 };
                Button annulla = new Button { Text = "Annulla", DialogResult = DialogResult.Cancel, Left = 175, Top = 75, Width = 75 };
                finestra.Controls.AddRange(new Control[]
                {
                    new Label { Text = Labels.Livello, Left = 10, Top = 13, Width = 75 }, scelta,
                    new Label { Text = Labels.Password, Left = 10, Top = 43, Width = 75 }, testo, ok, annulla
                });
                finestra.AcceptButton = ok;
                finestra.CancelButton = annulla;

                // The dialog is owned by the foreground window, so it stays above whatever window
                // was active.
                bool confermato = finestra.ShowDialog(ForegroundWindow.Instance) == DialogResult.OK;
                // Level and text are returned even on Cancel; only the bool tells the caller
                // whether to use them.
                livello = livelli[scelta.SelectedIndex];
                password = testo.Text;
                return confermato;
            }
        }

        #endregion
    }
}
