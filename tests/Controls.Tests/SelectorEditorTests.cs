using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Core;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class SelectorEditorTests
    {
        [Fact]
        public void ComboBoxDataTypeCommand_StaysDisabled()
        {
            // A combo box holds strings; its data type command is never offered for use.
            Assert.False(ComboBoxCommands.DataTypeCommand.CanExecute(null, Enumerable.Empty<IViewModel>(), null, null));
        }
    }
}
