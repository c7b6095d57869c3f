/*
 * Adapts two delegates to ICommand: one decides whether the command can run and the other runs it.
 * The single-argument constructor supplies a can-execute check that always returns true.
 * InvalidateCanExecute asks WPF to requery all commands and also raises this command's own
 * CanExecuteChanged, so listeners get notified either way.
 */
using System;
using System.Windows.Input;

using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="Class"]/docs/*'/>
    public class SimpleCommand : ICommand
    {
        private CanExecuteProcedure _canExecute;
        private ExecuteProcedure _execute;

        /// <summary>
        /// Stands in for a can-execute check when none is supplied, so the command is always
        /// enabled.
        /// </summary>
        private static bool DefaultCanExecuteProcedure(object parameter)
        {
            return true;
        }

        /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="Constructor1"]/docs/*'/>
        public SimpleCommand(ExecuteProcedure procedure) : this(DefaultCanExecuteProcedure, procedure)
        {
        }

        /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="Constructor2"]/docs/*'/>
        public SimpleCommand(CanExecuteProcedure canExecute, ExecuteProcedure execute)
        {
            // Both delegates are checked once here, which lets CanExecute and Execute call them
            // without null checks.
            Verifier.VerifyArgumentIsNotNull(canExecute, "canExecute");
            Verifier.VerifyArgumentIsNotNull(execute, "execute");

            _canExecute = canExecute;
            _execute = execute;
        }

        /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="InvalidateCanExecute"]/docs/*'/>
        public void InvalidateCanExecute()
        {
            // Requests a global requery and then notifies this command's own subscribers directly.
            CommandExtensions.InvalidateRequerySuggested();
            RaiseCanExecuteChanged();
        }

        #region ICommand Members

        /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="CanExecute"]/docs/*'/>
        public bool CanExecute(object parameter)
        {
            // The parameter is passed to the delegate as received, including null.
            return _canExecute(parameter);
        }

        /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="CanExecuteChanged"]/docs/*'/>
        public event EventHandler CanExecuteChanged;

        private void RaiseCanExecuteChanged()
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot leave it null.
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <include file='XMLDoc/SimpleCommand.cs.xml' path='SimpleCommand/Class/Member[@name="Execute"]/docs/*'/>
        public void Execute(object parameter)
        {
            // Execute does not consult CanExecute first; the delegate runs whenever Execute is
            // called.
            _execute(parameter);
        }

        #endregion
    }
}
