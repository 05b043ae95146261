using System;
using System.Linq;
using System.Text;
using SafeGateConfigurator.Compilation;
using SafeGateConfigurator.UsbCom;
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

                byte[] trama = estranea(linea.Pc._sequenza);
                linea.Dispositivo.Write(trama, 0, trama.Length);

                Assert.True(linea.Pc.Leggi_configurazione().EsisteRilettura);
            }
        }

        [Fact]
        public void Risposta_tardiva_scartata_per_numero_di_sequenza()
        {
            LetturaConTramaEstranea(prossima => Trama.Componi(SAFEGATE_PC, (byte)(prossima - 1), NO_SCHEMATIC, new byte[0]));
        }

        [Fact]
        public void Trama_con_checksum_errato_ignorata()
        {
            LetturaConTramaEstranea(prossima =>
            {
                byte[] rotta = Trama.Componi(SAFEGATE_PC, prossima, NO_SCHEMATIC, new byte[0]);
                rotta[rotta.Length - 1] ^= 0x5A;
                return rotta;
            });
        }

        [Fact]
        public void Richieste_rifiutate_per_la_sessione()
        {
            using (Linea linea = new Linea())
            {
                Assert.False(linea.Pc.Leggi_storia(false).status);
                Assert.False(linea.Pc.VisualizzaStoriaErrori(false).status);
                Assert.False(linea.Pc.CancellaStoriaErrori());

                Assert.True(linea.Connetti(LivelliComunicazione.Livello1, DEFAULT_LEVEL1));
                Assert.False(linea.Connetti(LivelliComunicazione.Monitor, ""));
                byte[] stato = new byte[DIMENSIONE_DATI_MONITOR];
                var report = linea.Pc.LeggiDatiMonitor(ref stato, 0);
                Assert.True(report.RispostaMicro);
                Assert.True(report.RichiestaFineMonitor);
                Assert.False(linea.Pc.EndMonitor());
            }
        }

        [Fact]
        public void Immagine_della_configurazione_campi_in_ordine_e_CRC()
        {
            Assert.Equal(0x29B1, CArrayOrderer.Crc16(Encoding.ASCII.GetBytes("123456789"), 9));

            Utente utente = new Utente();
            Configurazione_utente c = utente.conf_utente;
            c.Manuale_nAutomatico = 1;
            c.feedback_k_enabled = 2;
            c.k_reading_time = K_READING_TIME.T300_MS;
            c.configurazione_override = new Configurazione_override { override_abilitato = 4, con_sensori_occupati = 5, override_type = OVERRIDE_TYPE.NON_UTILIZZABILE, override_timeout = DURATA_OVERRIDE.DURATA_30MIN };
            c.programmazione_muting.muting_enable = MUTING_ENABLE.ENABLE_DISABLE;
            c.programmazione_muting.tipo_muting = new Tipo_muting { numero_sensori_muting = 8, modoLT_modoContSeq = 9 };
            c.programmazione_muting.configurazione_muting = new Configurazione_muting
            {
                timeout = 10, blind_time = BLIND_TIME.BT_1SEC, tempo_sensori = TEMPO_SENSORI.TS_3SEC, tempo_minimo_sensori = 13,
                posizione_sensore2 = 14, tempo_fine_muting = TEMPO_FINE_MUTING.TFM_6_0SEC, chiusura_muting = CHIUSURA_MUTING.CHIUSURA_SENSORE, direzione = DIREZIONE.DOWN
            };
            c.programmazione_muting.gap_sensori = 18;
            c.programmazione_muting.tempo_gap_sensori = TEMPO_GAP_SENSORI.BUCO_1000;
            c.programmazione_muting_parziale = new Programmazione_muting_parziale { abilitazione_muting_parziale = 20, controllo_muting_parziale = 21, numero_raggi_muting_parziale = 22 };
            c.presenza_lampada_ext = 23;
            c.identificazione_configurazione_attuale = new Identificazione_configurazione();
            Encoding.ASCII.GetBytes("241299").CopyTo(c.identificazione_configurazione_attuale.data_configurazione, 0);
            utente.conf_utente = c;

            byte[] immagine = CArrayOrderer.GetArrayOfBytes(ref utente);

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 2, 5, 2, 8, 9, 10, 3, 1, 13, 14, 7, 1, 1, 18, 1, 20, 21, 22, 23 }, immagine.Take(24));
            Assert.Equal("241299", Encoding.ASCII.GetString(immagine, 24, 6));
            ushort crc = CArrayOrderer.Crc16(immagine, 30);
            Assert.Equal(crc, immagine[30] | immagine[31] << 8);
            Assert.Equal(crc, utente.conf_utente.identificazione_configurazione_attuale.crc_configurazione_utente);
        }
    }
}
