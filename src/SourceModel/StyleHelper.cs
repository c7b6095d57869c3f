namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Style helpers of the controls. The cursor legend's view model imports it under its own name;
    /// no member is called yet.
    /// </summary>
    public static class StyleHelper
    {
    }
}
