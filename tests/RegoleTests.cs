/*
 * Exercises the serial protocol and the configuration image on a simulated line: each test builds
 * a Linea whose Pc side is the configurator and whose Dispositivo side is the far end of the wire.
 * Either the simulated curtain answers, or the test writes frames to Dispositivo by hand. Frames
 * here are a header byte, a sequence number, a length counting command plus data, the command, the
 * data, and an XOR of every preceding byte. The session tests check which requests are refused
 * before or during a connection and what Motivo reports. The last test pins the image's byte
 * order, date and CRC, and its match with the marshalled structure.
 */
extern alias simulatore;

using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using My.Resources;
using SafeGateConfigurator.Compilation;
using simulatore::Simulatore;
using Xunit;
using static SafeGateConfigurator.UsbCom.Common.common_local;
using static SafeGateConfigurator.UsbCom.Common.constant_pc;
using static UsbCom.Common.common;

namespace Configurator.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the frame, the session checks, and the configuration image.
    /// </summary>
    public class RegoleTests
    {
        /// <summary>
        /// The curtain holds a configuration; a stray "no configuration" frame reaches the PC just
        /// before the reply to the read: the read must still return the configuration.
        /// </summary>
        private static void LetturaConTramaEstranea(Func<byte, byte[]> estranea)
        {
            using (Linea linea = new Linea())
            {
                Assert.True(linea.Connetti(LivelliComunicazione.Livello2, DEFAULT_LEVEL2));
                byte[] immagine = CollegamentoTests.Immagine(3);
                Assert.True(linea.Pc.Upload(ref immagine));

                // The stray frame is built from the PC's current _sequenza before the read starts,
                // so each test can place it relative to the number the read will carry.
                byte[] trama = estranea(linea.Pc._sequenza);
                // Written from the device end, the frame reaches the PC's input ahead of the
                // simulated reply to the read.
                linea.Dispositivo.Write(trama, 0, trama.Length);

                Assert.True(linea.Pc.Leggi_configurazione().EsisteRilettura);
            }
        }

        [Fact]
        public void Risposta_tardiva_scartata_per_numero_di_sequenza()
        {
            LetturaConTramaEstranea(prossima =>
            {
                // One below the sequence the read uses, as a late reply to an earlier request
                // would carry; the byte cast wraps 0 to 255.
                byte tardiva = (byte)(prossima - 1);
                // The checksum is correct (XOR of header, sequence, length and command), so only
                // the sequence number can make the PC discard this frame.
                return new byte[] { SAFEGATE_PC, tardiva, 1, NO_SCHEMATIC, (byte)(SAFEGATE_PC ^ tardiva ^ 1 ^ NO_SCHEMATIC) };
            });
        }

        [Fact]
        public void Trama_con_checksum_errato_ignorata()
        {
            // The sequence is right but the XOR is spoiled with 0x5A, so the frame must be dropped
            // on its checksum alone.
            LetturaConTramaEstranea(prossima => new byte[] { SAFEGATE_PC, prossima, 1, NO_SCHEMATIC, (byte)(SAFEGATE_PC ^ prossima ^ 1 ^ NO_SCHEMATIC ^ 0x5A) });
        }

        /// <summary>
        /// The frames of a level-1 connection as bytes on the wire, the reply written by hand.
        /// </summary>
        [Fact]
        public async Task Richiesta_e_risposta_byte_per_byte()
        {
            using (Linea linea = new Linea())
            {
                // Stops the simulated curtain, so the only reply the PC gets is the one this test
                // writes.
                linea.FermaBarriera();
                byte[] risposta = null;
                // Connetti blocks until a reply arrives, so it runs on another task while this
                // thread plays the device.
                Task<bool> connessione = Task.Run(() => linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1, out risposta));

                byte[] richiesta = new byte[13];
                // Without a timeout, a request that never arrives would hang the loop instead of
                // failing the test.
                linea.Dispositivo.ReadTimeout = 1000;
                // Read may return fewer bytes than asked, so the loop repeats until all 13 are in.
                for (int letti = 0; letti < richiesta.Length; )
                    letti += linea.Dispositivo.Read(richiesta, letti, richiesta.Length - letti);
                // 13 bytes: header, sequence 0, length 9 (the command plus eight zero data bytes),
                // those nine bytes, then the checksum; the zeros drop out of the XOR, leaving
                // SAFEGATE_0 ^ 9 ^ LEVEL1_CONNECTION.
                Assert.Equal(new byte[] { SAFEGATE_0, 0, 9, LEVEL1_CONNECTION, 0, 0, 0, 0, 0, 0, 0, 0, SAFEGATE_0 ^ 9 ^ LEVEL1_CONNECTION }, richiesta);

                byte[] identificazione = { 0x11, 0x22, 0x33, 0x44, 5, 6, 7, 30, 16, 0x01, 0 };
                // Length 12 is the command plus the 11 identification bytes; the zero sequence and
                // the final zero byte are left out of the XOR because they do not change it.
                byte xor = SAFEGATE_PC ^ 12 ^ LEVEL1_CONNECTION_OK ^ 0x11 ^ 0x22 ^ 0x33 ^ 0x44 ^ 5 ^ 6 ^ 7 ^ 30 ^ 16 ^ 0x01;
                byte[] trama = new byte[] { SAFEGATE_PC, 0, 12, LEVEL1_CONNECTION_OK }.Concat(identificazione).Concat(new[] { xor }).ToArray();
                linea.Dispositivo.Write(trama, 0, trama.Length);

                Assert.True(await connessione);
                // Connetti hands back the frame without header, sequence and checksum: length,
                // command and identification.
                Assert.Equal(new byte[] { 12, LEVEL1_CONNECTION_OK }.Concat(identificazione), risposta);
            }
        }

        [Fact]
        public void Richieste_rifiutate_per_la_sessione()
        {
            using (Linea linea = new Linea())
            {
                // With no session open, both history requests fail.
                Assert.False(linea.Pc.Leggi_storia(false).status);
                Assert.False(linea.Pc.VisualizzaStoriaErrori(false).status);

                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                byte[] stato = new byte[DIMENSIONE_DATI_MONITOR];
                // During a level-1 session the monitor read gets an answer from the micro, but one
                // flagged with a request to end the monitor.
                var report = linea.Pc.LeggiDatiMonitor(ref stato, 0);
                Assert.True(report.RispostaMicro);
                Assert.True(report.RichiestaFineMonitor);
            }
        }

        /// <summary>
        /// Each refused connection says why: a wrong password, a curtain configured by wiring
        /// (no level 3), a monitor while a level session is open.
        /// </summary>
        [Fact]
        public void Connessione_rifiutata_dice_perche()
        {
            // The simulated curtain is set as configured by wiring, with SUPER as its level-3
            // code.
            using (Linea linea = new Linea(new Opzioni { ConfiguratoFili = true, CodiceLivello3 = "SUPER" }))
            {
                Assert.False(linea.Connetti(LivelliComunicazione.Livello2, "ALTRA"));
                Assert.Equal(Labels.PasswordErrata, linea.Motivo);
                // The code is right here, so the refusal comes from the wiring setting alone; each
                // failed Connetti leaves its reason in Motivo.
                Assert.False(linea.Connetti(LivelliComunicazione.Livello3, "SUPER"));
                Assert.Equal(string.Format(Labels.SafeGateConFilatura, CompanyLabels.Barriera), linea.Motivo);
                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                // Refused because the level-1 session opened just above is still open.
                Assert.False(linea.Connetti(LivelliComunicazione.Monitor, ""));
                Assert.Equal(string.Format(Labels.ConnessioneRifiutata, CompanyLabels.Barriera), linea.Motivo);
            }
        }

        [Fact]
        public void Immagine_della_configurazione_campi_in_ordine_e_CRC()
        {
            // Pins the CRC routine against the usual check input "123456789", so any change of
            // polynomial, seed or bit order fails here first.
            Assert.Equal(0x29B1, CArrayOrderer.Crc16(Encoding.ASCII.GetBytes("123456789"), 9));

            // Every field its own value, its position plus one.
            Utente utente = new Utente();
            Configurazione_utente c = utente.conf_utente;
            c.Manuale_nAutomatico = 1;
            c.feedback_k_enabled = 2;
            c.k_reading_time = (K_READING_TIME)3;
            c.configurazione_override = new Configurazione_override { override_abilitato = 4, con_sensori_occupati = 5, override_type = (OVERRIDE_TYPE)6, override_timeout = (DURATA_OVERRIDE)7 };
            c.programmazione_muting.muting_enable = (MUTING_ENABLE)8;
            c.programmazione_muting.tipo_muting = new Tipo_muting { numero_sensori_muting = 9, modoLT_modoContSeq = 10 };
            c.programmazione_muting.configurazione_muting = new Configurazione_muting
            {
                timeout = 11, blind_time = (BLIND_TIME)12, tempo_sensori = (TEMPO_SENSORI)13, tempo_minimo_sensori = 14,
                posizione_sensore2 = 15, tempo_fine_muting = (TEMPO_FINE_MUTING)16, chiusura_muting = (CHIUSURA_MUTING)17, direzione = (DIREZIONE)18
            };
            c.programmazione_muting.gap_sensori = 19;
            c.programmazione_muting.tempo_gap_sensori = (TEMPO_GAP_SENSORI)20;
            c.programmazione_muting_parziale = new Programmazione_muting_parziale { abilitazione_muting_parziale = 21, controllo_muting_parziale = 22, numero_raggi_muting_parziale = 23 };
            c.presenza_lampada_ext = 24;
            c.identificazione_configurazione_attuale = new Identificazione_configurazione();
            Encoding.ASCII.GetBytes("241299").CopyTo(c.identificazione_configurazione_attuale.data_configurazione, 0);
            utente.conf_utente = c;

            // GetArrayOfBytes takes utente by ref: besides building the image, it stores the CRC
            // into the configuration, as the assert on crc_configurazione_utente shows.
            byte[] immagine = CArrayOrderer.GetArrayOfBytes(ref utente);

            byte[] impostazioni = Enumerable.Range(1, 24).Select(v => (byte)v).ToArray();
            // Values 1 to 24 coming out in sequence prove that each field is written once, in
            // declaration order, as a single byte.
            Assert.Equal(impostazioni, immagine.Take(24));
            // The six ASCII date characters follow at offsets 24 to 29.
            Assert.Equal("241299", Encoding.ASCII.GetString(immagine, 24, 6));
            ushort crc = CArrayOrderer.Crc16(impostazioni, 24);
            // The CRC covers only the 24 settings, not the date, and is stored low byte first at
            // offsets 30 and 31.
            Assert.Equal(crc, immagine[30] | immagine[31] << 8);
            Assert.Equal(crc, utente.conf_utente.identificazione_configurazione_attuale.crc_configurazione_utente);

            // The structures hold the curtain's layout: marshalled, the configuration is the image.
            Assert.Equal(48, Marshal.SizeOf(typeof(Utente)));
            // Marshals the structure into unmanaged memory to read back its raw bytes.
            IntPtr memoria = Marshal.AllocHGlobal(48);
            Marshal.StructureToPtr(utente, memoria, false);
            byte[] struttura = new byte[48];
            Marshal.Copy(memoria, struttura, 0, 48);
            Marshal.FreeHGlobal(memoria);
            // The image is the first 32 of the 48 marshalled bytes; the other 16 lie outside it.
            Assert.Equal(immagine, struttura.Take(32));

            // Another day, the same settings: the same CRC.
            Encoding.ASCII.GetBytes("010100").CopyTo(utente.conf_utente.identificazione_configurazione_attuale.data_configurazione, 0);
            // Only the date changed, so the CRC bytes at offsets 30 and 31 must stay the same,
            // which holds because the date is outside the CRC.
            Assert.Equal(immagine.Skip(30), CArrayOrderer.GetArrayOfBytes(ref utente).Skip(30));
        }
    }
}
