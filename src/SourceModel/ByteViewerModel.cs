using System;
using System.CodeDom.Compiler;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Interfaces;
using NationalInstruments.MocCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.DataBinding;
using NationalInstruments.Panels.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Codegen;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SourceModel.SourceTemplate;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// This model keeps a byte viewer's group size, text edit mode and byte value. It ties its
    /// directionality to the text edit mode.
    /// </summary>
    public class ByteViewerModel : PanelControlModel, IDirectionalControl, IConfigurationPaneControl, IByteViewerModel
    {
        /// <summary>
        /// This name is both the saved XML element name and the parser factory key, so the two must
        /// stay equal.
        /// </summary>
        private const string ByteViewerName = @"ByteViewer";

        protected ByteViewerModel()
        {
        }

        #region Control Overrides

        /// <inheritdoc/>
        public override XName XmlElementName
        {
            get
            {
                return XName.Get(ByteViewerName, UIModel.XmlNamespaceURI);
            }
        }

        /// <summary>
        /// Loading a saved ByteViewer element calls this method. Initialize applies the saved
        /// settings to the new model.
        /// </summary>
        [XmlParserFactoryMethod(ByteViewerName, UIModel.XmlNamespaceURI)]
        public static ByteViewerModel Create(IElementCreateInfo info)
        {
            ByteViewerModel model = new ByteViewerModel();
            model.Initialize(info);
            return model;
        }

        #endregion

        #region Property Symbols

        /// <summary>
        /// Represents the XML attribute name of the GroupSize property.
        /// </summary>
        public const string GroupSizeName = @"GroupSize";
        
        /// <summary>
        /// Property symbol that corresponds to the <see cref="GroupSize"/> property.
        /// </summary>
        public static readonly PropertySymbol GroupSizeSymbol = UIModel.ExposePropertySymbol<ByteViewerModel>(GroupSizeName, 4);

        /// <summary>
        /// Represents the XML attribute name of the TextEditMode property.
        /// </summary>
        public const string TextEditModeName = @"TextEditMode";

        /// <summary>
        /// Property symbol that corresponds to the <see cref="TextEditMode"/> property.
        /// </summary>
        public static readonly PropertySymbol TextEditModeSymbol = UIModel.ExposePropertySymbol<ByteViewerModel>(TextEditModeName, TextEditMode.Hexadecimal);


        /// <summary>
        /// Represents the XML attribute name of the Value property.
        /// </summary>
        public const string ValueName = @"Value";

        /// <summary>
        /// Property symbol that corresponds to the <see cref="Value"/> property.
        /// </summary>
        public static readonly PropertySymbol ValueSymbol = UIModel.ExposePropertySymbol<ByteViewerModel>(ValueName, null);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the group size of the ByteViewer.
        /// </summary>
        public int GroupSize
        {
            get
            {
                // The setter stores any int, zero and negative numbers included. With nothing
                // saved, the getter returns 4.
                return ImmediateValueOrDefault<int>(GroupSizeSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(GroupSizeSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show text in hexadecimal or decimal format.
        /// </summary>
        public TextEditMode TextEditMode
        {
            get
            {
                return ImmediateValueOrDefault<TextEditMode>(TextEditModeSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(TextEditModeSymbol, value);
            }
        }

        /// <summary>
        /// Represents the Value Property
        /// </summary>
        public byte[] Value
        {
            get
            {
                // This is null when no value has been set.
                return ImmediateValueOrDefault<byte[]>(ValueSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ValueSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the directionality of the control, which follows the text edit mode.
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                // Hexadecimal means Output. Every other mode, not only Decimal, reads as Input.
                if (TextEditMode != TextEditMode.Hexadecimal)
                {
                    return Directionality.Input;
                }
                return Directionality.Output;
            }
            set
            {
                // Setting Input always writes Decimal and setting Output writes Hexadecimal, so
                // reading the value back gives what was set. Any other Directionality throws
                // NotSupportedException.
                switch (value)
                {
                    case Directionality.Input:
                        TextEditMode = TextEditMode.Decimal;
                        return;
                    case Directionality.Output:
                        TextEditMode = TextEditMode.Hexadecimal;
                        return;
                    default:
                        throw new NotSupportedException();
                }
            }
        }
        #endregion

        #region Overrides of Model

        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Value is typed as a byte array, so callers get typeof(byte[]) and not object.
            switch (identifier.Name)
            {
                case GroupSizeName:
                    return typeof(int);
                case TextEditModeName:
                    return typeof(TextEditMode);
                case ValueName:
                    return typeof(Byte[]);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        #endregion

        #region Overrides of PanelControlModel

        /// <inheritdoc/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These values repeat the defaults given to the property symbols (4, Hexadecimal,
            // null). Change both places together.
            switch (identifier.Name)
            {
                case GroupSizeName:
                    return 4;
                case TextEditModeName:
                    return TextEditMode.Hexadecimal;
                case ValueName:
                    return null;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        #endregion

        #region Overrides of XamlGenerationHelper

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // One shared helper serves every ByteViewer, because the helper keeps no per-model
                // state.
                return ByteViewerXamlHelper.Singleton;
            }
        }

        sealed class ByteViewerXamlHelper : PanelControlXamlGenerationHelper
        {
            public static ByteViewerXamlHelper Singleton = new ByteViewerXamlHelper();

            /// <summary>
            /// Value is written in the ByteViewer control's own XML namespace, not under the
            /// default attribute name.
            /// </summary>
            public NameWithNamespace HexValueAttributeName = new NameWithNamespace(ValueName, typeof (ByteViewer).GetXmlnsFromType());

            public ByteViewerXamlHelper()
            {
            }

            /// <inheritdoc/>
            public override Type ControlType
            {
                get
                {
                    return typeof(ByteViewer);
                }
            }

            /// <inheritdoc/>
            public override bool HasSkins
            {
                // A ByteViewer has no skins, unlike the LED and switch, which list skin parts.
                get { return false; }
            }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // We can directly return attribute names that are 1. ByteViewer specific and 2. do not follow the standard pattern
                switch (propertyName.Name)
                {
                    // Value needs this special name. GroupSize and TextEditMode follow the default
                    // pattern, and everything else goes to the base lookup.
                    case ValueName:
                        return HexValueAttributeName;

                    // Do generic processing for well known properties
                    case GroupSizeName:
                    case TextEditModeName:
                        return DefaultAttributeName(propertyName);

                    // Otherwise use base lookup (PanelControlXamlGenerationHelper)
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }
        }
        #endregion
    }
}
