extern alias simulatore;

using System;
using System.Linq;
using System.Text;
using System.Threading;
using SafeGateConfigurator.Compilation;
using simulatore::Simulatore;
using Xunit;
using static SafeGateConfigurator.UsbCom.Common.common_local;
using static SafeGateConfigurator.UsbCom.Common.constant_pc;
using static UsbCom.Common.common;

namespace Configurator.Tests
{
    /// <summary>
    /// One test for each job of the link, through UsbCom against the curtain stand-in.
    /// </summary>
    public class CollegamentoTests
    {
        /// <summary>
        /// Builds a user configuration image through CArrayOrderer. Each test passes a different
        /// timeout, so images uploaded in the same test differ in content and in the bytes that the
        /// history test reads as their CRC.
        /// </summary>
        public static byte[] Immagine(byte timeout)
        {
            Utente utente = new Utente();
            utente.conf_utente.identificazione_configurazione_attuale = new Identificazione_configurazione();
            // Copies the six ASCII characters from offset 0; Storia_dei_caricamenti reads the same
            // text back from the newest history record.
            Encoding.ASCII.GetBytes("131226").CopyTo(utente.conf_utente.identificazione_configurazione_attuale.data_configurazione, 0);
            utente.conf_utente.Manuale_nAutomatico = 0;
            utente.conf_utente.programmazione_muting.tipo_muting.numero_sensori_muting = 2;
            utente.conf_utente.programmazione_muting.configurazione_muting.timeout = timeout;
            return CArrayOrderer.GetArrayOfBytes(ref utente);
        }

        [Fact]
        public void Connessione_ai_tre_livelli_e_per_il_monitor()
        {
            // Each option is picked so that it shows up in the level-1 reply on the next lines:
            // firmware 2,3,4, resolution 40, beams 21, and the lamp flag as 0x01.
            Opzioni opzioni = new Opzioni { Risoluzione = 40, Raggi = 21, Firmware = new byte[] { 2, 3, 4 }, LampadaIntegrata = true, CodiceLivello3 = "SUPER" };
            using (Linea linea = new Linea(opzioni))
            {
                Assert.True(linea.Pc.IsHardwareAvailable);
                byte[] risposta;
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1, out risposta));
                // The leading value equals the count of bytes after it: 13 bytes in all, 12 after
                // the first. The monitor status reply follows the same pattern, with 6 before six
                // bytes.
                Assert.Equal(new byte[] { 12, LEVEL1_CONNECTION_OK, 0, 0, 0x01, 0x02, 2, 3, 4, 40, 21, 0x01, 0 }, risposta);
                Assert.Equal(LivelliComunicazione.Livello1, linea.Pc.LivelloConnessione);
                Assert.True(linea.Pc.IsConnected);

                // Moves from level 1 to level 2 without ending the session first; the test expects
                // this and expects LivelloConnessione to follow.
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                Assert.Equal(LivelliComunicazione.Livello2, linea.Pc.LivelloConnessione);
                Assert.False(linea.Pc.SuperUserConnection);

                // Level 3 takes the code set in CodiceLivello3 rather than a stored password, and
                // only this level sets SuperUserConnection.
                Assert.True(linea.Connetti(LivelliComunicazione.Livello3, "SUPER"));
                Assert.True(linea.Pc.SuperUserConnection);

