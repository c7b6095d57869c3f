namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// What the validation of the text labels of a numeric pointer found wrong with its custom divisions.
    /// </summary>
    public enum CustomDivisionError
    {
        /// <summary>The divisions are valid.</summary>
        NoError,

        /// <summary>Two divisions have the same label.</summary>
        DuplicatedLabel,

        /// <summary>Two divisions have the same value.</summary>
        DuplicatedValue,

        /// <summary>A value cannot be read as the pointer's value type.</summary>
        CannotParseValue,
    }
}
