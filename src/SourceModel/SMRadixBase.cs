namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// This enum defines the number bases supported by numeric and indicator controls.
	/// </summary>
	public enum SMRadixBase
	{
		Scientific,
		Decimal,
		Hex,
		Octal,
		Binary,
		FloatingPoint,
		Exponential
	}
}
