using System;
using System.ComponentModel;

namespace SafeGateConfigurator.ViewModel
{
    /// <summary>
    /// Rappresenta il modello di vista per la finestra principale.
    /// </summary>
    public partial class MainViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// One Labels instance is shared by every MainViewModel, since the field is static.
        /// </summary>
        private static My.Resources.Labels _labels = new My.Resources.Labels();

        private delegate void NotifyMainWindow(int Index, byte Code, bool AggiungiLinee);

        /// <summary>
        /// These toggle fields are static, so all instances share the same blink state.
        /// </summary>
        private static bool ToggleBlinkRequest = false;
        private static bool visto_toggle = false;
        private static byte conta_toggle = 0;
    }
}
