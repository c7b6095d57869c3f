/*
 * Adds false and true image slots to the boolean control model and writes them into XAML as the
 * content of a BooleanContentButton. Each image is stored as a model expression, so reading
 * returns the image model and assigning null clears the property. GetPropertyType reports both
 * slots as ImageModel. The nested XAML helper maps them to FalseContent and TrueContent attributes
 * in the button's namespace and skips image components when visiting children.
 */
using System;
using JetBrains.Annotations;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model base for the image button types.
    /// </summary>
    public abstract class BooleanImageButtonBaseModel : BooleanControlModel
    {
        /// <summary>
        /// Symbol for the <see cref="FalseImage"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol FalseImageSymbol = ExposePropertySymbol<BooleanImageButtonBaseModel>(FalseImageName, (object)null);

        /// <summary>
        /// Symbol for the <see cref="TrueImage"/> property.
        /// </summary>
        [PublicAPI]
        public static readonly PropertySymbol TrueImageSymbol = ExposePropertySymbol<BooleanImageButtonBaseModel>(TrueImageName, (object)null);

        /// <summary>
        /// Name of the <see cref="FalseImage"/> property.
        /// </summary>
        [PublicAPI]
        public const string FalseImageName = "FalseImage";

        /// <summary>
        /// Name of the <see cref="TrueImage"/> property.
        /// </summary>
        [PublicAPI]
        public const string TrueImageName = "TrueImage";


        /// <summary>
        /// Gets or sets the false image.
        /// </summary>
        [Bindable(typeof(Color2D), BindingDirection.OneWayToSource, IsDefault = true), Bindable(typeof(Color3D), BindingDirection.OneWayToSource)]
        [PublicAPI, ModelProperty(CanBeNull = true)]
        public ImageModel FalseImage
        {
            get
            {
                // Returns null when no expression is set, for example after null was assigned;
                // otherwise the expression's current value is cast to ImageModel.
                return (ImageModel)GetPropertyExpression(FalseImageSymbol)?.CurrentValue;
            }
            set
            {
                // Null is never stored: it clears the property so the getter yields null again,
                // while a non-null image is wrapped in a ModelExpression rather than a plain
                // ValueExpression.
                if (value != null)
                {
                    SetPropertyExpression(FalseImageSymbol, new ModelExpression(value));
                }
                else
                {
                    ClearProperty(FalseImageSymbol);
                }
            }
        }

        /// <summary>
        /// Gets or sets the true image.
        /// </summary>
        [Bindable(typeof(Color2D), BindingDirection.OneWayToSource, IsDefault = true), Bindable(typeof(Color3D), BindingDirection.OneWayToSource)]
        [PublicAPI, ModelProperty(CanBeNull = true)]
        public ImageModel TrueImage
        {
            get
            {
                // Same lookup as FalseImage: null when the slot has no expression.
                return (ImageModel)GetPropertyExpression(TrueImageSymbol)?.CurrentValue;
            }
            set
            {
                // Same rule as FalseImage: null clears the slot, any image becomes a
                // ModelExpression.
                if (value != null)
                {
                    SetPropertyExpression(TrueImageSymbol, new ModelExpression(value));
                }
                else
                {
                    ClearProperty(TrueImageSymbol);
                }
            }
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Both image names resolve to ImageModel; every other name, such as Value or
            // TrueBackground, falls through to the boolean model's own switch.
            switch (identifier.Name)
            {
                case FalseImageName:
                    return typeof(ImageModel);
                case TrueImageName:
                    return typeof(ImageModel);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // A new helper is built on each read; it keeps no per-instance state, only the
                // static namespace below.
                return new BooleanImageButtonXamlHelper();
            }
        }

        /// <summary>
        /// Helper for for generating this model as XAML.
        /// </summary>
        protected class BooleanImageButtonXamlHelper : BooleanControlXamlHelper
        {
            /// <summary>
            /// Resolved once from the control type and reused for both image attributes, so
            /// FalseContent and TrueContent share the button's XML namespace.
            /// </summary>
            private static readonly string _booleanContentButtonNamespace =
                typeof (BooleanContentButton).GetXmlnsFromType();

            /// <inheritdoc />
            public override Type ControlType => typeof(BooleanContentButton);

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case FalseImageName:
                        // The false image is written under the button's FalseContent attribute
                        // instead of its model property name; TrueImage maps to TrueContent the
                        // same way.
                        return new NameWithNamespace("FalseContent", _booleanContentButtonNamespace);
                    case TrueImageName:
                        return new NameWithNamespace("TrueContent", _booleanContentButtonNamespace);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc/>
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // Image components stop here and produce no child element; every other component
                // goes through the base visit.
                if (component is ImageModel)
                {
                    return;
                }

                base.VisitComponent(model, component, uiElement, context);
            }
        }
    }
}
