using System;
using System.Runtime.InteropServices;

namespace UsbCom.Common
{
    public static class common
    {
        #region COSTANTI
        /// <summary>
        /// An empty string is the default level-1 password, so a default level-1 connection sends
        /// no password text.
        /// </summary>
        public const string DEFAULT_LEVEL1 = "";
        /// <summary>
        /// Eight characters, which matches LUNGHEZZA_PASSWORD and the 8-byte password arrays in
        /// Utente.
        /// </summary>
        public const string DEFAULT_LEVEL2 = "SAFEPASS";
        public const int DIM_CONFIGURAZIONE_UTENTE  = 32;
        public const int DIM_MESSAGGIO_CONNESSIONE  = 13;
        public const int DIM_WIRED                  = 5;
        public const int MAX_NUMBER_RAYS                = 128;      // Numero dei raggi in Emitter/Receiver
        public const int DIMENSIONE_DATI_MONITOR        = 21;       // Dimensione in byte dell’array dati per il mes
        public const int MAX_NUMBER_RAYS_LR             = 64;       // Numero massimo di raggi Light Relay in Emitter/Receiver
        #endregion

        #region ENUM
        public enum BLIND_TIME : byte { BT_250MSEC, BT_500MSEC, BT_750MSEC, BT_1SEC };
        public enum CHIUSURA_MUTING : byte { CHIUSURA_BARRIERA, CHIUSURA_SENSORE };
        public enum CONTROLLO_MUTING_PARZIALE { ENABLE_PARZIALE, DISABLE_PARZIALE };
        public enum DIREZIONE : byte       { UP, DOWN, BIDIR};
        public enum DURATA_OVERRIDE : byte { DURATA_5MIN, DURATA_10MIN, DURATA_15MIN, DURATA_20MIN, DURATA_25MIN, DURATA_30MIN };
        /// <summary>
        /// Numbering starts at 1, so each value times 100 gives milliseconds: T300_MS is 3 and
        /// means 300 ms. No member has the value 0.
        /// </summary>
        public enum K_READING_TIME : byte  { T100_MS = 1, T200_MS, T300_MS, T400_MS, T500_MS, T600_MS, T700_MS, T800_MS, T900_MS, T1000_MS, T1100_MS, T1200_MS, T1300_MS };
        public enum MUTING_ENABLE : byte   { NOT_ACTIVE, ENABLE_ONLY, ENABLE_DISABLE};
        public enum OVERRIDE_TYPE : byte   { OVERRIDE_MAINTAINED, OVERRIDE_PULSED, NON_UTILIZZABILE};
        public enum TEMPO_FINE_MUTING : byte   { TFM_2_5SEC, TFM_3_0SEC, TFM_3_5SEC, TFM_4_0SEC, TFM_4_5SEC, TFM_5_0SEC, TFM_5_5SEC, TFM_6_0SEC };
        public enum TEMPO_GAP_SENSORI : byte   { BUCO_500, BUCO_1000 };
        public enum TEMPO_SENSORI : byte       { TS_2SEC, TS_3SEC, TS_4SEC, TS_5SEC };
        #endregion
        #region STRUTTURE
        /// <summary>
        /// Struttura che contiene le informazioni di data di configurazione e di CRC
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8)]
        public class Identificazione_configurazione
        {
            
            /// <summary>
            /// Six bytes of configuration date, placed in front of the 16-bit CRC.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public Byte[] data_configurazione = new Byte[6];
            public UInt16 crc_configurazione_utente;
        }
        /// <summary>
        /// Struttura che mantiene le informazioni dell'errore (codice, indirizzo, versione firmware)
        /// </summary>
        public class Identificazione_errore
        {
            public Byte codice_errore;
            /// <summary>
            /// Three bytes each for the address and the firmware version. With the code byte that
            /// makes seven bytes per entry.
            /// </summary>
            public Byte[] indirizzo = new Byte[3];
            public Byte[] fw_version = new Byte[3];
        }
        /// <summary>
        /// Struttura che mantiene lo storico degli errori e la data di cancellazione
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 24)]
        public class Storia_errori
        {
            /// <summary>
            /// Holds five slots. Array creation leaves each element null until it is assigned.
            /// </summary>
            public Identificazione_errore[] storia = new Identificazione_errore[5];
            public Byte[] data_cancellazione = new Byte[6];
        }
       /// <summary>
        /// Struttura che contiene le informazioni di password liv1, livello2 e della configurazione utente
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 48)]
        public class Utente
        {
            public Configurazione_utente    conf_utente;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[]                   password_livello1 = new Byte[8];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[]                   password_livello2 = new Byte[8];
        }
        /// <summary>
        /// Struttura che mantiene la configurazione del muting 
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8)]
        public struct Configurazione_muting
        {
            /// <summary>
            /// A whole number of seconds held in one byte, so 0 to 255.
            /// </summary>
            public Byte             timeout;			// Timeout in secondi
            public BLIND_TIME  blind_time;
            public TEMPO_SENSORI        tempo_sensori;		// Max tempo attraversamento muting
            public Byte             tempo_minimo_sensori;	// Min tempo attraversamento muting
            public Byte             posizione_sensore2;	// Posizione del sensore 2 del muting
            public TEMPO_FINE_MUTING    tempo_fine_muting;	// Tempo di chiusura muting (try)
            public CHIUSURA_MUTING      chiusura_muting;	// Chiusura Muting
            public DIREZIONE            direzione;		// Dir per 2 sensori
        }
        /// <summary>
        /// struttura contenente la configurazione dell'override.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
        public struct Configurazione_override
        {
            public Byte             override_abilitato;		// Flag di abilitazione override
            public Byte             con_sensori_occupati;	// Abilitazione con sensori occupati
            public OVERRIDE_TYPE    override_type;              // Mantenuto, Pulsato
            public DURATA_OVERRIDE  override_timeout;		// Timeout max Override
        }
        /// <summary>
        /// configurazione utente
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 32)]
        public struct Configurazione_utente
        {
            /// <summary>
            /// One byte that picks manual or automatic reset of the safety output.
            /// </summary>
            public Byte             Manuale_nAutomatico;                // Selezione se la sicurezza deve resettarsi automaticamente oppure ha bisogno di un esplicito comando manuale.
            public Byte             feedback_k_enabled;
            /// <summary>
            /// Only meaningful while feedback_k_enabled is set.
            /// </summary>
            public K_READING_TIME   k_reading_time;                     // Durata della sequenza di chiusura dei contatti di K_FB in questo intervallo di tempo
            public Configurazione_override configurazione_override;
            public Programmazione_muting    programmazione_muting;
            public Programmazione_muting_parziale programmazione_muting_parziale;
            public Byte             presenza_lampada_ext;
            public Identificazione_configurazione identificazione_configurazione_attuale;
        }
        /// <summary>
        /// stuttura contenente la programmazione del muting
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 13)]
        public struct Programmazione_muting
        {
            public MUTING_ENABLE    muting_enable;              // Abilitazione MUTING
            public Tipo_muting      tipo_muting;                // Tipo Muting
            public Configurazione_muting configurazione_muting;
            /// <summary>
            /// Subtype byte for crossed-sensor muting; tempo_gap_sensori holds the gap time.
            /// </summary>
            public Byte             gap_sensori;                // Subtype Muting con sensori intrecciati
            public TEMPO_GAP_SENSORI tempo_gap_sensori;
        }
        /// <summary>
        /// Struttura contenente la programmazione del muting parziale
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 3)]
        public struct Programmazione_muting_parziale
        {
            public Byte abilitazione_muting_parziale;
            /// <summary>
            /// Stored as a raw byte; the expected values follow CONTROLLO_MUTING_PARZIALE (0
            /// enable, 1 disable).
            /// </summary>
            public Byte     controllo_muting_parziale;
            /// <summary>
            /// Count of beams covered by partial muting; it cannot exceed MAX_NUMBER_RAYS.
            /// </summary>
            public Byte           numero_raggi_muting_parziale;
        };
        /// <summary>
        /// Struttura contenente la programmazione del tipo di muting attuale
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 2)]
        public struct Tipo_muting
        {
            public Byte   numero_sensori_muting;		// Numero sensori Muting
            public Byte    modoLT_modoContSeq;              // Muting LT
        }
        #endregion
    }
}
