using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SafeGateConfigurator
{
    /// <summary>
    /// Owner for Windows Forms message boxes: the window that is in the foreground when the box
    /// opens.
    /// </summary>
    public class ForegroundWindow : IWin32Window
    {
        private static readonly ForegroundWindow _instance = new ForegroundWindow();

        public static ForegroundWindow Instance
        {
            get { return _instance; }
        }

        public IntPtr Handle
        {
            get { return GetForegroundWindow(); }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
    }
}
