/*
 * Maps the design-time SMListBoxSelectionMode enumeration to the runtime ListBoxSelectionMode and
 * back, each member to the member of the same name. The two static methods keep no state and need
 * no order of calls. They mirror each other, so any of the four named modes survives a round trip
 * through both unchanged.
 */
using Foundation;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Class to convert between SMListBoxSelectionMode and ListBoxSelectionMode
	/// </summary>
    [PreserveAttribute(AllMembers = true)]
    [NationalInstruments.Core.ExportTypeConverterAttribute(typeof(SMListBoxSelectionMode), "SMListBoxSelectionMode")]
    public class SMListBoxSelectionModeConverter : NationalInstruments.RuntimeSerialization.EnumSerializer<SMListBoxSelectionMode>
    {
		/// <summary>
		/// Converts SMListBoxSelectionMode to ListBoxSelectionMode
		/// </summary>
		public static ListBoxSelectionMode ToListBoxSelectionMode(SMListBoxSelectionMode value)
		  {
			  switch (value)
			  {
				  case SMListBoxSelectionMode.ZeroOrOne:
					  return ListBoxSelectionMode.ZeroOrOne;
				  case SMListBoxSelectionMode.One:
					  return ListBoxSelectionMode.One;
				  case SMListBoxSelectionMode.ZeroOrMore:
					  return ListBoxSelectionMode.ZeroOrMore;
				  case SMListBoxSelectionMode.OneOrMore:
					  return ListBoxSelectionMode.OneOrMore;
			  }
			  // Reached only by a value outside the four cases, such as an undefined integer cast
			  // to the enumeration. That value becomes ZeroOrOne instead of throwing.
			  return ListBoxSelectionMode.ZeroOrOne;
		  }
		
		/// <summary>
		/// Converts ListBoxSelectionMode to SMListBoxSelectionMode
		/// </summary>
		public static SMListBoxSelectionMode FromListBoxSelectionMode(ListBoxSelectionMode value)
		  {
			  switch (value)
			  {
				  case ListBoxSelectionMode.ZeroOrOne:
					  return SMListBoxSelectionMode.ZeroOrOne;
				  case ListBoxSelectionMode.One:
					return SMListBoxSelectionMode.One;
				  case ListBoxSelectionMode.ZeroOrMore:
					return SMListBoxSelectionMode.ZeroOrMore;
				  case ListBoxSelectionMode.OneOrMore:
					return SMListBoxSelectionMode.OneOrMore;
			  }
			  // Same fallback as the forward conversion: any runtime value not listed above maps
			  // to ZeroOrOne.
			  return SMListBoxSelectionMode.ZeroOrOne;
		  }
    }
}
