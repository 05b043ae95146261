using System;
using System.Linq;
using System.Windows;
using SafeGateConfigurator.ViewModel;
using SafeGateConfigurator.Presentation;
using System.Diagnostics;
using System.Windows.Threading;

namespace SafeGateConfigurator
{
    /// <summary>
    /// Implements the WPF singleton application class.
    /// </summary>    
    public partial class App : Application
    {
        public void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.HandleUnhandledError(e.Exception);
            e.Handled = true;
        }

        /// <summary>
        /// This method is called by the App object to handle unhandled errors.
        /// </summary>
        public void HandleUnhandledError(Exception e)
        {
            // The error is shown modally and the application then shuts down; it never carries on
            // after an unhandled exception.
            UnhandledErrorView view = new UnhandledErrorView();
            UnhandledErrorViewModel viewModel = new UnhandledErrorViewModel();
            viewModel.SetCurrentError(e);
            view.DataContext = viewModel;
            view.ShowDialog();

            this.Shutdown();
        }

        /// <summary>
        /// Handles the Startup event of the App control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="StartupEventArgs"/> instance containing the event data.</param>
        private void OnStartup(object sender, StartupEventArgs e)
        {
      
            // Hooked only without a debugger, so that while debugging, exceptions stop where they
            // are thrown.
            if (!Debugger.IsAttached)
            {
                this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(OnUnhandledException);
            }

            //set culture from user settings "UICulture" variable
            CultureHelper.InitializeCulture();

            //lancio il finestra principale di configurazione apparati + imposto le proprietà
            ViewModel.MainViewModel mainCC = new ViewModel.MainViewModel();
            // Built after InitializeCulture, so the Language default override is in place before
            // any element of the window exists.
            MainWindow view = new MainWindow(mainCC);

            // Wired before the window is shown and before the startup project is loaded, so
            // requests raised by either reach the view.
            mainCC.SaveNewRequest += new EventHandler<FileSystemRequestEventArgs>(view.OnSaveRequest);
            mainCC.LoadRequest += new EventHandler<FileSystemRequestEventArgs>(view.OnLoadRequest);
            mainCC.UpdateLayout_TUVRequest += new EventHandler(view.OnUpdateLayout_TUV);
            mainCC.ChangeLineColorMonitor += new EventHandler(view.OnChangeColorLine);
            mainCC.AddLineMonitor += new EventHandler(view.OnAddLineMonitor);


            //view binding relativo ai comandi fileMenu
            view.ApriMenuFile += new EventHandler(mainCC.ApriFileMenu);

            view.DataContext = mainCC;
            view.Show();

            //se richiesto carico il file di progetto rilevato e lo aggiungo ai file recenti
            if (mainCC.CaricaFile)
            {
                // The file joins the recent list only when the load succeeds.
                if (mainCC.LoadFileProject(mainCC.percorso_rilevato))
                {
                    mainCC.FileRecenti.InsertFile(mainCC.percorso_rilevato);
                }
            }

        }
    }
}
