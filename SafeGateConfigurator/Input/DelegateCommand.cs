/*
 * Wraps a can-execute delegate and an execute delegate as an ICommand, set through chained calls
 * after Create. Bindings call CanExecute and Execute. ReevaluateCanExecute tells them to ask
 * CanExecute again, and posts itself to the UI dispatcher when it is called from another thread.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SafeGateConfigurator.Input
{
    /// <summary>
    /// Command built from two delegates: Create().OnCanExecute(...).OnExecute(...). Without a
    /// CanExecute delegate the command is always enabled.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private Func<object, bool> _canExecute;
        private Func<object, bool> _execute;

        public event EventHandler CanExecuteChanged;

        public static DelegateCommand Create()
        {
            return new DelegateCommand();
        }

        public DelegateCommand OnCanExecute(Func<object, bool> canExecute)
        {
            _canExecute = canExecute;
            return this;
        }

        public DelegateCommand OnExecute(Func<object, bool> execute)
        {
            _execute = execute;
            return this;
        }

        public bool CanExecute(object parameter)
        {
            // When no delegate is set the command counts as enabled; otherwise the delegate
            // decides for each parameter.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // With no execute delegate nothing happens, and the bool the delegate returns is
            // discarded.
            if (_execute != null)
                _execute(parameter);
        }

        /// <summary>
        /// Raises CanExecuteChanged on the UI thread, whatever thread calls it (timers do).
        /// </summary>
        public void ReevaluateCanExecute()
        {
            if (CanExecuteChanged == null)
                return;

            // From another thread the method re-queues itself with BeginInvoke and returns at
            // once, so the handlers run later on the UI thread; with no Application it raises the
            // event directly.
            if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
                Application.Current.Dispatcher.BeginInvoke(new Action(ReevaluateCanExecute));
            else
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
