/*
 * Tracks whether the barrier hardware is present and whether a session is open, and keeps the main
 * screen in step with that. OnAggiornaStato and OnHardwareAvailabilityChanged read
 * IsHardwareAvailable and IsConnected from the shared _Communication object and both route to
 * RivalutaButton. RivalutaButton rewrites the status text, visibilities and LED display, then asks
 * fourteen commands to re-check whether they can run. OnInitialize creates those commands, so it
 * has to run before RivalutaButton: a null command property cast to DelegateCommand would throw on
 * the ReevaluateCanExecute call.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Shapes;
using System.Diagnostics; //per Debug
using SafeGateConfigurator.Input;

// this project
using Path = System.IO.Path;
using UsbCom = SafeGateConfigurator.UsbCom.UsbCom;
using My;

namespace SafeGateConfigurator.ViewModel
{
    /// <summary>
    /// this is the "model" for the UI.  The binding for virtually
    /// all UI elements should come through here.
    /// </summary>

    public partial class MainViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {

        // ************************* PROPRIETA' PUBBLICHE ***********************//

        public bool CaricaFile
        {
            get { return _CaricaFile; }
            // The setter is private, so only code inside MainViewModel can change this flag.
            private set { _CaricaFile = value; }
        }
        public string percorso_rilevato
        {
            get { return _percorso_rilevato; }
            private set { _percorso_rilevato = value; }
        }

        public bool RilevaFileSbloccoPassword()
        {
            // A bare file name resolves against the process's current working directory, which
            // need not be the executable's folder.
            FileInfo fi = new FileInfo("Unlock_curtain.dat");
            // FileInfo.Exists returns false, rather than throwing, when the path is invalid or
            // cannot be accessed.
            return fi.Exists;
        }

        public bool RilevaFileRestoreFabbrica()
        {
            FileInfo fi = new FileInfo("SafeGate_Restore_Fabbrica.dat");
            return fi.Exists;
        }

        /// <summary>
        /// Hands the _labels resource instance to the UI, so bindings can read localized text
        /// through this view model.
        /// </summary>
        public My.Resources.Labels UILabels
        {
            get { return _labels; }
        }


        // ****************************** METODI INTERNI (PRIVATI) ******************//

        private void OnAggiornaStato(object s, EventArgs e)
        {
            // The non-short-circuit & evaluates both properties, and gives the same result as &&
            // for these booleans. Only "present but not connected" acts here; when connected or
            // absent, the timer is left as it is.
            if (_Communication.IsHardwareAvailable & !_Communication.IsConnected )
            {
                _Communication.Timer1.Enabled = false;
                // Rivaluto tutti gli stati
                RivalutaButton();
            }
        }

        private void OnHardwareAvailabilityChanged(object s, EventArgs e)
        {
            // Runs first, so the branch below can overwrite or finish what RivalutaButton set.
            RivalutaButton();

            if (_Communication.IsHardwareAvailable)
            {
                // The status line has this shape: label, colon, presence word, three spaces, state
                // label, colon, disconnected word.
                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente + "   " + My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
                VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
                VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;
            }
            else
            {
                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente_non + "   " + My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
                VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
                VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;

                // Covers the hardware disappearing while the connection flag is still set. The
                // sequences are cleared, the timer is stopped and the flag is dropped.
                // RivalutaButton then runs again, so the commands are re-checked with IsConnected
                // now false.
                if (_Communication.IsConnected)
                {
                    _Communication.azzera_sequenze();
                    _Communication.Timer1.Enabled = false;
                    _Communication.IsConnected = false;
                    // The first call at the top saw IsConnected true; this second call repeats the
                    // "absent" branch and re-evaluates CanExecute after the flag change.
                    RivalutaButton();
                }

            }
        }

        /// <summary>
        /// When hardware is present and connected, neither branch runs: status text, visibilities
        /// and LEDs stay untouched and only the commands are re-evaluated.
        /// </summary>
        private void RivalutaButton() //Per abilitare o meno i bottoni nella schermata principale
        {
            if (_Communication.IsHardwareAvailable && !_Communication.IsConnected)
            {
                // Clears the remote-connection text, because no session is open in this state.
                IsConnessioneRemota = "";
                _Communication.Timer1.Enabled = false;
                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente + "   " + My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
                VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
                VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;
                // Returns the LED display to its idle state, since no live data is flowing.
                ResetLedDisplay();
            }
            else if (!_Communication.IsHardwareAvailable)
            {
                // Hardware absent: same resets as above, but the status reports that the barrier
                // is not present.
                IsConnessioneRemota = "";
                _Communication.Timer1.Enabled = false;
                HardwareStatus = My.Resources.CompanyLabels.Barriera + ": " + My.Resources.Labels.presente_non + "   " + My.Resources.Labels.stato + ": " + My.Resources.Labels.sconnesso;
                VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
                VisibilitaPasswordSegreta = System.Windows.Visibility.Hidden;
                ResetLedDisplay();
            }

            ((DelegateCommand)Connection).ReevaluateCanExecute();
            ((DelegateCommand)EndConnection).ReevaluateCanExecute();
            ((DelegateCommand)InvioConfigurazione).ReevaluateCanExecute();
            ((DelegateCommand)LetturaConfigurazione).ReevaluateCanExecute();
            ((DelegateCommand)Monitor).ReevaluateCanExecute();
            ((DelegateCommand)Story).ReevaluateCanExecute();
            ((DelegateCommand)VisualizzaStoriaErrori).ReevaluateCanExecute();
            ((DelegateCommand)CancellaStoriaErrori).ReevaluateCanExecute();
            ((DelegateCommand)ChangePSW).ReevaluateCanExecute();
            ((DelegateCommand)EEromRestore).ReevaluateCanExecute();
            ((DelegateCommand)ConfUtenteRestore).ReevaluateCanExecute();
            ((DelegateCommand)SbloccoPSW).ReevaluateCanExecute();
            ((DelegateCommand)NuovaConf).ReevaluateCanExecute();
            ((DelegateCommand)ConfigurationUser).ReevaluateCanExecute();
        }

        // ************************ METODI CHIAMATI DA XAML *********************//

        protected override void OnInitialize()
        {
            // The base initialization runs before any command is built.
            base.OnInitialize();
            // Each command pairs a can-execute check with an execute handler. RivalutaButton later
            // casts these properties back to DelegateCommand to force a re-check.
            NuovaConf = DelegateCommand.Create().OnCanExecute(OnCanExecuteNuovaConfCommand).OnExecute(OnExecuteNuovaConfCommand);
            // Save, Load, Validate and Report are not among the commands that RivalutaButton
            // re-evaluates.
            Save = DelegateCommand.Create().OnCanExecute(OnCanExecuteSaveCommand).OnExecute(OnExecuteSaveCommand);
            Load = DelegateCommand.Create().OnCanExecute(OnCanExecuteLoadCommand).OnExecute(OnExecuteLoadCommand);
            // Validate has no can-execute handler, unlike the others.
            Validate = DelegateCommand.Create().OnExecute(OnExecuteValidateCommand);
            Report = DelegateCommand.Create().OnCanExecute(OnCanExecuteReportCommand).OnExecute(OnExecuteReportCommand);
            Connection = DelegateCommand.Create().OnCanExecute(OnCanExecuteConnectionCommand).OnExecute(OnExecuteConnectionCommand);
            EndConnection = DelegateCommand.Create().OnCanExecute(OnCanExecuteEndConnectionCommand).OnExecute(OnExecuteEndConnectionCommand);
            InvioConfigurazione = DelegateCommand.Create().OnCanExecute(OnCanExecuteInvioConfigurazioneCommand).OnExecute(OnExecuteInvioConfigurazioneCommand);
            Monitor = DelegateCommand.Create().OnCanExecute(OnCanExecuteMonitorCommand).OnExecute(OnExecuteMonitorCommand);
            LetturaConfigurazione = DelegateCommand.Create().OnCanExecute(OnCanExecuteLetturaConfigurazioneCommand).OnExecute(OnExecuteLetturaConfigurazioneCommand);
            Story = DelegateCommand.Create().OnCanExecute(OnCanExecuteStoryCommand).OnExecute(OnExecuteStoryCommand);
            VisualizzaStoriaErrori = DelegateCommand.Create().OnCanExecute(OnCanExecuteVisualizzaStoriaErroriCommand).OnExecute(OnExecuteVisualizzaStoriaErroriCommand);
            CancellaStoriaErrori = DelegateCommand.Create().OnCanExecute(OnCanExecuteCancellaStoriaErroriCommand).OnExecute(OnExecuteCancellaStoriaErroriCommand);
            ChangePSW = DelegateCommand.Create().OnCanExecute(OnCanExecuteChangePSWCommand).OnExecute(OnExecuteChangePSWCommand);
            SbloccoPSW = DelegateCommand.Create().OnCanExecute(OnCanExecuteSbloccoPSWCommand).OnExecute(OnExecuteSbloccoPSWCommand);
            EEromRestore = DelegateCommand.Create().OnCanExecute(OnCanExecuteEEromRestoreCommand).OnExecute(OnExecuteEEromRestoreCommand);
            ConfUtenteRestore = DelegateCommand.Create().OnCanExecute(OnCanExecuteConfUtenteRestoreCommand).OnExecute(OnExecuteConfUtenteRestoreCommand);
            ConfigurationUser = DelegateCommand.Create().OnCanExecute(OnCanExecuteConfigurationUserCommand).OnExecute(OnExecuteConfigurationUserCommand);
        }
    }
}
