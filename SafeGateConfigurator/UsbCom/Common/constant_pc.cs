/*
 * Names the byte codes of the PC protocol: unit addresses, message types the PC receives and
 * sends, and the password length. All are int constants, so their values are compiled into every
 * caller and changing one needs those callers rebuilt.
 */
namespace SafeGateConfigurator.UsbCom.Common
{
    public static class constant_pc
    {
        /// <summary>
        /// Length limit for a PC message; it is the only size bound this class defines.
        /// </summary>
        public const int    MAX_MESSAGE_LEN_PC      = 150;
        
        #region DESTINAZIONE
        //DESTINAZIONE
        public const int    SAFEGATE_0              = 0x00;
        public const int    SAFEGATE_1              = 0x01;
        /// <summary>
        /// 0xFF is the all-units value, apart from the single-unit addresses 0x00 and 0x01.
        /// </summary>
        public const int    BROADCAST               = 0xFF;
        /// <summary>
        /// The PC's own address, 0x0F, differs from both unit addresses and from the broadcast
        /// value.
        /// </summary>
        public const int    SAFEGATE_PC             = 0x0F;
        #endregion

        #region TIPO MESSAGGIO
        
        #region RICEVUTI
        /// <summary>
        /// Received type codes are all distinct and lie between 0x60 and 0xBE, above the 0x41–0x5F
        /// range used by transmitted codes, so the two sets never share a value.
        /// </summary>
        public const int    LEVEL1_CONNECTION_OK        = 0xBE;
        public const int    LEVEL1_CONNECTION_KO        = 0xBD;
        public const int    LEVEL2_CONNECTION_OK        = 0xBB;
        public const int    LEVEL2_CONNECTION_KO        = 0xB8;
        public const int    LEVEL3_CONNECTION_OK        = 0xB7;
        public const int    LEVEL3_CONNECTION_KO        = 0xB4;
        public const int    NO_LEVEL3_POSSIBLE          = 0xB2;
        public const int    NOT_CONNECTED               = 0xB1;
        public const int    LEVEL2_REQUESTED            = 0xAF;
        public const int    LEVEL1_MODIFICATION_OK      = 0xAC;
        public const int    LEVEL1_MODIFICATION_KO      = 0xAA;
        public const int    LEVEL2_MODIFICATION_OK      = 0xA9;
        public const int    LEVEL2_MODIFICATION_KO      = 0xA6;
        public const int    NUOVA_CONF_ACK              = 0xA5;
        public const int    NUOVA_CONF_NO_ACK           = 0xA3;
        public const int    REFRESH_PC                  = 0xA0;
        public const int    INSTALLATION                = 0x9F;
        public const int    STORIA_CARICAMENTI          = 0x9C;
        public const int    NO_SCHEMATIC                = 0x9A;
        public const int    CONFIGURATION_READ          = 0x99;
        public const int    MONITOR_NOT_POSSIBLE        = 0x96;
        public const int    EEROM_RESTORE               = 0x95;
        public const int    READ_STATUS                 = 0x93;
        public const int    CONF_UTENTE_RESTORE         = 0x90;
        public const int    END_MONITOR                 = 0x8E;
        public const int    READ_POWER                  = 0x8D;
        public const int    READ                        = 0x8B;
        public const int    SAVE_PASSWORD               = 0x88;
        public const int    SAVE_CONF                   = 0x87;
        /// <summary>
        /// ERROR_ERASE, ERROR_READ and INIT_COMMUNICATION break the descending order, as do
        /// SPARE_69 and SPARE_6A, so find a code by value rather than by its place in the list.
        /// </summary>
        public const int    ERROR_ERASE                 = 0x60;
        public const int    ERROR_READ                  = 0x63;
        public const int    INIT_COMMUNICATION          = 0x66;
        public const int    RESTART                     = 0x84;
        public const int    MONITOR_CONNECTION_OK       = 0x82;
        public const int    MONITOR_CONNECTION_KO       = 0x81;
        /// <summary>
        /// COMANDO_SCONOSCIUTO and COMANDO_NON_VALIDO are two separate replies, 0x7E and 0x7B.
        /// </summary>
        public const int    COMANDO_SCONOSCIUTO         = 0x7E;
        /// <summary>
        /// SPARE_ names hold received-range values with no named meaning; giving one a role by
        /// renaming it keeps every code distinct.
        /// </summary>
        public const int    SPARE_7D                    = 0x7D;
        public const int    COMANDO_NON_VALIDO          = 0x7B;
        public const int    MONITOR_REQUESTED           = 0x78;
        public const int    SPARE_77                    = 0x77;
        public const int    END_CONNECTION              = 0x74;
        public const int    SPARE_72                    = 0x72;
        public const int    INSTALLAZIONE_MANCANTE      = 0x71;
        public const int    SPARE_6F                    = 0x6F;
        public const int    SPARE_6C                    = 0x6C;
        public const int    SPARE_69                    = 0x69;
        public const int    SPARE_6A                    = 0x6A;
        public const int    SPARE_65                    = 0x65;
        #endregion
        #region TRASMESSI
        /// <summary>
        /// Codes the PC sends, all distinct and between 0x41 and 0x5F.
        /// </summary>
        public const int    LEVEL1_CONNECTION           = 0x41;
        public const int    LEVEL2_CONNECTION           = 0x42;
        public const int    LEVEL3_CONNECTION           = 0x44;
        public const int    LEVEL1_MODIFICATION         = 0x47;
        public const int    LEVEL1_READ                 = 0x48;
        public const int    LEVEL2_MODIFICATION         = 0x4B;
        public const int    LEVEL2_READ                 = 0x4D;
        public const int    MONITOR_CONNECTION          = 0x4E;
        public const int    NEW_CONFIGURATION_WRITE     = 0x50;
        public const int    REFRESH_COMMUNICATION       = 0x53;
        public const int    COMMAND_PC                  = 0x55;
        /// <summary>
        /// BROADCAST_COMMAND_PC is a message type, 0x56, not to be confused with the BROADCAST
        /// destination address 0xFF.
        /// </summary>
        public const int    BROADCAST_COMMAND_PC        = 0x56;
        public const int    CODICE_ERRORE_PC            = 0x59;
        public const int    MONITOR_COMMAND             = 0x5A;
        public const int    TIPO_SCONOSCIUTO_PC         = 0x5C;
        public const int    SPARE_0X5F                  = 0x5F;
        #endregion
        #endregion
        #region COSTANTI

        /// <summary>
        /// Eight bytes, the same size as the password_livello1 and password_livello2 arrays in
        /// common.Utente.
        /// </summary>
        public const int    LUNGHEZZA_PASSWORD = 8;

        #endregion
    }
}
