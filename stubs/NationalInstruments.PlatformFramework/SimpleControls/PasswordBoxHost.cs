// Stands in for the host: the runtime masked input (password) box's members the masked input view
// model uses. Plain: the text is stored and a change of it is raised.
namespace NationalInstruments.Controls
{
    /// <summary>The runtime masked input (password) box: its text, read-only state and change event.</summary>
    public partial class LVPasswordBox
    {
        private string _password = string.Empty;

        /// <summary>Raised when the password changes (old and new text).</summary>
        public event System.EventHandler<ValueChangedEventArgs<string>> PasswordChanged;

        public string Password
        {
            get => _password;
            set
            {
                var old = _password;
                _password = value;
                if (old != value)
                {
                    PasswordChanged?.Invoke(this, new ValueChangedEventArgs<string>(old, value));
                }
            }
        }

        public bool IsReadOnly { get; set; }
    }
}
