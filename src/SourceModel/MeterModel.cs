/*
 * Defines the source model for the meter control. It names the XML element the meter is saved as,
 * registers the factory that the XML parser calls to rebuild it, and lists the five image parts a
 * designer can customize. The model's numeric type drives two parallel lookups. ValueType selects
 * a proxy-kind string, both directly and through the nested property-type moderator.
 * RepresentationType selects the concrete meter control type through the nested XAML helper. Both
 * lookups accept the same ten numeric kinds and throw ArgumentException for anything else, so a
 * kind added to one switch must be added to the other.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Utilities;
using Foundation;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the XML serialization of Meter control
    /// </summary>
    [Foundation.PreserveAttribute(AllMembers = true)]
    public class MeterModel : RadialNumericPointerModel
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        protected MeterModel()
        {
        }

        /// <summary>
        /// Runs once before the type is first used. Because the metadata is overridden only for
        /// MeterModel, meters get a minimum width of 135 and a minimum height of 98, while other
        /// VisualModel types keep their own defaults.
        /// </summary>
        static MeterModel()
        {
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(135f), typeof(MeterModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(98f), typeof(MeterModel));
        }

        #endregion

        #region Overrides

        /// <inheritdoc />
        public override XName XmlElementName
        {
            // The name and namespace here match the arguments of the XmlParserFactoryMethod
            // attribute on Create, so an element written under this name is read back through
            // Create.
            get { return XName.Get(MeterName, ControlConstants.ControlDesignNamespace); }
        }

        /// <summary>
        /// Factory method for parsing Meter object.
        /// </summary>
        /// <param name="info">Information about the element being created.</param>
        /// <returns>Constructed Meter model.</returns>
        [XmlParserFactoryMethod(MeterName, ControlConstants.ControlDesignNamespace)]
        public static MeterModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so outside code obtains instances through this method.
            // The model is returned only after Initialize has received the create info.
            MeterModel model = new MeterModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // The capacity of 5 matches the five parts listed. Three parts carry a
                // PartBehaviors value: a line profile selector for the pointer background, a
                // binary raster mask for the scale area, and a content overlay for the
                // placeholder. The background and spindle images use the two-argument constructor.
                var result = new List<PartInformation>(5)
                             {
                                 new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                                 new PartInformation(NumericRenderProperties.PointerBackgroundImageProperty,
                                                     LocalizedStrings.NumericRenderProperties_PointerBackgroundImageName,
                                                     PartBehaviors.LineProfileSelector),
                                 new PartInformation(NumericRenderProperties.ScaleAreaImageProperty,
                                                     LocalizedStrings.NumericRenderProperties_ScaleAreaImageName,
                                                     PartBehaviors.BinaryRasterMaskSelector),
                                 new PartInformation(NumericRenderProperties.SpindleBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_SpindleBackground),
                                 new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty,
                                                     LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                                                     PartBehaviors.ContentOverlay)
                             };
                // Each read builds a fresh list, so one caller's changes to it are not seen by
                // later callers.
                return result;
            }
        }

        /// <inheritdoc />
        public override string ControlProxyKind
        {
            // Throws ArgumentException if ValueType is not one of the ten kinds handled in
            // GetControlProxyKind. For example, an Int16 value type yields the MeterInt16 proxy
            // kind.
            get { return GetControlProxyKind(ValueType); }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is created on every read. It holds a reference to this model and reads
            // RepresentationType only when ControlType is queried, so it reflects the type at that
            // moment.
            get { return new MeterXamlHelper(this); }
        }

        /// <inheritdoc />
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // The moderator reuses the same GetControlProxyKind mapping as ControlProxyKind, so
            // both paths give the same string for a given type.
            return new MeterControlPropertyTypeModerator(this);
        }

        #endregion

        #region Private static methods

        private sealed class MeterXamlHelper : RadialNumericPointerXamlHelper
        {
            private MeterModel _model;

            public MeterXamlHelper(MeterModel model)
            {
                _model = model;
            }

            /// <inheritdoc />
            public override Type ControlType
            {
                // Uses RepresentationType, not ValueType. A non-numeric representation makes
                // GetControlType throw ArgumentException.
                get { return GetControlType(_model.RepresentationType); }
            }
        }

        private sealed class MeterControlPropertyTypeModerator : NumericControlPropertyTypeModerator
        {
            public MeterControlPropertyTypeModerator(MeterModel model)
                : base(model)
            {
            }

            /// <summary>
            /// Replaces the base mapping with the meter-specific one, so meter proxy kinds always
            /// come from GetControlProxyKind.
            /// </summary>
            protected override string GetControlProxyKindBasedOnDataType(NIType type)
            {
                return GetControlProxyKind(type);
            }
        }

        /// <summary>
        /// Controls proxy kind for meter, depending on item type.
        /// </summary>
        /// <param name="dataType">Item data type.</param>
        /// <returns>Control proxy kind.</returns>
        private static string GetControlProxyKind(NIType dataType)
        {
            // Each of the ten kinds (signed and unsigned 8- to 64-bit integers, Single, Double)
            // maps to a fully qualified meter proxy name. For example, UInt32 gives
            // "NationalInstruments.Controls.MeterUInt32". Any other kind reaches the default and
            // throws.
            switch (dataType.GetKind())
            {
                case NITypeKind.Int8:
                    return "NationalInstruments.Controls.MeterInt8";
                case NITypeKind.UInt8:
                    return "NationalInstruments.Controls.MeterUInt8";
                case NITypeKind.Int16:
                    return "NationalInstruments.Controls.MeterInt16";
                case NITypeKind.UInt16:
                    return "NationalInstruments.Controls.MeterUInt16";
                case NITypeKind.Int32:
                    return "NationalInstruments.Controls.MeterInt32";
                case NITypeKind.UInt32:
                    return "NationalInstruments.Controls.MeterUInt32";
                case NITypeKind.Int64:
                    return "NationalInstruments.Controls.MeterInt64";
                case NITypeKind.UInt64:
                    return "NationalInstruments.Controls.MeterUInt64";
                case NITypeKind.Single:
                    return "NationalInstruments.Controls.MeterSingle";
                case NITypeKind.Double:
                    return "NationalInstruments.Controls.MeterDouble";
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Controls type for provided data type.
        /// </summary>
        /// <param name="type">Item data type.</param>
        /// <returns>Control type.</returns>
        private static Type GetControlType(NIType type)
        {
            // Covers the same ten kinds as GetControlProxyKind, in a different order. Keep both
            // switches in step so that every type with a proxy kind also has a control type.
            switch (type.GetKind())
            {
                case NITypeKind.UInt8:
                    return typeof(MeterUInt8);
                case NITypeKind.Int8:
                    return typeof(MeterInt8);
                case NITypeKind.Int16:
                    return typeof(MeterInt16);
                case NITypeKind.UInt16:
                    return typeof(MeterUInt16);
                case NITypeKind.Int32:
                    return typeof(MeterInt32);
                case NITypeKind.UInt32:
                    return typeof(MeterUInt32);
                case NITypeKind.Int64:
                    return typeof(MeterInt64);
                case NITypeKind.UInt64:
                    return typeof(MeterUInt64);
                case NITypeKind.Single:
                    return typeof(MeterSingle);
                case NITypeKind.Double:
                    return typeof(MeterDouble);
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Used both for the XML element name and in the parser attribute on Create, so changing it
        /// changes the element name that is written and recognized.
        /// </summary>
        private const string MeterName = "Meter";

        #endregion
    }
}
