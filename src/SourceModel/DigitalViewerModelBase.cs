using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.DynamicProperties;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for DigitalTable/Meter.
    /// </summary>
    public abstract class DigitalViewerModelBase : PanelControlModel, IDirectionalControl, IConfigurationPaneControl, IProvidePropertyBindingBehavior
    {
        /// <summary>
        /// Name of the <see cref="DigitalData"/> property.
        /// </summary>
        public const string DigitalDataName = "DigitalData";

        /// <summary>
        /// Name of the <see cref="IsReadOnly"/> property.
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";

        #region Property Symbols
        /// <summary>
        /// <see cref="DigitalData"/>
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "PropertySymbols are used as static properties so breaking them out into Model or other Class "
            + "does not help keep the file size down. They are broken out by region within the model file for readability.")]
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "PropertySymbols are used as static properties")]
        public static readonly PropertySymbol DigitalDataSymbol =
            ExposePropertySymbol<DigitalViewerModelBase>(DigitalDataName, null, NonValueExpressionSerializer.StaticInstance);

        /// <summary>
        /// <see cref="IsReadOnly"/>
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "PropertySymbols are used as static properties so breaking them out into Model or other Class "
            + "does not help keep the file size down. They are broken out by region within the model file for readability.")]
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "PropertySymbols are used as static properties")]
        public static readonly PropertySymbol IsReadOnlySymbol =
            ExposePropertySymbol<DigitalViewerModelBase>(IsReadOnlyName, false);
        #endregion Property Symbols

        /// <summary>
        /// Creates the property type moderator for this control.
        /// </summary>
        public abstract PropertyTypeModerator CreateModerator();

        #region Value Symbols
        /// <summary>
        /// Gets or sets the digital data shown by the control.
        /// </summary>
        public NationalInstruments.DigitalWaveform DigitalData
        {
            get { return ImmediateValueOrDefault<NationalInstruments.DigitalWaveform>(DigitalDataSymbol); }
            set { SetOrReplaceImmediateValue(DigitalDataSymbol, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return ImmediateValueOrDefault<bool>(IsReadOnlySymbol); }
            set
            {
                // Read the old value before storing, because Directionality is derived from
                // IsReadOnly and changes with it.
                Directionality oldDirectionality = Directionality;
                SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
                if (oldDirectionality != Directionality)
                {
                    // The notification is enlisted only when the read-only flag actually flips
                    // Directionality. Setting the same value raises no directionality change.
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }
        #endregion Value Symbols

        #region Overrides

        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Only DigitalData is handled here. IsReadOnly and every other property go to the base
            // class.
            if (identifier.Name == DigitalDataName)
            {
                return typeof(NationalInstruments.DigitalWaveform);
            }
            return base.GetPropertyType(identifier);
        }

        public override object DefaultValue(PropertySymbol identifier)
        {
            if (identifier.Name == DigitalDataName)
            {
                // This creates a new waveform on every call, so models never share one mutable
                // default.
                return new NationalInstruments.DigitalWaveform(0, 0);
            }
            return base.DefaultValue(identifier);
        }
        #endregion Overrides

        #region IDirectionalTemplateMappingSupport
        /// <summary>
        /// Gets the value representing the direction of the binding.
        /// If 'IsReadOnly' is true, returns <see cref="Directionality.Write"/>.
        /// Otherwise, returns <see cref="Directionality.ReadWrite"/>
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                // Only Write and ReadWrite are ever returned, so Read does not round-trip.
                return IsReadOnly ? Directionality.Write : Directionality.ReadWrite;
            }

            set
            {
                // Invalid throws. Every other value except Write, including Read, makes the
                // control editable.
                if (value == Directionality.Invalid)
                {
                    throw new NotSupportedException();
                }
                else
                {
                    IsReadOnly = value == Directionality.Write;
                }
            }
        }
        #endregion

        /// <summary>
        /// SetupDiagramEvents.
        /// </summary>
        protected override System.Collections.Generic.IList<IDiagramEvent> SetupDiagramEvents()
        {
            // The base list is extended, so the base events stay and value-changed is added after
            // them.
            var events = base.SetupDiagramEvents();
            events.Add(new ValueChangedDiagramEvent(this));
            return events;
        }  

        /// <summary>
        /// Abstract class for DigitalViewerModelBase XAML generation. Concrete classes are required to override the ControlType property.
        /// </summary>
        protected abstract class DigitalViewerModelBaseXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// Gets a value indicating whether this instance has skins.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance has skins; otherwise, <c>false</c>.
            /// </value>
            public override bool HasSkins
            {
                get { return false; }
            }

            /// <summary>
            /// Gets an attribute name for a given property symbol that will be used when serializing this control.
            /// </summary>
            /// <param name="model">The model that is attempting to get a name for the given PropertySymbol.</param>
            /// <param name="propertyName">The instance of the PropertySymbol.</param>
            /// <returns>A NameWithNamespace that represents the XAML attribute name that will be generated for the given property.</returns>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // DigitalData and IsReadOnly use their plain property names as attributes.
                switch (propertyName.Name)
                {
                    case DigitalViewerModelBase.DigitalDataName:
                    case DigitalViewerModelBase.IsReadOnlyName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <summary>
            /// Visits a particular property symbol during XAML code generation.
            /// </summary>
            /// <param name="model">Control model.</param>
            /// <param name="propertySymbol">Property symbol.</param>
            /// <param name="propertyValue">Property value.</param>
            /// <param name="uiElement">UI element.</param>
            /// <param name="context">Generation context</param>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // If generating binding targets, then check if we need to add declaration for IsReadOnly property. 
                if (propertySymbol.Name == DigitalViewerModelBase.IsReadOnlyName && context.Hints == XamlGeneratingHints.BindingTargets
                    && (bool)propertyValue.CurrentValue == true)
                {
                    base.VisitProperty(model, propertySymbol, new ValueExpression(false), uiElement, context);
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("ViewAppearance.RenderIndicator", NationalInstruments.Core.ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))), propertyValue.CurrentValue);
                }
                else
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }
        }                
    }
}