                // The monitor connection is made only after EndConnection; its reply carries
                // MONITOR_CONNECTION_OK in the second byte.
                Assert.True(linea.Pc.EndConnection());
                Assert.True(linea.Connetti(LivelliComunicazione.Monitor, "", out risposta));
                Assert.Equal(MONITOR_CONNECTION_OK, risposta[1]);
                Assert.Equal("Monitor", linea.Pc.LivelloConn);
            }
        }

        [Fact]
        public void Lettura_della_configurazione_nessuna_poi_quella_inviata()
        {
            using (Linea linea = new Linea())
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                var lettura = linea.Pc.Leggi_configurazione();
                Assert.True(lettura.esito);
                Assert.False(lettura.EsisteRilettura);

                byte[] immagine = Immagine(7);
                Assert.True(linea.Pc.Upload(ref immagine));
                lettura = linea.Pc.Leggi_configurazione();
                Assert.True(lettura.EsisteRilettura);
                Assert.Equal(0x02, lettura.Rilettura[0]);
                // Skip(1) drops the leading 0x02 checked above, and Take compares exactly
                // DIM_CONFIGURAZIONE_UTENTE bytes against the uploaded image.
                Assert.Equal(immagine, lettura.Rilettura.Skip(1).Take(DIM_CONFIGURAZIONE_UTENTE));
            }
        }

        [Fact]
        public void Invio_accettato_e_rifiutato_con_CRC_errato()
        {
            using (Linea linea = new Linea())
            {
                byte[] immagine = Immagine(5);
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                Assert.True(linea.Pc.Upload(ref immagine));

                byte[] rotta = Immagine(6);
                rotta[30] ^= 0x01;
                Assert.False(linea.Pc.Upload(ref rotta));
                Assert.Equal(immagine, linea.Pc.Leggi_configurazione().Rilettura.Skip(1).Take(DIM_CONFIGURAZIONE_UTENTE));
            }
        }

        [Fact]
        public void Monitor_stato_livelli_e_fine()
        {
            // Ten beams, so the status reply reports 10 and the beam-level array fills only its
            // first ten slots.
            using (Linea linea = new Linea(new Opzioni { Raggi = 10 }))
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Monitor, ""));

                byte[] stato = new byte[DIMENSIONE_DATI_MONITOR];
                var report = linea.Pc.LeggiDatiMonitor(ref stato, 0);
                Assert.True(report.RispostaMicro);
                Assert.False(report.RichiestaFineMonitor);
                // Step 0: beam 1 interrupted; unused bits of the last byte are 1; outputs off.
                Assert.Equal(new byte[] { 6, READ_STATUS, 10, 0xFE, 0xFF, 0, 0 }, stato.Take(7));

                // The buffer is MAX_NUMBER_RAYS_LR long, but only 11 slots are checked: the ten
                // beams and the first slot past them, which stays 0.
                ushort[] livelli = new ushort[MAX_NUMBER_RAYS_LR];
                report = linea.Pc.LeggiLivelloRaggi(ref livelli, 1);
                Assert.True(report.RispostaMicro);
                // Step 1: beams 1 and 2 interrupted.
                Assert.Equal(new ushort[] { 40, 40, 400, 400, 400, 400, 400, 400, 400, 400, 0 }, livelli.Take(11));

                // After EndMonitor, the next status read reports RichiestaFineMonitor instead of
                // raising an error.
                Assert.True(linea.Pc.EndMonitor());
                report = linea.Pc.LeggiDatiMonitor(ref stato, 0);
                Assert.True(report.RichiestaFineMonitor);
            }
        }

        [Fact]
        public void Storia_dei_caricamenti()
        {
            using (Linea linea = new Linea())
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                byte[] prima = Immagine(1), seconda = Immagine(2);
                Assert.True(linea.Pc.Upload(ref prima));
                Assert.True(linea.Pc.Upload(ref seconda));

                var storia = linea.Pc.Leggi_storia(false);
                Assert.True(storia.status);
                // History lists the newest load first. Each expected CRC is rebuilt little-endian
                // from image bytes 30 and 31; for example, 0x34 and 0x12 give 0x1234.
                Assert.Equal(new[] { seconda[30] | seconda[31] << 8, prima[30] | prima[31] << 8 }, storia.Caricamenti.Select(c => (int)c.crc_configurazione_utente));
                Assert.Equal("131226", Encoding.ASCII.GetString(storia.Caricamenti[0].data_configurazione));
            }
        }

        [Fact]
        public void Storia_degli_errori_e_sua_cancellazione()
        {
            Opzioni opzioni = new Opzioni { Firmware = new byte[] { 1, 2, 3 } };
            // Two faults are injected in this order. The history is expected to list the later one
            // first and pad to five records with code 0.
            opzioni.Guasti.Add(Barriera.GUASTO_K1K2);
            opzioni.Guasti.Add(Barriera.GUASTO_SENSORE);
            using (Linea linea = new Linea(opzioni))
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));

                var storia = linea.Pc.VisualizzaStoriaErrori(false);
                Assert.True(storia.status);
                Assert.Equal(new byte[] { Barriera.GUASTO_SENSORE, Barriera.GUASTO_K1K2, 0, 0, 0 }, storia.Errori.storia.Select(e => e.codice_errore));
                Assert.Equal(new byte[] { 1, 2, 3 }, storia.Errori.storia[0].fw_version);
                // A history that was never cleared reports six zero bytes as its clearing text.
                Assert.Equal(new byte[6], storia.Errori.data_cancellazione);

                // The date is taken before and after the call, so the check still passes if the
                // day changes while the history is being cleared.
                string prima = DateTime.Now.ToString("ddMMyy");
                Assert.True(linea.Pc.CancellaStoriaErrori());
                string dopo = DateTime.Now.ToString("ddMMyy");
                storia = linea.Pc.VisualizzaStoriaErrori(false);
                Assert.All(storia.Errori.storia, e => Assert.Equal(0, e.codice_errore));
                Assert.Contains(Encoding.ASCII.GetString(storia.Errori.data_cancellazione), new[] { prima, dopo });
            }
        }

        [Fact]
        public void Cambio_password()
        {
            using (Linea linea = new Linea())
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                // An empty password is refused. The two changes that follow make the default
                // passwords fail at both levels, as the reconnects at 173 to 176 show.
                Assert.False(linea.Pc.CambiaPassword(LivelliComunicazione.Livello2, ""));
                Assert.True(linea.Pc.CambiaPassword(LivelliComunicazione.Livello2, "NUOVA2"));
                Assert.True(linea.Pc.CambiaPassword(LivelliComunicazione.Livello1, "UNO"));

                Assert.False(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, "NUOVA2"));
                Assert.False(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, "UNO"));
            }
        }

        /// <summary>
        /// Only level 3 may read both passwords. The level-1 password was changed at level 2, and
        /// the level-2 one is still the default.
        /// </summary>
        [Fact]
        public void Lettura_delle_due_password_al_livello3()
        {
            using (Linea linea = new Linea(new Opzioni { CodiceLivello3 = "SUPER" }))
            {
                string p1 = "?", p2 = "?";
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                Assert.True(linea.Pc.CambiaPassword(LivelliComunicazione.Livello1, "OPER"));

                Assert.True(linea.Connetti(LivelliComunicazione.Livello3, "SUPER"));
                Assert.True(linea.Pc.LetturaTuttePWD(ref p1, ref p2));
                Assert.Equal("OPER", p1);
                Assert.Equal(DEFAULT_LEVEL2, p2);
            }
        }

        [Fact]
        public void Password_predefinite_dal_broadcast()
        {
            using (Linea linea = new Linea())
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                byte[] immagine = Immagine(8);
                Assert.True(linea.Pc.Upload(ref immagine));
                Assert.True(linea.Pc.CambiaPassword(LivelliComunicazione.Livello2, "NUOVA2"));
                // Restoring the default passwords is expected to keep both the session and the
                // stored configuration, as the next two checks show.
                Assert.True(linea.Pc.Ripristina_PSW_Default());

                // The session and the stored configuration stay.
                Assert.True(linea.Pc.Leggi_configurazione().EsisteRilettura);
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
            }
        }

        /// <summary>
        /// A lamp fault is injected so that the restore has an error history to clear.
        /// </summary>
        [Fact]
        public void Ripristino_di_fabbrica()
        {
            Opzioni opzioni = new Opzioni();
            opzioni.Guasti.Add(Barriera.GUASTO_LAMPADA);
            using (Linea linea = new Linea(opzioni))
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                byte[] immagine = Immagine(9);
                Assert.True(linea.Pc.Upload(ref immagine));
                Assert.True(linea.Pc.CambiaPassword(LivelliComunicazione.Livello2, "NUOVA2"));

                // The factory restore drops the session, so the read right after it fails. After
                // reconnecting, configuration, load history and error history are all empty.
                Assert.True(linea.Pc.EEromRestore());
                Assert.False(linea.Pc.IsConnected);
                Assert.False(linea.Pc.Leggi_configurazione().esito);

                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                Assert.False(linea.Pc.Leggi_configurazione().EsisteRilettura);
                Assert.Empty(linea.Pc.Leggi_storia(false).Caricamenti);
                Assert.All(linea.Pc.VisualizzaStoriaErrori(false).Errori.storia, e => Assert.Equal(0, e.codice_errore));
            }
        }

        [Fact]
        public void Ripristino_della_configurazione_utente()
        {
            using (Linea linea = new Linea(new Opzioni { CodiceLivello3 = "SUPER" }))
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                byte[] immagine = Immagine(4);
                Assert.True(linea.Pc.Upload(ref immagine));

                Assert.True(linea.Connetti(LivelliComunicazione.Livello3, "SUPER"));
                // Clearing the stored user configuration needs a level-3 session, which replaces
                // the level-2 one used for the upload.
                Assert.True(linea.Pc.ConfUtenteRestore());
                Assert.False(linea.Pc.Leggi_configurazione().EsisteRilettura);
            }
        }

        [Fact]
        public void Disconnessione_e_riavvio()
        {
            using (Linea linea = new Linea())
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                Assert.True(linea.Pc.EndConnection());
                Assert.False(linea.Pc.IsConnected);
                // Without a session the read fails outright (esito false), not just with nothing
                // to reread.
                Assert.False(linea.Pc.Leggi_configurazione().esito);

                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                byte[] immagine = Immagine(3);
                Assert.True(linea.Pc.Upload(ref immagine));
                // Restarting also drops the session, but unlike the factory restore it keeps what
                // was stored.
                Assert.True(linea.Pc.Restart_SafeGate());
                Assert.False(linea.Pc.IsConnected);
                Assert.False(linea.Pc.Leggi_configurazione().esito);

                // The stored configuration and the load history stay.
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                Assert.True(linea.Pc.Leggi_configurazione().EsisteRilettura);
                Assert.Single(linea.Pc.Leggi_storia(false).Caricamenti);
            }
        }

        [Fact]
        public void Mantenimento_della_connessione()
        {
            using (Linea linea = new Linea())
            {
                int eventi = 0;
                // The handler runs on the timer's thread while the test polls the counter, so the
                // count goes through Interlocked.
                linea.Pc.AggiornaStato += (s, e) => Interlocked.Increment(ref eventi);
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                // Turning on Timer1 starts the periodic check that raises AggiornaStato. Without
                // it no events arrive and the wait below times out.
                linea.Pc.Timer1.Enabled = true;

                Assert.True(Linea.Attendi(() => eventi >= 2, 5000));
                Assert.True(linea.Pc.IsConnected);

                linea.Barriera.Ferma();
                Assert.True(Linea.Attendi(() => !linea.Pc.IsConnected, 5000));
                int dopo = eventi;
                Assert.True(Linea.Attendi(() => eventi > dopo, 5000));
            }
        }

        [Fact]
        public void Barriera_collegata_e_scollegata()
        {
            using (Linea linea = new Linea())
            {
                int eventi = 0;
                linea.Pc.HardwareAvailabilityChanged += (s, e) => Interlocked.Increment(ref eventi);
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));

                // Killing socat removes both pseudo-terminals. The link must notice this alone,
                // raise HardwareAvailabilityChanged once and drop its session, within the 6000 ms
                // polled by Attendi.
                linea.Scollega();
                Assert.True(Linea.Attendi(() => eventi == 1, 6000));
                Assert.False(linea.Pc.IsHardwareAvailable);
                Assert.False(linea.Pc.IsConnected);

                // Starting socat again recreates both ends, which the link must report as a second
                // availability change.
                linea.Collega();
                Assert.True(Linea.Attendi(() => eventi == 2, 6000));
                Assert.True(linea.Pc.IsHardwareAvailable);
            }
        }
    }
}
