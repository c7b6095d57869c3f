// Stands in for the host: the delegates a simple command runs.
namespace NationalInstruments.Controls
{
    /// <summary>Says whether a command can run with the given parameter.</summary>
    public delegate bool CanExecuteProcedure(object parameter);

    /// <summary>Runs a command with the given parameter.</summary>
    public delegate void ExecuteProcedure(object parameter);
}
