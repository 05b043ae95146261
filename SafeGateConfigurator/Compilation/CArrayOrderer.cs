using System;
using static UsbCom.Common.common;

namespace SafeGateConfigurator.Compilation
{
    /// <summary>
    /// Lays out the user configuration as the 32-byte image the curtain stores: one byte per field
    /// in declared order, the configuration date, then the CRC-16 low and high. The CRC covers the
    /// settings only, not the date, so the same settings give the same CRC on any day.
    /// </summary>
    public static class CArrayOrderer
    {
        private const int LUNGHEZZA_DATI = DIM_CONFIGURAZIONE_UTENTE - 2;
        public const int LUNGHEZZA_IMPOSTAZIONI = 24;

        /// <summary>
        /// Builds the image and stores its CRC in crc_configurazione_utente as well.
        /// </summary>
        public static byte[] GetArrayOfBytes(ref Utente utente)
        {
            Configurazione_utente conf = utente.conf_utente;
            Configurazione_override ovr = conf.configurazione_override;
            Programmazione_muting mut = conf.programmazione_muting;
            Configurazione_muting cm = mut.configurazione_muting;
            Programmazione_muting_parziale par = conf.programmazione_muting_parziale;
            Identificazione_configurazione id = conf.identificazione_configurazione_attuale;

            byte[] vettore = new byte[DIM_CONFIGURAZIONE_UTENTE];
            byte[] campi =
            {
                conf.Manuale_nAutomatico, conf.feedback_k_enabled, (byte)conf.k_reading_time,
                ovr.override_abilitato, ovr.con_sensori_occupati, (byte)ovr.override_type, (byte)ovr.override_timeout,
                (byte)mut.muting_enable, mut.tipo_muting.numero_sensori_muting, mut.tipo_muting.modoLT_modoContSeq,
                cm.timeout, (byte)cm.blind_time, (byte)cm.tempo_sensori, cm.tempo_minimo_sensori, cm.posizione_sensore2,
                (byte)cm.tempo_fine_muting, (byte)cm.chiusura_muting, (byte)cm.direzione,
                mut.gap_sensori, (byte)mut.tempo_gap_sensori,
                par.abilitazione_muting_parziale, par.controllo_muting_parziale, par.numero_raggi_muting_parziale,
                conf.presenza_lampada_ext
            };
            campi.CopyTo(vettore, 0);
            Array.Copy(id.data_configurazione, 0, vettore, campi.Length, id.data_configurazione.Length);

            UInt16 crc = Crc16(vettore, LUNGHEZZA_IMPOSTAZIONI);
            id.crc_configurazione_utente = crc;
            vettore[LUNGHEZZA_DATI] = (byte)crc;
            vettore[LUNGHEZZA_DATI + 1] = (byte)(crc >> 8);
            return vettore;
        }

        /// <summary>
        /// CRC-16/CCITT-FALSE: polynomial 0x1021, initial 0xFFFF, no reflection, no final XOR.
        /// </summary>
        public static UInt16 Crc16(byte[] dati, int lunghezza)
        {
            UInt16 crc = 0xFFFF;
            for (int i = 0; i < lunghezza; i++)
            {
                crc ^= (UInt16)(dati[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (UInt16)((crc << 1) ^ 0x1021) : (UInt16)(crc << 1);
            }
            return crc;
        }
    }
}
