/*
 * Lets a single font-valued property be edited one part at a time: family, bold, italic and size.
 * The parent hands out four child data models, each created on first request and cached. Each
 * child targets the same elements and property identifier as the parent. A child reads the whole
 * SMFont through the base getter and returns only its own part. To write, it derives a new font
 * from the current one and stores the whole font back. Change notifications reach a child's base
 * handler only when that child's part of the font differs.
 */
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>
    /// This defines the Symbol Data model for Fonts. It is for restricted usage only.
    /// </summary>
    public class SMFontPropertySymbolDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Creates a new instance of <see cref="SMFontPropertySymbolDataModel"/>.
        /// </summary>
        /// <param name="elements">Collection of models in this data model</param>
        /// <param name="property">Property that this data model represents</param>
        public SMFontPropertySymbolDataModel(IEnumerable<UIModel> elements, DynamicProperties.PropertySymbol property)
            : base(elements, property)
        {
        }

        /// <summary>
        /// Each stays null until its getter is first called; after that the getter keeps returning
        /// the same child instance.
        /// </summary>
        SMFontFamilyPropertySymbolDataModel? _familyModel;
        SMFontBoldPropertySymbolDataModel? _boldModel;
        SMFontItalicPropertySymbolDataModel? _italicModel;
        SMFontSizePropertySymbolDataModel? _sizeModel;

        /// <summary>
        /// Lazily creates then cache a <see cref="UIModelPropertySymbolDataModel"/> instance for the Family associated with this model.
        /// </summary>
        public PropertySymbolDataModel GetDataModelForFamily()
        {
            // Check-then-create: only the first call builds the child, so repeat callers share one
            // instance and its state.
            if (_familyModel == null)
            {
                // Passing this lets the child copy the parent's Models and Identifier and compare
                // against the parent's property name later.
                _familyModel = new SMFontFamilyPropertySymbolDataModel(this);
            }
            return _familyModel;
        }

        /// <summary>
        /// Lazily creates then cache a <see cref="UIModelPropertySymbolDataModel"/> instance for the Bold associated with this model.
        /// </summary>
        public PropertySymbolDataModel GetDataModelForBold()
        {
            if (_boldModel == null)
            {
                _boldModel = new SMFontBoldPropertySymbolDataModel(this);
            }
            return _boldModel;
        }

        /// <summary>
        /// Lazily creates then cache a <see cref="UIModelPropertySymbolDataModel"/> instance for the Italics associated with this model.
        /// </summary>
        public PropertySymbolDataModel GetDataModelForItalic()
        {
            if (_italicModel == null)
            {
                _italicModel = new SMFontItalicPropertySymbolDataModel(this);
            }
            return _italicModel;
        }

        /// <summary>
        /// Lazily creates then cache a <see cref="UIModelPropertySymbolDataModel"/> instance for the Size associated with this model.
        /// </summary>
        public PropertySymbolDataModel GetDataModelForSize()
        {
            if (_sizeModel == null)
            {
                _sizeModel = new SMFontSizePropertySymbolDataModel(this);
            }
            return _sizeModel;
        }

        private sealed class SMFontFamilyPropertySymbolDataModel : UIModelPropertySymbolDataModel
        {
            private SMFontPropertySymbolDataModel _parentModel;

            /// <summary>
            /// The base is built from the parent's elements and identifier, so reads and writes go
            /// to the same font property on the same elements.
            /// </summary>
            public SMFontFamilyPropertySymbolDataModel(SMFontPropertySymbolDataModel model)
                : base(model.Models, model.Identifier)
            {
                _parentModel = model;
            }

            protected override object GetValueOnOneElement(Element model)
            {
                // The base getter yields the whole font stored on the element; only its Family is
                // returned.
                return (base.GetValueOnOneElement(model) as SMFont).Family;
            }

            protected override void SetValueOnOneElement(Element model, object value)
            {
                var font = base.GetValueOnOneElement(model) as SMFont;
                // The current font is read first so the written value is derived from it; the font
                // returned by SetFamily, not the original, is what gets stored.
                font = font.SetFamily(value as string);
                base.SetValueOnOneElement(model, font);
            }

            public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
            {
                var propExpressionTransaction = transactionItem as PropertyExpressionTransactionItem;
                // Notifications for any other property name, or whose transaction item is not a
                // PropertyExpressionTransactionItem, are dropped without calling the base.
                if (propertyName == _parentModel.Identifier.Name 
                    && propExpressionTransaction != null)
                {
                    var oldFont = propExpressionTransaction.OldValue as SMFont;
                    var newFont = propExpressionTransaction.NewValue as SMFont;
                    // The notification is forwarded when either side is not an SMFont and so
                    // cannot be compared, or when the family changed. For example, a size change
                    // from 10 to 12 with the same family raises nothing here.
                    if (oldFont == null
                        || newFont == null
                        || oldFont.Family != newFont.Family)
                    {
                        base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
                    }
                }
            }
        }

        private sealed class SMFontItalicPropertySymbolDataModel : UIModelPropertySymbolDataModel
        {
            private SMFontPropertySymbolDataModel _parentModel;

            public SMFontItalicPropertySymbolDataModel(SMFontPropertySymbolDataModel model)
                : base(model.Models, model.Identifier)
            {
                _parentModel = model;
            }

            protected override object GetValueOnOneElement(Element model)
            {
                // Masks Style down to the italic flag. For example, Bold|Italic masks to Italic,
                // which gives true.
                return ((base.GetValueOnOneElement(model) as SMFont).Style & SMFontStyles.Italic) == SMFontStyles.Italic;
            }

            protected override void SetValueOnOneElement(Element model, object value)
            {
                var font = base.GetValueOnOneElement(model) as SMFont;
                var shouldBeItalic = (bool)value;
                // Clears the italic bit, then ORs it back only if requested. For example,
                // Bold|Italic with false gives Bold, and Bold with true gives Bold|Italic. Other
                // style bits are kept. value must be a boxed bool, or the unboxing cast throws.
                font = font.SetStyle((font.Style & ~SMFontStyles.Italic) | (shouldBeItalic ? SMFontStyles.Italic : SMFontStyles.None));
                base.SetValueOnOneElement(model, font);
            }

            public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
            {
                var propExpressionTransaction = transactionItem as PropertyExpressionTransactionItem;
                if (propertyName == _parentModel.Identifier.Name
                    && propExpressionTransaction != null)
                {
                    var oldFont = propExpressionTransaction.OldValue as SMFont;
                    var newFont = propExpressionTransaction.NewValue as SMFont;
                    if (oldFont == null
                        || newFont == null
                        || (oldFont.Style & SMFontStyles.Italic) != (newFont.Style & SMFontStyles.Italic))
                    {
                        base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
                    }
                }
            }
        }

        private sealed class SMFontBoldPropertySymbolDataModel : UIModelPropertySymbolDataModel
        {
            private SMFontPropertySymbolDataModel _parentModel;

            public SMFontBoldPropertySymbolDataModel(SMFontPropertySymbolDataModel model)
                : base(model.Models, model.Identifier)
            {
                _parentModel = model;
            }

            protected override object GetValueOnOneElement(Element model)
            {
                // The result is true only when the bold flag is set, whatever other style bits are
                // present.
                return ((base.GetValueOnOneElement(model) as SMFont).Style & SMFontStyles.Bold) == SMFontStyles.Bold;
            }

            protected override void SetValueOnOneElement(Element model, object value)
            {
                var font = base.GetValueOnOneElement(model) as SMFont;
                var shouldBeBold = (bool)value;
                // Same clear-then-set pattern as italic, applied to the bold bit, so the italic
                // state is kept.
                font = font.SetStyle((font.Style & ~SMFontStyles.Bold) | (shouldBeBold ? SMFontStyles.Bold : SMFontStyles.None));
                base.SetValueOnOneElement(model, font);
            }

            public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
            {
                var propExpressionTransaction = transactionItem as PropertyExpressionTransactionItem;
                if (propertyName == _parentModel.Identifier.Name
                    && propExpressionTransaction != null)
                {
                    var oldFont = propExpressionTransaction.OldValue as SMFont;
                    var newFont = propExpressionTransaction.NewValue as SMFont;
                    if (oldFont == null
                        || newFont == null
                        || (oldFont.Style & SMFontStyles.Bold) != (newFont.Style & SMFontStyles.Bold))
                    {
                        base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
                    }
                }
            }
        }

        private sealed class SMFontSizePropertySymbolDataModel : UIModelPropertySymbolDataModel
        {
            private SMFontPropertySymbolDataModel _parentModel;

            public SMFontSizePropertySymbolDataModel(SMFontPropertySymbolDataModel model)
                : base(model.Models, model.Identifier)
            {
                _parentModel = model;
            }

            protected override object GetValueOnOneElement(Element model)
            {
                return (base.GetValueOnOneElement(model) as SMFont).Size;
            }

            protected override void SetValueOnOneElement(Element model, object value)
            {
                var font = base.GetValueOnOneElement(model) as SMFont;
                // The unboxing cast requires a boxed float exactly; a boxed double or int throws
                // InvalidCastException.
                font = font.SetSize((float)value);
                base.SetValueOnOneElement(model, font);
            }

            public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
            {
                var propExpressionTransaction = transactionItem as PropertyExpressionTransactionItem;
                if (propertyName == _parentModel.Identifier.Name
                    && propExpressionTransaction != null)
                {
                    var oldFont = propExpressionTransaction.OldValue as SMFont;
                    var newFont = propExpressionTransaction.NewValue as SMFont;
                    if (oldFont == null
                        || newFont == null
                        || oldFont.Size != newFont.Size)
                    {
                        base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
                    }
                }
            }
        }
    }
}
