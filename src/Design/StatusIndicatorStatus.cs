using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Class for Status Indicator Status state
    /// </summary>
    internal sealed class StatusIndicatorStatus

    {
        /// <summary>
        /// Gets or sets Text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets Glyph
        /// </summary>
        public object Glyph { get; set; }
    }
}
