/*
 * STAND-IN for the light curtain, a device this machine does not have. It answers as the device
 * side of the link, from its own state: a model set by options, passwords, the open
 * session, the stored image, the load and error histories, and a monitor scene in which an object
 * two beams wide crosses the curtain. Run it on a serial port (Simulatore.exe <port> [options]),
 * or in-process on any stream with Barriera.Esegui, as the tests do.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using SafeGateConfigurator.Compilation;
using SafeGateConfigurator.UsbCom;
using static SafeGateConfigurator.UsbCom.Common.constant_pc;
using static UsbCom.Common.common;

namespace Simulatore
{
    /// <summary>
    /// The model of the simulated curtain.
    /// </summary>
    public class Opzioni
    {
        public byte Risoluzione = 30;
        public byte Raggi = 16;
        public byte[] Firmware = { 1, 0, 0 };
        public bool LampadaIntegrata;
        public bool ConfiguratoFili;
        public bool Remota;
        /// <summary>Faults present at start, as their codes (Barriera.GUASTO_...).</summary>
        public List<byte> Guasti = new List<byte>();
        /// <summary>The curtain's own level-3 code; without one level 3 is refused.</summary>
        public string CodiceLivello3;

        public static Opzioni Leggi(IList<string> argomenti)
        {
            Opzioni opzioni = new Opzioni();
            for (int i = 0; i < argomenti.Count; i++)
            {
                switch (argomenti[i])
                {
                    case "--risoluzione": opzioni.Risoluzione = byte.Parse(argomenti[++i]); break;
                    case "--raggi": opzioni.Raggi = byte.Parse(argomenti[++i]); break;
                    case "--firmware": opzioni.Firmware = argomenti[++i].Split('.').Select(byte.Parse).ToArray(); break;
                    case "--lampada": opzioni.LampadaIntegrata = true; break;
                    case "--fili": opzioni.ConfiguratoFili = true; break;
                    case "--remota": opzioni.Remota = true; break;
                    case "--livello3": opzioni.CodiceLivello3 = argomenti[++i]; break;
                    case "--guasto":
                        string guasto = argomenti[++i];
                        opzioni.Guasti.Add(guasto == "k1k2" ? Barriera.GUASTO_K1K2 : guasto == "lampada" ? Barriera.GUASTO_LAMPADA : guasto == "sensore" ? Barriera.GUASTO_SENSORE
                            : throw new ArgumentException("guasto: k1k2, lampada o sensore"));
                        break;
                    default: throw new ArgumentException("opzione sconosciuta: " + argomenti[i]);
                }
            }
            return opzioni;
        }
    }

    /// <summary>
    /// The simulated curtain: reads requests from a stream and writes the replies.
    /// </summary>
    public class Barriera
    {
        /// <summary>Fault codes: the bits of the identification's fault byte.</summary>
        public const byte CONFLITTO = 0x01, GUASTO_K1K2 = 0x02, GUASTO_LAMPADA = 0x04, GUASTO_SENSORE = 0x08;

        public const ushort LIVELLO_LIBERO = 400, LIVELLO_INTERROTTO = 40;

        private enum Sessione { Nessuna, Livello1, Livello2, Livello3, Monitor }

        private const int PAUSA_LETTURA = 100;
        private const int MAX_CARICAMENTI = 8;
        private const int DIM_LETTURA_PASSWORD = 2 * LUNGHEZZA_PASSWORD;
        private static readonly byte[] Indirizzo = { 0x00, 0x01, 0x02 };

        private readonly Opzioni _opzioni;
        private byte[] _password1;
        private byte[] _password2;
        private Sessione _sessione;
        private byte[] _immagine;
        private readonly List<byte[]> _caricamenti = new List<byte[]>();
        private readonly Storia_errori _errori = new Storia_errori();
        private int _fotogramma;
        private volatile bool _fermo;

        public Barriera(Opzioni opzioni)
        {
            _opzioni = opzioni;
            Fabbrica();
            foreach (byte guasto in opzioni.Guasti)
                RegistraErrore(guasto);
        }

        /// <summary>
        /// Answers until Ferma is called or the stream ends. A pause in the middle of a frame drops
        /// what was received of it.
        /// </summary>
        public void Esegui(Stream flusso)
        {
            List<byte> ingresso = new List<byte>();
            byte[] letti = new byte[MAX_MESSAGE_LEN_PC];
            if (flusso.CanTimeout)
                flusso.ReadTimeout = PAUSA_LETTURA;
            while (!_fermo)
            {
                int n;
                try
                {
                    n = flusso.Read(letti, 0, letti.Length);
                }
                catch (TimeoutException)
                {
                    ingresso.Clear();
                    continue;
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    break;
                }
                if (n <= 0)
                    break;
                ingresso.AddRange(letti.Take(n));

                byte[] trama;
                while (!_fermo && (trama = Trama.Estrai(ingresso, SAFEGATE_0, BROADCAST)) != null)
                {
                    byte[] dati = trama.Skip(4).Take(trama[2] - 1).ToArray();
                    if (trama[0] == BROADCAST)
                    {
                        if (trama[3] == BROADCAST_COMMAND_PC && dati.Length == 1)
                            Broadcast(dati[0], ingresso);
                        continue;
                    }
                    byte[] risposta;
                    int tipo = Rispondi(trama[3], dati, out risposta);
                    byte[] uscita = Trama.Componi(SAFEGATE_PC, trama[1], tipo, risposta);
                    flusso.Write(uscita, 0, uscita.Length);
                    flusso.Flush();
                }
            }
        }

        /// <summary>
        /// Stops answering, as a curtain that was switched off.
        /// </summary>
        public void Ferma()
        {
            _fermo = true;
        }

        private void Fabbrica()
        {
            _password1 = Password(DEFAULT_LEVEL1);
            _password2 = Password(DEFAULT_LEVEL2);
            _immagine = null;
            _caricamenti.Clear();
            Array.Clear(_errori.storia, 0, _errori.storia.Length);
            Array.Clear(_errori.data_cancellazione, 0, _errori.data_cancellazione.Length);
            _sessione = Sessione.Nessuna;
        }

        private void Broadcast(byte codice, List<byte> ingresso)
        {
            switch (codice)
            {
                case INIT_COMMUNICATION: ingresso.Clear(); break;
                case RESTART: _sessione = Sessione.Nessuna; break;
                case SAVE_PASSWORD:
                    _password1 = Password(DEFAULT_LEVEL1);
                    _password2 = Password(DEFAULT_LEVEL2);
                    break;
                case EEROM_RESTORE: Fabbrica(); break;
            }
        }

        private int Rispondi(int tipo, byte[] dati, out byte[] risposta)
        {
            risposta = new byte[0];
            int rifiuto;
            switch (tipo)
            {
                case LEVEL1_CONNECTION:
                    return Connetti(Sessione.Livello1, dati, _password1, LEVEL1_CONNECTION_OK, LEVEL1_CONNECTION_KO, out risposta);
                case LEVEL2_CONNECTION:
                    return Connetti(Sessione.Livello2, dati, _password2, LEVEL2_CONNECTION_OK, LEVEL2_CONNECTION_KO, out risposta);
                case LEVEL3_CONNECTION:
                    if (_opzioni.ConfiguratoFili)
                    {
                        risposta = Identificazione();
                        return NO_LEVEL3_POSSIBLE;
                    }
                    byte[] codice = _opzioni.CodiceLivello3 == null ? null : Password(_opzioni.CodiceLivello3);
                    return Connetti(Sessione.Livello3, dati, codice, LEVEL3_CONNECTION_OK, LEVEL3_CONNECTION_KO, out risposta);
                case MONITOR_CONNECTION:
                    risposta = Identificazione();
                    if (_sessione != Sessione.Nessuna && _sessione != Sessione.Monitor)
                        return MONITOR_CONNECTION_KO;
                    _sessione = Sessione.Monitor;
                    _fotogramma = 0;
                    return MONITOR_CONNECTION_OK;
                case REFRESH_COMMUNICATION:
                    return _sessione == Sessione.Nessuna ? NOT_CONNECTED : REFRESH_PC;
                case LEVEL1_READ:
                    if (_sessione == Sessione.Nessuna)
                        return NOT_CONNECTED;
                    byte[] immagine = Immagine();
                    if (immagine == null)
                        return NO_SCHEMATIC;
                    risposta = new byte[1 + DIM_CONFIGURAZIONE_UTENTE + DIM_WIRED];
                    risposta[0] = (byte)((_opzioni.ConfiguratoFili ? 0x01 : 0) | (_immagine != null ? 0x02 : 0));
                    immagine.CopyTo(risposta, 1);
                    return CONFIGURATION_READ;
                case NEW_CONFIGURATION_WRITE:
                    if ((rifiuto = Rifiuto(Sessione.Livello2)) != 0)
                        return rifiuto;
                    if (dati.Length != DIM_CONFIGURAZIONE_UTENTE)
                        return COMANDO_NON_VALIDO;
                    if (_opzioni.ConfiguratoFili || CArrayOrderer.Crc16(dati, CArrayOrderer.LUNGHEZZA_IMPOSTAZIONI) != (dati[30] | (dati[31] << 8)))
                        return NUOVA_CONF_NO_ACK;
                    _immagine = dati;
                    // Date and CRC, the last eight bytes of the image.
                    _caricamenti.Insert(0, dati.Skip(DIM_CONFIGURAZIONE_UTENTE - 8).ToArray());
                    if (_caricamenti.Count > MAX_CARICAMENTI)
                        _caricamenti.RemoveAt(MAX_CARICAMENTI);
                    return NUOVA_CONF_ACK;
                case LEVEL1_MODIFICATION:
                case LEVEL2_MODIFICATION:
                    if ((rifiuto = Rifiuto(Sessione.Livello2)) != 0)
                        return rifiuto;
                    if (dati.Length != LUNGHEZZA_PASSWORD)
                        return COMANDO_NON_VALIDO;
                    bool livello1 = tipo == LEVEL1_MODIFICATION;
                    if (!PasswordValida(dati, livello1))
                        return livello1 ? LEVEL1_MODIFICATION_KO : LEVEL2_MODIFICATION_KO;
                    if (livello1)
                        _password1 = dati;
                    else
                        _password2 = dati;
                    return livello1 ? LEVEL1_MODIFICATION_OK : LEVEL2_MODIFICATION_OK;
                case COMMAND_PC:
                    return Comando(dati, out risposta);
                case MONITOR_COMMAND:
                    return Monitor(dati, out risposta);
                default:
                    return COMANDO_SCONOSCIUTO;
            }
        }

        private int Connetti(Sessione livello, byte[] dati, byte[] password, int ok, int ko, out byte[] risposta)
        {
            if (dati.Length != LUNGHEZZA_PASSWORD)
            {
                risposta = new byte[0];
                return COMANDO_NON_VALIDO;
            }
            risposta = Identificazione();
            if (password == null || !dati.SequenceEqual(password))
                return ko;
            _sessione = livello;
            return ok;
        }

        private int Comando(byte[] dati, out byte[] risposta)
        {
            risposta = new byte[0];
            if (dati.Length != 1)
                return COMANDO_NON_VALIDO;
            int rifiuto;
            switch (dati[0])
            {
                case READ:
                    if ((rifiuto = Rifiuto(Sessione.Livello3)) != 0)
                        return rifiuto;
                    risposta = _password1.Concat(_password2).ToArray();
                    return READ;
                case STORIA_CARICAMENTI:
                    if ((rifiuto = Rifiuto(Sessione.Livello1)) != 0)
                        return rifiuto;
                    risposta = new[] { (byte)_caricamenti.Count }.Concat(_caricamenti.SelectMany(c => c)).ToArray();
                    return STORIA_CARICAMENTI;
                case ERROR_READ:
                    if ((rifiuto = Rifiuto(Sessione.Livello1)) != 0)
                        return rifiuto;
                    List<byte> errori = new List<byte>();
                    foreach (Identificazione_errore voce in _errori.storia)
                    {
                        if (voce == null)
                            errori.AddRange(new byte[7]);
                        else
                            errori.AddRange(new[] { voce.codice_errore }.Concat(voce.indirizzo).Concat(voce.fw_version));
                    }
                    errori.AddRange(_errori.data_cancellazione);
                    risposta = errori.ToArray();
                    return ERROR_READ;
                case ERROR_ERASE:
                    if ((rifiuto = Rifiuto(Sessione.Livello1)) != 0)
                        return rifiuto;
                    Array.Clear(_errori.storia, 0, _errori.storia.Length);
                    Encoding.ASCII.GetBytes(DateTime.Now.ToString("ddMMyy")).CopyTo(_errori.data_cancellazione, 0);
                    return ERROR_ERASE;
                case CONF_UTENTE_RESTORE:
                    if ((rifiuto = Rifiuto(Sessione.Livello3)) != 0)
                        return rifiuto;
                    _immagine = null;
                    return CONF_UTENTE_RESTORE;
                case END_CONNECTION:
                    if ((rifiuto = Rifiuto(Sessione.Livello1)) != 0)
                        return rifiuto;
                    _sessione = Sessione.Nessuna;
                    return END_CONNECTION;
                case END_MONITOR:
                    if ((rifiuto = Rifiuto(Sessione.Monitor)) != 0)
                        return rifiuto;
                    _sessione = Sessione.Nessuna;
                    return END_MONITOR;
                default:
                    return COMANDO_SCONOSCIUTO;
            }
        }

        private int Monitor(byte[] dati, out byte[] risposta)
        {
            risposta = new byte[0];
            int rifiuto;
            if ((rifiuto = Rifiuto(Sessione.Monitor)) != 0)
                return rifiuto;
            if (dati.Length != 2 || dati[0] > 1)
                return COMANDO_NON_VALIDO;

            int raggi = _opzioni.Raggi;
            if (dati[1] == READ_STATUS)
            {
                int ottetti = (raggi + 7) / 8;
                risposta = new byte[ottetti + 3];
                risposta[0] = (byte)raggi;
                bool libera = true;
                for (int i = 0; i < ottetti * 8; i++)
                {
                    if (i < raggi && Interrotto(i))
                        libera = false;
                    else
                        risposta[1 + i / 8] |= (byte)(1 << (i % 8));
                }
                // No muting sensor is ever engaged: the sensor byte stays 0.
                bool manuale = Immagine() != null && Immagine()[0] == 1;
                risposta[ottetti + 2] = (byte)(!libera ? 0 : manuale ? 0x04 : 0x01);
                _fotogramma++;
                return READ_STATUS;
            }
            if (dati[1] == READ_POWER)
            {
                int conta = Math.Min(raggi, MAX_NUMBER_RAYS_LR);
                risposta = new byte[1 + 2 * conta];
                risposta[0] = (byte)conta;
                for (int i = 0; i < conta; i++)
                {
                    ushort livello = Interrotto(i) ? LIVELLO_INTERROTTO : LIVELLO_LIBERO;
                    risposta[1 + 2 * i] = (byte)livello;
                    risposta[2 + 2 * i] = (byte)(livello >> 8);
                }
                return READ_POWER;
            }
            return COMANDO_SCONOSCIUTO;
        }

        /// <summary>
        /// 0 when the open session allows the request, otherwise the refusal.
        /// </summary>
        private int Rifiuto(Sessione richiesta)
        {
            if (richiesta == Sessione.Monitor)
                return _sessione == Sessione.Monitor ? 0 : MONITOR_REQUESTED;
            if (_sessione == Sessione.Nessuna)
                return NOT_CONNECTED;
            if (_sessione != Sessione.Monitor && _sessione >= richiesta)
                return 0;
            return richiesta == Sessione.Livello2 && _sessione == Sessione.Livello1 ? LEVEL2_REQUESTED : COMANDO_NON_VALIDO;
        }

        /// <summary>
        /// The scene: the object covers beams p-1 and p at step p of its crossing (one step per
        /// status frame), then the curtain stays clear for as many frames.
        /// </summary>
        private bool Interrotto(int raggio)
        {
            int passo = _fotogramma % (2 * (_opzioni.Raggi + 1));
            return passo <= _opzioni.Raggi && (raggio == passo || raggio == passo - 1);
        }

        private byte[] Identificazione()
        {
            byte ultimo = _errori.storia[0] == null ? (byte)0 : _errori.storia[0].codice_errore;
            byte modello = (byte)((_opzioni.LampadaIntegrata ? 0x01 : 0) | (_opzioni.ConfiguratoFili ? 0x02 : 0) | (_opzioni.Remota ? 0x80 : 0));
            byte guasti = (byte)((_opzioni.ConfiguratoFili && _immagine != null ? CONFLITTO : 0) | _opzioni.Guasti.Aggregate(0, (a, g) => a | g));
            return new[]
            {
                ultimo, ultimo, Indirizzo[1], Indirizzo[2],
                _opzioni.Firmware[0], _opzioni.Firmware[1], _opzioni.Firmware[2],
                _opzioni.Risoluzione, _opzioni.Raggi, modello, guasti
            };
        }

        /// <summary>
        /// The image in force: the wired one on a curtain configured by wiring, else the one the PC
        /// sent (null when none).
        /// </summary>
        private byte[] Immagine()
        {
            if (!_opzioni.ConfiguratoFili)
                return _immagine;

            Utente cablata = new Utente();
            cablata.conf_utente.identificazione_configurazione_attuale = new Identificazione_configurazione();
            cablata.conf_utente.Manuale_nAutomatico = 1;
            cablata.conf_utente.configurazione_override.override_abilitato = 1;
            cablata.conf_utente.configurazione_override.con_sensori_occupati = 1;
            cablata.conf_utente.programmazione_muting.tipo_muting.numero_sensori_muting = 2;
            cablata.conf_utente.programmazione_muting.configurazione_muting.timeout = 3;
            cablata.conf_utente.programmazione_muting.configurazione_muting.tempo_sensori = TEMPO_SENSORI.TS_4SEC;
            cablata.conf_utente.programmazione_muting.configurazione_muting.posizione_sensore2 = 2;
            cablata.conf_utente.programmazione_muting.configurazione_muting.direzione = DIREZIONE.BIDIR;
            return CArrayOrderer.GetArrayOfBytes(ref cablata);
        }

        private void RegistraErrore(byte codice)
        {
            Array.Copy(_errori.storia, 0, _errori.storia, 1, _errori.storia.Length - 1);
            _errori.storia[0] = new Identificazione_errore
            {
                codice_errore = codice,
                indirizzo = (byte[])Indirizzo.Clone(),
                fw_version = (byte[])_opzioni.Firmware.Clone()
            };
        }

        private static byte[] Password(string testo)
        {
            byte[] password = new byte[LUNGHEZZA_PASSWORD];
            Encoding.ASCII.GetBytes(testo).CopyTo(password, 0);
            return password;
        }

        /// <summary>
        /// Printable ASCII before the zero padding; a level-2 password may not be empty.
        /// </summary>
        private static bool PasswordValida(byte[] password, bool livello1)
        {
            int lunghezza = password.Length;
            while (lunghezza > 0 && password[lunghezza - 1] == 0)
                lunghezza--;
            return (livello1 || lunghezza > 0) && password.Take(lunghezza).All(b => b >= 0x20 && b <= 0x7E);
        }
    }

    public static class Programma
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Simulatore.exe <porta> [--risoluzione N] [--raggi N] [--firmware a.b.c] [--lampada] [--fili] [--remota] [--guasto k1k2|lampada|sensore] [--livello3 CODICE]");
                return 2;
            }
            Barriera barriera = new Barriera(Opzioni.Leggi(args.Skip(1).ToList()));
            using (SerialPort porta = new SerialPort(args[0], 115200, Parity.None, 8, StopBits.One))
            {
                porta.Open();
                Console.WriteLine("Barriera simulata sulla porta " + args[0]);
                barriera.Esegui(porta.BaseStream);
            }
            return 0;
        }
    }
}
