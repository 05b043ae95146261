extern alias simulatore;

using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Configurator.Properties;
using Collegamento = SafeGateConfigurator.UsbCom.UsbCom;
using simulatore::Simulatore;
using Xunit;
using static SafeGateConfigurator.UsbCom.Common.common_local;
using static UsbCom.Common.common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Configurator.Tests
{
    /// <summary>
    /// The serial cable of the tests: a pair of pseudo-terminals from socat, the curtain stand-in
    /// on one end, and on the other the program's link, found as the view model finds it.
    /// </summary>
    public sealed class Linea : IDisposable
    {
        private readonly string _cartella = Path.Combine(Path.GetTempPath(), "linea-" + Guid.NewGuid().ToString("N"));
        private Process _socat;
        private Thread _thread;

        public readonly string PortaPc;
        public readonly string PortaBarriera;
        public SerialPort Dispositivo;
        public Barriera Barriera;
        public readonly Collegamento Pc;
        /// <summary>Why the last connection was refused.</summary>
        public string Motivo;

        public Linea(Opzioni opzioni = null)
        {
            Directory.CreateDirectory(_cartella);
            PortaPc = Path.Combine(_cartella, "pc");
            PortaBarriera = Path.Combine(_cartella, "barriera");
            Collega();

            Dispositivo = new SerialPort(PortaBarriera, 115200, Parity.None, 8, StopBits.One);
            Dispositivo.Open();
            Barriera = new Barriera(opzioni ?? new Opzioni());
            _thread = new Thread(() => Barriera.Esegui(Dispositivo.BaseStream)) { IsBackground = true };
            _thread.Start();

            Settings.Default.PortaSeriale = PortaPc;
            Pc = new Collegamento();
            Pc.USB_Find();
        }

        /// <summary>
        /// Plugs the cable: both ends appear.
        /// </summary>
        public void Collega()
        {
            _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + PortaPc + " pty,raw,echo=0,link=" + PortaBarriera) { UseShellExecute = false });
            Assert.True(Attendi(() => File.Exists(PortaPc) && File.Exists(PortaBarriera), 5000), "socat");
        }

        /// <summary>
        /// Unplugs the cable: socat ends and takes both ends away.
        /// </summary>
        public void Scollega()
        {
            Process.Start("kill", "-TERM " + _socat.Id).WaitForExit();
            _socat.WaitForExit();
        }

        /// <summary>
        /// Switches the stand-in off and waits until it no longer reads the cable.
        /// </summary>
        public void FermaBarriera()
        {
            Barriera.Ferma();
            _thread.Join(1000);
        }

        public bool Connetti(LivelliComunicazione livello, string password, out byte[] risposta)
        {
            ReportConnessione report = new ReportConnessione();
            risposta = new byte[DIM_MESSAGGIO_CONNESSIONE];
            return Pc.Connetti(livello, password, ref report, ref risposta, out Motivo);
        }

        public bool Connetti(LivelliComunicazione livello, string password)
        {
            byte[] risposta;
            return Connetti(livello, password, out risposta);
        }

        public static bool Attendi(Func<bool> condizione, int millisecondi)
        {
            Stopwatch tempo = Stopwatch.StartNew();
            while (!condizione())
            {
                if (tempo.ElapsedMilliseconds > millisecondi)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            Pc.Timer1.Enabled = false;
            FermaBarriera();
            try
            {
                Dispositivo.Close();
            }
            catch (IOException)
            {
            }
            if (!_socat.HasExited)
                Scollega();
            Directory.Delete(_cartella, true);
        }
    }
}
