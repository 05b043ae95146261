/*
 * Pairs a detected error's one-byte code with its text description.
 */
using System.Windows;

namespace SafeGateConfigurator.UsbCom
{
    internal struct ErroreRilevato
    {
        public byte codice_errore;
        public string descrizione;
    };
}
