/*
 * Maps the design-time SMTreeSelectionMode enumeration to the runtime TreeSelectionMode and back,
 * each member to the member of the same name. Both static methods keep no state and mirror each
 * other, so the four named modes survive a round trip unchanged.
 */
using Foundation;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Class to convert between SMTreeSelectionMode and TreeSelectionMode
	/// </summary>
    [PreserveAttribute(AllMembers = true)]
    [NationalInstruments.Core.ExportTypeConverterAttribute(typeof(SMTreeSelectionMode), "SMTreeSelectionMode")]
    public class SMTreeSelectionModeConverter : NationalInstruments.RuntimeSerialization.EnumSerializer<SMTreeSelectionMode>
    {
		/// <summary>
		/// Converts SMTreeSelectionMode to TreeSelectionMode
		/// </summary>
		public static TreeSelectionMode ToTreeSelectionMode(SMTreeSelectionMode value)
		  {
			  switch (value)
			  {
				  case SMTreeSelectionMode.ZeroOrOne:
					  return TreeSelectionMode.ZeroOrOne;
				  case SMTreeSelectionMode.One:
					  return TreeSelectionMode.One;
				  case SMTreeSelectionMode.ZeroOrMore:
					  return TreeSelectionMode.ZeroOrMore;
				  case SMTreeSelectionMode.OneOrMore:
					  return TreeSelectionMode.OneOrMore;
			  }
			  // Any value outside the four cases, such as an undefined integer cast to the
			  // enumeration, falls back to ZeroOrOne instead of throwing.
			  return TreeSelectionMode.ZeroOrOne;
		  }

		/// <summary>
		/// Converts TreeSelectionMode to SMTreeSelectionMode
		/// </summary>
		public static SMTreeSelectionMode FromTreeSelectionMode(TreeSelectionMode value)
		  {
			  switch (value)
			  {
				  case TreeSelectionMode.ZeroOrOne:
					  return SMTreeSelectionMode.ZeroOrOne;
				  case TreeSelectionMode.One:
					return SMTreeSelectionMode.One;
				  case TreeSelectionMode.ZeroOrMore:
					return SMTreeSelectionMode.ZeroOrMore;
				  case TreeSelectionMode.OneOrMore:
					return SMTreeSelectionMode.OneOrMore;
			  }
			  // Mirrors the forward fallback, so unknown runtime values also end up as ZeroOrOne.
			  return SMTreeSelectionMode.ZeroOrOne;
		  }
    }
}
