using System;
using System.Collections.Generic;
using SafeGateConfigurator.UsbCom.Common;

namespace SafeGateConfigurator.UsbCom
{
    /// <summary>
    /// The frame of the serial link, the same in both directions:
    /// [destination][sequence][N][type][payload, N-1 bytes][XOR of all the bytes before it].
    /// </summary>
    internal static class Trama
    {
        public static byte[] Componi(int destinazione, byte sequenza, int tipo, byte[] dati)
        {
            byte[] trama = new byte[dati.Length + 5];
            trama[0] = (byte)destinazione;
            trama[1] = sequenza;
            trama[2] = (byte)(dati.Length + 1);
            trama[3] = (byte)tipo;
            dati.CopyTo(trama, 4);
            trama[trama.Length - 1] = Checksum(trama, trama.Length - 1);
            return trama;
        }

        public static byte Checksum(byte[] dati, int lunghezza)
        {
            byte checksum = 0;
            for (int i = 0; i < lunghezza; i++)
                checksum ^= dati[i];
            return checksum;
        }

        /// <summary>
        /// Takes the first whole frame sent to one of the destinations out of the input, dropping
        /// the bytes before it (a damaged or partly received frame); null while there is none.
        /// </summary>
        public static byte[] Estrai(List<byte> ingresso, params int[] destinazioni)
        {
            for (int inizio = 0; inizio + 3 <= ingresso.Count; inizio++)
            {
                int n = ingresso[inizio + 2];
                if (n < 1 || n + 4 > constant_pc.MAX_MESSAGE_LEN_PC || inizio + n + 4 > ingresso.Count)
                    continue;
                byte[] trama = ingresso.GetRange(inizio, n + 4).ToArray();
                if (trama[n + 3] == Checksum(trama, n + 3) && Array.IndexOf(destinazioni, (int)trama[0]) >= 0)
                {
                    ingresso.RemoveRange(0, inizio + n + 4);
                    return trama;
                }
            }
            // A frame cannot start where even the longest one would already have been complete.
            if (ingresso.Count >= constant_pc.MAX_MESSAGE_LEN_PC)
                ingresso.RemoveRange(0, ingresso.Count - constant_pc.MAX_MESSAGE_LEN_PC + 1);
            return null;
        }
    }
}
