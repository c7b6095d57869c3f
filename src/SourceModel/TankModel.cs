/*
 * Describes a tank-shaped numeric indicator built on the linear numeric pointer model, and maps it
 * to designer XML, XAML control types, HTML output and runtime proxy kinds. The static constructor
 * sets default sizes and brushes once for the type. The XML parser finds Create by element name
 * and namespace, and Create initializes each instance before returning it. Two parallel switches
 * map the numeric data type to a proxy kind string and to a control type, and both accept only the
 * ten integer and floating kinds. Orientation selects the design specialization and the three
 * designable parts, and an HTML panel turns on radix display and indicator-only directionality.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a Tank model.
    /// </summary>
    public class TankModel : LinearNumericPointerModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Used by both XmlElementName and the parser factory attribute; the two must stay equal so
        /// a saved Tank element is read back through Create.
        /// </summary>
        private const string TankName = "Tank";

        /// <summary>
        /// Protected so callers go through Create, which runs Initialize before anyone uses the
        /// model.
        /// </summary>
        protected TankModel()
        {
        }

        static TankModel()
        {
            // These overrides apply only to TankModel and its subclasses, giving a default minimum
            // size of 50 by 50.
            VisualModel.MinWidthSymbol.OverrideDefaultValue<TankModel>((float)50);
            VisualModel.MinHeightSymbol.OverrideDefaultValue<TankModel>((float)50);
            // The defaults are null brushes, and the key metadata below names the brush resources
            // each property is associated with; the border gets two keys.
            VisualModel.BackgroundSymbol.OverrideDefaultValue<TankModel>((Brush)null);
            VisualModel.BorderBrushSymbol.OverrideDefaultValue<TankModel>((Brush)null);
            VisualModel.BackgroundSymbol.OverrideBrushKeyMetadata<TankModel>("brush06");
            VisualModel.BorderBrushSymbol.OverrideBrushKeyMetadata<TankModel>("border_dynamic", "border_indicator");
        }

        /// <inheritdoc/>
        public override XName XmlElementName
        {
            // The namespace must match the one on the XmlParserFactoryMethod attribute, or saved
            // elements will not map back to this model.
            get { return XName.Get(TankName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <inheritdoc />
        public override bool CanShowRadix => this.IsOnHtmlPanel();

        /// <summary>
        /// Initializes a new instance of the <see cref="TankModel"/> class.
        /// </summary>
        [XmlParserFactoryMethod(TankName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static TankModel Create(NationalInstruments.SourceModel.IElementCreateInfo info)
        {
            var model = new TankModel();
            // Initialize has to run before the model is returned; a bare constructed instance is
            // never handed out.
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        protected override string ControlDesignSpecialization
        {
            get
            {
                // Only Vertical gets its own specialization; every other orientation falls through
                // to the base value.
                if (Orientation == SMOrientation.Vertical)
                {
                    return "Vertical";
                }

                return base.ControlDesignSpecialization;
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // In vertical layout the track and fill allow operations while unassigned and
                // resizing only for crossed placeholders. In horizontal layout they allow resizing
                // for both crossed and uncrossed placeholders. The content placeholder tiles in
                // either case.
                if (Orientation == SMOrientation.Vertical)
                {
                    return new[]
                    {
                        new PartInformation(
                            NumericRenderProperties.VerticalOrientationLinearNumericTrackImageProperty,
                            LocalizedStrings.NumericRenderProperties_VerticalOrientationLinearNumericTrackImageName,
                            PartBehaviors.AllowOperationsWhenUnassigned | PartBehaviors.AllowResizeOrStretchForCrossedPlaceholder),
                        new PartInformation(
                            NumericRenderProperties.VerticalOrientationLinearNumericFillImageProperty,
                            LocalizedStrings.NumericRenderProperties_VerticalOrientationLinearNumericFillImageName,
                            PartBehaviors.AllowOperationsWhenUnassigned | PartBehaviors.AllowResizeOrStretchForCrossedPlaceholder),
                        new PartInformation(
                            CommonRenderProperties.VerticalOrientationContentPlaceholderImageProperty,
                            LocalizedStrings.NumericRenderProperties_VerticalOrientationContentPlaceholderImageName,
                            PartBehaviors.AllowTilingForCrossedPlaceholder | PartBehaviors.AllowTilingForUncrossedPlaceholder)
                    };
                }

                // A fresh array is built on every get, so callers may not rely on getting the same
                // instance twice.
                return new[]
                {
                    new PartInformation(
                        NumericRenderProperties.HorizontalOrientationLinearNumericTrackImageProperty,
                        LocalizedStrings.NumericRenderProperties_HorizontalOrientationLinearNumericTrackImageName,
                        PartBehaviors.AllowResizeOrStretchForCrossedPlaceholder | PartBehaviors.AllowResizeOrStretchForUncrossedPlaceholder),
                    new PartInformation(
                        NumericRenderProperties.HorizontalOrientationLinearNumericFillImageProperty,
                        LocalizedStrings.NumericRenderProperties_HorizontalOrientationLinearNumericFillImageName,
                        PartBehaviors.AllowResizeOrStretchForCrossedPlaceholder | PartBehaviors.AllowResizeOrStretchForUncrossedPlaceholder),
                    new PartInformation(
                        CommonRenderProperties.HorizontalOrientationContentPlaceholderImageProperty,
                        LocalizedStrings.NumericRenderProperties_HorizontalOrientationContentPlaceholderImageName,
                        PartBehaviors.AllowTilingForCrossedPlaceholder | PartBehaviors.AllowTilingForUncrossedPlaceholder)
                };

            }
        }

        /// <inheritdoc />
        public override string ControlProxyKind
        {
            // Throws ArgumentException when ValueType is not one of the ten numeric kinds handled
            // in GetControlProxyKind.
            get { return GetControlProxyKind(this.ValueType); }
        }

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            // Only the directionality query on an HTML panel is intercepted, and it answers
            // IndicatorOnly. Every other service, and every panel that is not HTML, goes to the
            // base implementation.
            if (typeof(T) == typeof(IDirectionalityBehavior) && ControlExtensions.IsOnHtmlPanel(this))
            {
                return new QueryResult<T>((object)DirectionalityBehavior.IndicatorOnly as T);
            }

            return base.QueryService<T>();
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // A new helper is created on each access; it keeps a reference to this model
                // rather than copying its type.
                return new TankXamlHelper(this);
            }
        }

        /// <inheritdoc/>
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // The moderator sends proxy-kind decisions through the same switch that
            // ControlProxyKind uses, so both paths agree on the kind.
            return new TankPropertyTypeModerator(this);
        }

        /// <summary>
        /// Get control representation of model's <see cref="TankXamlHelper"/>.
        /// </summary>
        protected class TankXamlHelper : LinearNumericPointerXamlHelper
        {
            /// <summary>
            /// ControlType reads RepresentationType through this reference on each call, so a later
            /// type change on the model is reflected.
            /// </summary>
            private TankModel _model;

            public TankXamlHelper(TankModel model)
            {
                _model = model;
            }

            /// <summary>
            /// Class name of the Tank.
            /// </summary>
            public override Type ControlType => TankModel.GetControlType(_model.RepresentationType);
        }

        /// <summary>
        /// Maps each numeric kind to a fully qualified proxy name. For example, Int32 gives
        /// "NationalInstruments.Controls.TankInt32". Any other kind throws ArgumentException. A new
        /// kind must be added here and in GetControlType together.
        /// </summary>
        private static string GetControlProxyKind(NationalInstruments.DataTypes.NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.Int8:
                    return "NationalInstruments.Controls.TankInt8";
                case NITypeKind.UInt8:
                    return "NationalInstruments.Controls.TankUInt8";
                case NITypeKind.Int16:
                    return "NationalInstruments.Controls.TankInt16";
                case NITypeKind.UInt16:
                    return "NationalInstruments.Controls.TankUInt16";
                case NITypeKind.Int32:
                    return "NationalInstruments.Controls.TankInt32";
                case NITypeKind.UInt32:
                    return "NationalInstruments.Controls.TankUInt32";
                case NITypeKind.Int64:
                    return "NationalInstruments.Controls.TankInt64";
                case NITypeKind.UInt64:
                    return "NationalInstruments.Controls.TankUInt64";
                case NITypeKind.Single:
                    return "NationalInstruments.Controls.TankSingle";
                case NITypeKind.Double:
                    return "NationalInstruments.Controls.TankDouble";
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Mirrors GetControlProxyKind, but returns the CLR control type instead of a name. For
        /// example, Double gives typeof(TankDouble). The case order differs from the other switch,
        /// but the result does not depend on order. Non-numeric kinds throw ArgumentException.
        /// </summary>
        private static Type GetControlType(NationalInstruments.DataTypes.NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.UInt8:
                    return typeof(TankUInt8);
                case NITypeKind.Int8:
                    return typeof(TankInt8);
                case NITypeKind.Int16:
                    return typeof(TankInt16);
                case NITypeKind.UInt16:
                    return typeof(TankUInt16);
                case NITypeKind.Int32:
                    return typeof(TankInt32);
                case NITypeKind.UInt32:
                    return typeof(TankUInt32);
                case NITypeKind.Int64:
                    return typeof(TankInt64);
                case NITypeKind.UInt64:
                    return typeof(TankUInt64);
                case NITypeKind.Single:
                    return typeof(TankSingle);
                case NITypeKind.Double:
                    return typeof(TankDouble);
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Used to determine the <see cref="ControlProxyKind"/> based on the Tank's type.
        /// </summary>
        private sealed class TankPropertyTypeModerator : NumericControlPropertyTypeModerator
        {
            public TankPropertyTypeModerator(TankModel model)
                : base(model)
            {
            }

            /// <summary>
            /// The base moderator calls this to get the proxy kind for a data type. Delegating to
            /// the shared switch keeps it from diverging from ControlProxyKind.
            /// </summary>
            protected override string GetControlProxyKindBasedOnDataType(NationalInstruments.DataTypes.NIType type)
            {
                return TankModel.GetControlProxyKind(type);
            }
        }

        /// <inheritdoc />
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new TankHtmlGenerator();

        /// <summary>
        /// Generates Html code for Tanks.
        /// </summary>
        protected class TankHtmlGenerator : LinearNumericPointerHtmlGenerator
        {
            /// <inheritdoc />
            public override string JsonModelKind => "niTank";

            /// <inheritdoc />
            public override string HtmlElementName => "jqx-tank";
        }
    }
}
