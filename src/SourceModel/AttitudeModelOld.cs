/*
 * Models an attitude indicator whose roll and pitch are two separate double properties rather than
 * one cluster, saved under the element name in AttitudeName. The static constructor registers the
 * seven symbols and sets a 250 minimum width and height. Create builds instances for the XML
 * parser. InteractionMode and Directionality are coupled just as in the cluster-based model:
 * Directionality is derived from the mode, and a change to it is enlisted whenever a mode write
 * flips it. The XAML helper maps the model to AttitudeIndicator and gives Roll, Pitch and the five
 * other properties default attribute names, leaving every property visit to the base helper.
 */
using System;
using System.Xml.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.SourceModel
{
	public class AttitudeModelOld : VisualModel, IDirectionalControl, IConfigurationPaneControl
	{
		/// <summary>
		/// Applied by the Directionality setter for Readwrite. Any mode other than None reads back
		/// as Readwrite.
		/// </summary>
		public const NumericPointerInteractionModes AllInteractionModes = (NumericPointerInteractionModes)15;
		public static readonly PropertySymbol RollSymbol;
		public static readonly PropertySymbol PitchSymbol;
		public static readonly PropertySymbol InteractionModeSymbol;
		public static readonly PropertySymbol UpperForegroundSymbol;
		public static readonly PropertySymbol UpperBackgroundSymbol;
		public static readonly PropertySymbol LowerForegroundSymbol;
		public static readonly PropertySymbol LowerBackgroundSymbol;
		/// <summary>
		/// Used by both XmlElementName and the parser attribute, so the element written on save and
		/// the one parsed on load always match.
		/// </summary>
		private const string AttitudeName = "AttitudeIndicator";
		public const string RollName = "Roll";
		public const string PitchName = "Pitch";
		public const string InteractionModeName = "InteractionMode";
		public const string UpperForegroundName = "UpperForeground";
		public const string UpperBackgroundName = "UpperBackground";
		public const string LowerForegroundName = "LowerForeground";
		public const string LowerBackgroundName = "LowerBackground";

		protected AttitudeModelOld() { }

		/// <summary>
		/// Roll and Pitch default to 0.0. The colour and brush symbols get a null default and no
		/// serializer argument.
		/// </summary>
		static AttitudeModelOld()
		{
			RollSymbol = ExposePropertySymbol<AttitudeModelOld>(RollName, 0d);
			PitchSymbol = ExposePropertySymbol<AttitudeModelOld>(PitchName, 0d);
			InteractionModeSymbol = ExposePropertySymbol<AttitudeModelOld>(InteractionModeName, NumericPointerInteractionModes.None);
			UpperForegroundSymbol = ExposePropertySymbol<AttitudeModelOld>(UpperForegroundName, null);
			UpperBackgroundSymbol = ExposePropertySymbol<AttitudeModelOld>(UpperBackgroundName, null);
			LowerForegroundSymbol = ExposePropertySymbol<AttitudeModelOld>(LowerForegroundName, null);
			LowerBackgroundSymbol = ExposePropertySymbol<AttitudeModelOld>(LowerBackgroundName, null);

			// Overrides the minimum width and height to 250 for this type only.
			VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(250f), typeof(AttitudeModelOld));
			VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(250f), typeof(AttitudeModelOld));
		}

		public override XName XmlElementName
		{
			get { return XName.Get(AttitudeName, "http://www.ni.com/Controls.LabVIEW.Design"); }
		}

		[XmlParserFactoryMethod(AttitudeName, "http://www.ni.com/Controls.LabVIEW.Design")]
		public static AttitudeModelOld Create(IElementCreateInfo info)
		{
			var attitudeModel = new AttitudeModelOld();
			attitudeModel.Initialize(info);
			return attitudeModel;
		}

		public NumericPointerInteractionModes InteractionMode
		{
			get { return ImmediateValueOrDefault<NumericPointerInteractionModes>(InteractionModeSymbol); }
			// Captures Directionality before the write and enlists a Directionality change only
			// when it differs afterwards. For example, None to AllInteractionModes enlists the
			// change, but one non-None mode to another does not.
			set
			{
				Directionality directionality = Directionality;
				SetOrReplaceImmediateValue(InteractionModeSymbol, (value));
				if (directionality != Directionality)
				{
					this.TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
				}
			}
		}

		/// <summary>
		/// Stored as a plain double, with no range limit applied here. Pitch below is handled the
		/// same way.
		/// </summary>
		public double Roll
		{
			get { return ImmediateValueOrDefault<double>(RollSymbol); }
			set { SetOrReplaceImmediateValue(RollSymbol, value); }
		}

		public double Pitch
		{
			get { return ImmediateValueOrDefault<double>(PitchSymbol); }
			set { SetOrReplaceImmediateValue(PitchSymbol, value); }
		}

		public SMColor UpperForeground
		{
			get { return ImmediateValueOrDefault<SMColor>(UpperForegroundSymbol); }
			set { SetOrReplaceImmediateValue(UpperForegroundSymbol, value); }
		}

		public SMBrush UpperBackground
		{
			get { return ImmediateValueOrDefault<SMBrush>(UpperBackgroundSymbol); }
			set { SetOrReplaceImmediateValue(UpperBackgroundSymbol, value); }
		}

		public SMColor LowerForeground
		{
			get { return ImmediateValueOrDefault<SMColor>(LowerForegroundSymbol); }
			set { SetOrReplaceImmediateValue(LowerForegroundSymbol, value); }
		}

		public SMBrush LowerBackground
		{
			get { return ImmediateValueOrDefault<SMBrush>(LowerBackgroundSymbol); }
			set { SetOrReplaceImmediateValue(LowerBackgroundSymbol, value); }
		}

		/// <summary>
		/// Roll and Pitch default to 0.0, foregrounds to black and backgrounds to null. Other names
		/// defer to the base model.
		/// </summary>
		public override object DefaultValue(PropertySymbol identifier)
		{
			switch (identifier.Name)
			{
				case InteractionModeName:
					return NumericPointerInteractionModes.None;
				case RollName:
				case PitchName:
					return 0d;
				case UpperForegroundName:
				case LowerForegroundName:
					return SMColors.Black;
				case UpperBackgroundName:
				case LowerBackgroundName:
					return null;
				default:
					return base.DefaultValue(identifier);
			}
		}

		/// <summary>
		/// Roll and Pitch are typed as double, and this must match what their accessors read.
		/// </summary>
		public override Type GetPropertyType(PropertySymbol identifier)
		{
			switch (identifier.Name)
			{
				case InteractionModeName:
					return typeof(NumericPointerInteractionModes);
				case RollName:
				case PitchName:
					return typeof(double);
				case UpperForegroundName:
				case LowerForegroundName:
					return typeof(SMColor);
				case UpperBackgroundName:
				case LowerBackgroundName:
					return typeof(SMBrush);
				default:
					return base.GetPropertyType(identifier);
			}
		}

		public override XamlGenerationHelper XamlGenerationHelper
		{
			get { return new AttitudeXamlHelper(); }
		}

		public Directionality Directionality
		{
			// Derived rather than stored: None gives Indicator, and any other mode gives
			// Readwrite.
			get
			{
				if (InteractionMode == NumericPointerInteractionModes.None)
				{
					return Directionality.Indicator;
				}

				return Directionality.Readwrite;
			}
			set
			{
				// Routes through InteractionMode so the change is enlisted. Unsupported values
				// throw NotSupportedException.
				switch (value)
				{
					case Directionality.Indicator:
						InteractionMode = NumericPointerInteractionModes.None;
						break;
					case Directionality.Readwrite:
						InteractionMode = AllInteractionModes;
						break;
					default:
						throw new NotSupportedException();
				}
			}
		}

		/// <summary>
		/// Unlike the cluster-based helper, it does not override VisitProperty or HasSkins, so
		/// those keep the base behaviour.
		/// </summary>
		protected class AttitudeXamlHelper : PanelControlXamlGenerationHelper
		{
			public AttitudeXamlHelper() { }

			public override Type ControlType
			{
				get { return typeof(AttitudeIndicator); }
			}

			public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
			{
				// The seven listed names, Roll and Pitch included, get default attribute names,
				// and any other name defers to the base helper.
				switch (propertyName.Name)
				{
					case InteractionModeName:
					case RollName:
					case PitchName:
					case UpperBackgroundName:
					case UpperForegroundName:
					case LowerBackgroundName:
					case LowerForegroundName:
						return DefaultAttributeName(propertyName);
					default:
						return base.AttributeName(model, propertyName);
				}
			}
		}
	}
}
