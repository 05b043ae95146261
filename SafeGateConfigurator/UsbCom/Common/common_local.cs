/*
 * Holds shared values for the serial link: two device-capability indices, the communication
 * levels, and small holders for connection codes, monitor flags and a validated value with its
 * state.
 */
using System;

namespace SafeGateConfigurator.UsbCom.Common
{
    public static class common_local
    {
        #region VALORI FINESTRA RS232

        public const int LOGPIXELSX = 88; // Logical pixels/inch in X                
        public const int LOGPIXELSY = 90; // Logical pixels/inch in Y        

        #endregion

        #region ENUMERAZIONI RS232

        public enum LivelliComunicazione { Livello1, Livello2, Livello3, Monitor };
        
        #endregion

        #region STRUTTURE RS232

        /// <summary>
        /// ReportConnessione is a class and is shared by reference, while ReportMonitor and
        /// Validazione_TUV are structs copied on assignment.
        /// </summary>
        public class ReportConnessione
        {
            public string Error_Code_A;
            public string Error_Code_B;
            public string Address_Code_A;
            public string Address_Code_B;
        }
        public struct ReportMonitor
        {
            public Boolean RichiestaFineMonitor;
            public Boolean RispostaMicro;
        }
        public struct Validazione_TUV
        {
            public int Valore;
            public Boolean Stato;			
        }

        #endregion
    }
}
