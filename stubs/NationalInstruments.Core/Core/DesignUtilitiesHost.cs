// Stands in for the host: argument checks and the command requery helper used by the plug-in's commands.
using System;
using System.Windows.Input;

namespace NationalInstruments.Core
{
    /// <summary>Argument checks.</summary>
    public static class Verifier
    {
        /// <summary>Throws <see cref="ArgumentNullException"/> when the argument is null.</summary>
        public static void VerifyArgumentIsNotNull(object argument, string argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>Throws <see cref="InvalidOperationException"/> when the value is null.</summary>
        public static void VerifyValueIsNotNull(object value, string valueName)
        {
            if (value == null)
            {
                throw new InvalidOperationException(valueName + " is null");
            }
        }
    }

    /// <summary>Helpers for WPF commands.</summary>
    public static class CommandExtensions
    {
        /// <summary>Asks WPF to query every command's CanExecute again.</summary>
        public static void InvalidateRequerySuggested() => CommandManager.InvalidateRequerySuggested();
    }
}
