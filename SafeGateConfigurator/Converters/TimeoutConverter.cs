using System;
using System.Windows.Data;
using System.Globalization;

namespace SafeGateConfigurator.Converters
{
    /// <summary>
    /// Turns a one byte timeout code into a readable duration.
    /// </summary>
    public class TimeoutConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int numero_inserito = System.Convert.ToInt32(value);
            string text = null;

            // Codes 0 to 60 step 10 seconds: 6 gives "60 s", 60 gives "600 s".
            if (numero_inserito <= 60)
            {
                int DelayTime = 10 * numero_inserito;   //[s] converte in secondi avendo una dimensione del campo di 8bit e 10sec per bit

                text = DelayTime.ToString() + " s";
            }
            else if (numero_inserito == 255)
            {   // Caso Infinito
                // Code 255 means no timeout and shows the infinity sign.
                text = char.ConvertFromUtf32(0x221E);
            }
            // Dal limite 600 per 10 minuti in avanti calcola l'orario come da risoluzione precedente
            else
            {   // Caso Generale
                // Abbiamo un delta minimo di 5 Minuti, quindi al superamento della soglia base di 10 Minuti
                // Calcoliamo i secondi quindi dalla formula
                int DelayTimeSeconds = (600 + ((numero_inserito - 60) * 300));

                // Example: code 73 is 600 + 13 * 300 = 4500 s, shown as "1h15'".
                int seconds = (DelayTimeSeconds % 3600);
                int hours = (DelayTimeSeconds / 3600);
                int minutes = (seconds / 60);

                text = hours.ToString() + "h" + minutes.ToString("D2") + "'";
            }
            
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
