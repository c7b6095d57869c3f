/*
 * Holds the designer behavior of a numeric ring selector. It picks one of ten typed RingSelector
 * views from the numeric type and builds a generic view helper for that type through reflection.
 * Property changes from the model pass through SetProperty to that helper. It also fills the
 * configuration pane and context menu, and builds XAML for the data template that shows unlabeled
 * values. After a run, it copies items edited at runtime back into the model. SetProperty casts
 * Helper to ISetRingSelectorProperties, so CreateHelper must keep returning a
 * RingSelectorViewHelper.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.Output;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Properties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// RingSelectorViewModel class
    /// </summary>
    public class RingSelectorViewModel : LVSelectorViewModel
    {
        #region RingSelectorViewHelper

        /// <summary>
        /// Helper that applies ring selector properties to the view.
        /// </summary>
        protected class RingSelectorViewHelper<T> :
           LVSelectorViewModel.LVSelectorControlViewHelper<T>, ISetRingSelectorProperties
            where T : struct, IComparable<T>, IConvertible, IFormattable
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="viewModel">viewModel</param>
            /// <param name="view">view</param>
            public RingSelectorViewHelper(RingSelectorViewModel viewModel, RingSelector<T> view) : base(viewModel, view) { }

            /// <summary>
            /// Sets minimum property
            /// </summary>
            /// <param name="minimum">minimum</param>
            public void SetMinimum(object minimum)
            {
                // Unboxing (T)minimum needs the boxed value to be exactly T: a boxed int passed
                // when T is double throws InvalidCastException.
                var selectorView = (RingSelector<T>)View;
                T oldMinimum = (T)minimum;
                // A new range is built from the new minimum and the view's current maximum, so
                // only the lower bound changes.
                selectorView.Range = Range.Create(oldMinimum, selectorView.Range.Maximum);
            }

            /// <summary>
            /// Sets maximum property
            /// </summary>
            /// <param name="maximum">maximum</param>
            public void SetMaximum(object maximum)
            {
                // Same unboxing rule as SetMinimum: the boxed maximum must be exactly T.
                var selectorView = (RingSelector<T>)View;
                T oldMaximum = (T)maximum;
                // Keeps the view's current minimum and replaces only the upper bound.
                selectorView.Range = Range.Create(selectorView.Range.Minimum, oldMaximum);
            }

            /// <summary>
            /// SetValueFormatter
            /// </summary>
            /// <param name="formatter">formatter</param>
            public void SetValueFormatter(object formatter)
            {
                ((RingSelector<T>)View).ValueFormatter = (string)formatter;
                // Rebuilds the numeric value template from the view model's current
                // SelectedDataType after the formatter is stored on the view.
                UpdateNumericValueTemplate();
            }

            /// <summary>
            /// SetNumericValueWidth
            /// </summary>
            /// <param name="width">width</param>
            public void SetNumericValueWidth(object width)
            {
                ((RingSelector<T>)View).NumericValueWidth = (double)width;
            }

            /// <summary>
            /// UpdateNumericValueTemplate
            /// </summary>
            public void UpdateNumericValueTemplate()
            {
                var view = ((RingSelector<T>)View);
                // GetDataTemplate returns null when no NumericTextBox type exists for the data
                // type's kind, and that null is then assigned as the template.
                var tmp = GetDataTemplate(typeof(RingSelector<T>), ViewModel.SelectedDataType);
                view.NumericValueTemplate = tmp;
            }
        }

        /// <summary>
        /// Sets ring selector specific properties on the view.
        /// </summary>
        protected interface ISetRingSelectorProperties
        {
            /// <summary>
            /// Sets minimum property
            /// </summary>
            /// <param name="minimum">minimum</param>
            void SetMinimum(object minimum);

            /// <summary>
            /// Sets maximum property
            /// </summary>
            /// <param name="maximum">maximum</param>
            void SetMaximum(object maximum);

            /// <summary>
            /// SetValueFormatter
            /// </summary>
            /// <param name="formatter">formatter</param>
            void SetValueFormatter(object formatter);

            /// <summary>
            /// SetNumericValueWidth
            /// </summary>
            /// <param name="width">width</param>
            void SetNumericValueWidth(object width);

            /// <summary>
            /// UpdateNumericValueTemplate
            /// </summary>
            void UpdateNumericValueTemplate();
        }
        #endregion RingSelectorViewHelper

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">model</param>
        public RingSelectorViewModel(RingSelectorModel model) : base(model)
        {
        }
        #endregion constructors

        #region LVSelectorViewModel overrides

        /// <summary>
        /// Gets Uri of the foreground.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            // Relative resource path, resolved against the assembly of RingSelectorViewModel.
            get { return new ResourceUri(typeof(RingSelectorViewModel), @"Resources/FrontPanel/NeutralRingControl"); }
        }

        /// <summary>
        /// Gets whether the Selector is editable.
        /// </summary>
        public virtual bool IsEditable
        {
            // Feeds ShowDeleteColumn and ShowReorderColumn in CreateCommandContent, so an override
            // returning false hides those columns in the items editor.
            get { return true; }
        }

        /// <summary>Sets the value of the property identified by the property symbol.</summary>
        /// <param name="identifier">The unique property identifier.</param>
        /// <param name="value">The new property value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Works only because CreateHelper in this class always builds a
            // RingSelectorViewHelper; any other helper type makes this cast throw.
            var helper = (ISetRingSelectorProperties)Helper;

            // Dispatches on the property's name, compared against the RingSelectorModel member
            // names.
            switch (identifier.Name)
            {
                case nameof(RingSelectorModel.Maximum):
                    helper.SetMaximum(value);
                    break;
                case nameof(RingSelectorModel.Minimum):
                    helper.SetMinimum(value);
                    break;
                case nameof(RingSelectorModel.ValueFormatter):
                    helper.SetValueFormatter(value);
                    break;
                // ValueType rebuilds the template first and is then also passed to the base, so
                // the base handling of the type change still runs.
                case nameof(RingSelectorModel.ValueType):
                    helper.UpdateNumericValueTemplate();
                    base.SetProperty(identifier, value);
                    break;
                case nameof(RingSelectorModel.NumericValueWidth):
                    helper.SetNumericValueWidth(value);
                    break;
                // AllowNonSequentialValues is absorbed here: nothing goes to the view, and the
                // base class never sees it.
                case nameof(RingSelectorModel.AllowNonSequentialValues):
                    break;
                default:
                    // Every property not named above is handled by LVSelectorViewModel.
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Create LVSelectorControlHelper
        /// </summary>
        /// <returns>Returns LVSelectorControlHelper</returns>
        protected override LVSelectorControlViewHelper CreateHelper(Type numericType, LVSelectorViewModel viewModel,
            FrameworkElement view)
        {
            // Closes the open generic over the numeric type, so typeof(double) yields
            // RingSelectorViewHelper<double>. A type that breaks the
            // struct/IComparable/IConvertible/IFormattable constraints makes MakeGenericType throw
            // ArgumentException.
            var genericType = typeof(RingSelectorViewHelper<>).MakeGenericType(numericType);
            // Activator looks for a constructor matching the runtime types of the arguments, so
            // viewModel must be a RingSelectorViewModel and view a RingSelector<T> of the same T.
            return
                (LVSelectorControlViewHelper)
                    Activator.CreateInstance(genericType, viewModel, view);
        }

        /// <summary>
        /// IsItCompatible
        /// </summary>
        protected override PropertyTypeCompatibility IsItCompatible(DataTypeOption dataTypeOption)
        {
            // Any NI type option is accepted as long as its data type is not complex.
            if (dataTypeOption is NITypeDataTypeOption && !dataTypeOption.DataType.IsComplex())
            {
                return PropertyTypeCompatibility.Compatible;
            }

            var autoOption = dataTypeOption as AutoDataTypeOption;
            if (autoOption != null)
            {
                IDirectionalControl control = Model as IDirectionalControl;
                // && binds tighter than ||. An auto option is compatible when the control is an
                // output, or when the model has no default property binding, whatever its
                // direction.
                if (control != null && control.Directionality == Directionality.Output ||
                    !Model.ToBindable().HasDefaultPropertyBinding())
                {
                    return PropertyTypeCompatibility.Compatible;
                }
            }

            // Every other option is incompatible, including auto options on a bound control that
            // is not an output.
            return PropertyTypeCompatibility.Incompatible;
        }

        /// <summary>
        /// Creates Control Instance from selectorType
        /// </summary>
        /// <param name="selectorType">selectorType</param>
        /// <returns>A control that matches the SelectorType</returns>
        [ExcludeFromCodeCoverage]
        protected override FrameworkElement CreateViewForType(Type selectorType)
        {
            FrameworkElement view = null;
            // Maps each of the ten integer and floating TypeCodes to its concrete view class.
            switch (Type.GetTypeCode(selectorType))
            {
                case TypeCode.Byte:
                    view = new RingSelectorUInt8();
                    break;
                case TypeCode.SByte:
                    view = new RingSelectorInt8();
                    break;
                case TypeCode.Int16:
                    view = new RingSelectorInt16();
                    break;
                case TypeCode.UInt16:
                    view = new RingSelectorUInt16();
                    break;
                case TypeCode.Int32:
                    view = new RingSelectorInt32();
                    break;
                case TypeCode.UInt32:
                    view = new RingSelectorUInt32();
                    break;
                case TypeCode.Int64:
                    view = new RingSelectorInt64();
                    break;
                case TypeCode.UInt64:
                    view = new RingSelectorUInt64();
                    break;
                case TypeCode.Single:
                    view = new RingSelectorSingle();
                    break;
                case TypeCode.Double:
                    view = new RingSelectorDouble();
                    break;
                // Anything else throws, for example decimal (TypeCode.Decimal) or bool. The assert
                // also breaks in debug builds first.
                default:
                    Debug.Assert(false, "Control Type must be numeric type.");
                    throw new ArgumentException("Type must be a numeric type.");
            }

            // The new view is set up before it is returned, so callers get a fully prepared
            // control.
            SetupNewView(view);
            return view;
        }

        /// <summary>
        /// Create command content.
        /// </summary>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Checked only in debug builds; a null context fails in the base call or in the using
            // block below.
            Debug.Assert(context != null);
            base.CreateCommandContent(context);

            // Each using scope closes its pane or group when disposed, so the commands added
            // inside nest under it.
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.RepresentationGroupCommand))
                {
                    // The same data type command appears twice: as a weighted type picker and as a
                    // drop-down header picker.
                    context.AddTypePicker(LVSelectorCommands.RingSelectorDataTypeCommand.SetWeight(0.1));
                    context.AddDropDownHeaderTypePicker(LVSelectorCommands.RingSelectorDataTypeCommand);
                }

                using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                {
                    // The items editor is offered only when exactly one element is selected.
                    if (context.Selection.HasExactly(1))
                    {
                        context.Add(EditItemsCommands.EditSelectorItemsCommand, new SelectorItemsEditorVisualFactory
                        {
                            ShowDeleteColumn = IsEditable,
                            ShowReorderColumn = IsEditable
                        });
                    }

                    context.Add(LVSelectorCommands.AllowUndefinedValuesCommand, CheckBoxFactory.ForConfigurationPane);

                    using (context.AddGroup(LVSelectorCommands.UnlabeledValuesSubgroupCommand))
                    {
                        context.AddDisplayDigitsContent();

                        // The width editor accepts doubles from 40 upward.
                        context.Add(LVSelectorCommands.NumericValueWidthCommand, new NumericTextBoxFactory(NITypes.Double, Range.Create(40d, double.MaxValue)));
                    }
                }
            }
        }

        /// <summary>
        /// Occurs before the display of the context menu for model elements. Derived classes can override this method to completely
        /// control the presentation of the context menu.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected override void OnCreateContextMenu(CreateContextMenuRoutedEventArgs args)
        {
            // Only the data type picker is added, and only when the helper allows configuration
            // commands for this selection.
            if (ContextMenuCommandsHelper.CanShowControlConfigurationCommands(this, args))
            {
                args.AddContextMenuTypePicker(LVSelectorCommands.RingSelectorDataTypeCommand, EditSite);
            }
        }

        /// <summary>
        /// Gets the content image.
        /// </summary>
        /// <param name="name">Element name</param>
        /// <param name="bounds">Bounds</param>
        /// <returns>The content image.</returns>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder shows the selector's current Value as text, in the model's font and
            // foreground color.
            return ControlEditInitializeHelpers.CreateImageFromContent(Model,
                                                                  bounds,
                                                                  ((LVSelectorModel)Model).Value.ToString(),
                                                                  Model.Font,
                                                                  new SMSolidColorBrush(Model.Foreground));
        }
        /// <summary>
        /// Computed once per process. It is the XML namespace used for the RenderIndicator binding
        /// path and attribute in GetDataTemplateXaml.
        /// </summary>
        private static readonly string _colorResolverNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(ColorTableColorResolver));

        /// <summary>
        /// Creates the XAML of the data template that shows unlabeled numeric values.
        /// </summary>
        /// <param name="newNumericType">newNumericType</param>
        /// <param name="newDataType">newDataType</param>
        /// <returns>returns the data template XAML, or null if the data type has no numeric text box</returns>
        public static TypelessXamlElement GetDataTemplateXaml(Type newNumericType, NIType newDataType)
        {
            // The numeric text box type is resolved from the data type's kind. If none exists, the
            // whole method returns null.
            var sampleType = GetSampleNumericTextBoxType(newDataType);
            if (sampleType != null)
            {
                var dataTemplate = new TypelessXamlElement(
                    new NameWithNamespace("DataTemplate", ReflectionHelpers.GetXmlnsFromType(typeof(DataTemplate))));

                var element = XamlGenerationHelper.CreateTypelessElementForType(sampleType);
                // The Resources property element takes the DataTemplate's namespace, giving a
                // DataTemplate.Resources property element.
                var nsWithName = new NameWithNamespace("Resources", dataTemplate.ParsedType.Namespace);

                var resources = new TypelessXamlElement(
                    new NameWithNamespace("ResourceDictionary", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
                // The converter is keyed "FontSizeConverter", the key the StaticResource extension
                // built below looks up; the two strings must stay equal.
                var numericValueFontSizeConverter = XamlGenerationHelper.CreateTypelessElementForType(typeof(NumericValueFontSizeConverter));
                numericValueFontSizeConverter.AttributePropertyValues.Add(new NameWithNamespace("Key", "http://schemas.microsoft.com/winfx/2006/xaml"), "FontSizeConverter");
                resources.ContentObjects.Add(numericValueFontSizeConverter);
                dataTemplate.ElementPropertyValues.Add(nsWithName, resources);

                // Sets a step Interval of 1 and text input mode on the sample text box.
                element.AttributePropertyValues.Add(new NameWithNamespace("Interval", String.Empty), 1);
                element.AttributePropertyValues.Add(new NameWithNamespace("InteractionMode", String.Empty), NumericTextBoxInteractionModes.TextInput);
                var ns = ReflectionHelpers.GetXmlnsFromType(sampleType);

                var ringControlNamespace = ReflectionHelpers.GetXmlnsFromType(typeof(LVSelector));

                // Value binds TwoWay to the Value of the nearest ancestor LVSelector, so edits in
                // the text box reach the selector.
                MarkupExtension valDataBind = XamlGenerationHelper.CreateDataBindingExtension(String.Empty);
                valDataBind.Properties[(NameWithNamespace)"Path"] = "Value";
                valDataBind.Properties[(NameWithNamespace)"Mode"] = "TwoWay";
                // This one RelativeSource extension is shared by all four bindings, so each one
                // resolves against the same ancestor LVSelector.
                MarkupExtension relSource = new MarkupExtension { Name = new NameWithNamespace("RelativeSource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation") };
                relSource.Properties[(NameWithNamespace)"FindAncestor"] = null;
                // The AncestorType text is built when the XAML is written: with a prefix p for the
                // LVSelector namespace it becomes "p:LVSelector"; without one, just "LVSelector".
                relSource.Properties[(NameWithNamespace)"AncestorType"] =
                    NamespaceQualifiedValue.Create(
                        namespacePrefixes =>
                        {
                            var stringBuilder = new System.Text.StringBuilder();
                            string prefix;
                            if (namespacePrefixes != null && namespacePrefixes.TryGetValue(ringControlNamespace, out prefix))
                            {
                                stringBuilder.Append(prefix);
                                stringBuilder.Append(':');
                            }

                            stringBuilder.Append("LVSelector");

                            return stringBuilder.ToString();
                        },
                        ringControlNamespace);
                valDataBind.Properties[(NameWithNamespace)"RelativeSource"] = relSource;

                element.AttributePropertyValues.Add(new NameWithNamespace("Value", ns), valDataBind);

                // The formatter flows one way, from the selector into the text box.
                MarkupExtension formatterDataBind = XamlGenerationHelper.CreateDataBindingExtension(String.Empty);
                formatterDataBind.Properties[(NameWithNamespace)"Path"] = "ValueFormatter";
                formatterDataBind.Properties[(NameWithNamespace)"Mode"] = "OneWay";
                formatterDataBind.Properties[(NameWithNamespace)"RelativeSource"] = relSource;
                element.AttributePropertyValues.Add(new NameWithNamespace("ValueFormatter", ns), formatterDataBind);

                MarkupExtension colorIndicator = XamlGenerationHelper.CreateDataBindingExtension(String.Empty);
                // Attached property paths need parentheses, for example
                // "(p:ViewAppearance.RenderIndicator)" when the resolver namespace has prefix p.
                colorIndicator.Properties[(NameWithNamespace)"Path"] = NamespaceQualifiedValue.Create(namespacePrefixes =>
                {
                    var path = new System.Text.StringBuilder();
                    path.Append('(');

                    string prefix;
                    if (namespacePrefixes != null && namespacePrefixes.TryGetValue(_colorResolverNamespace, out prefix))
                    {
                        path.Append(prefix);
                        path.Append(':');
                    }

                    path.Append("ViewAppearance.RenderIndicator)");
                    return path.ToString();
                },
                    _colorResolverNamespace);
                colorIndicator.Properties[(NameWithNamespace)"Mode"] = "OneWay";
                colorIndicator.Properties[(NameWithNamespace)"RelativeSource"] = relSource;
                element.AttributePropertyValues.Add(new NameWithNamespace("ViewAppearance.RenderIndicator", _colorResolverNamespace), colorIndicator);

                // Refers to the converter defined in the template's resources by its key.
                MarkupExtension staticResourceExtension = new MarkupExtension() { Name = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation") };
                staticResourceExtension.Properties[(NameWithNamespace)"ResourceKey"] = "FontSizeConverter";

                // FontSize is read from the ancestor selector and passed through the converter
                // before reaching the text box.
                MarkupExtension fontSizeBinding = XamlGenerationHelper.CreateDataBindingExtension(String.Empty);
                fontSizeBinding.Properties[(NameWithNamespace)"Path"] = "FontSize";
                fontSizeBinding.Properties[(NameWithNamespace)"Mode"] = "OneWay";
                fontSizeBinding.Properties[(NameWithNamespace)"Converter"] = staticResourceExtension;
                fontSizeBinding.Properties[(NameWithNamespace)"RelativeSource"] = relSource;
                element.AttributePropertyValues.Add(new NameWithNamespace("FontSize", ns), fontSizeBinding);

                dataTemplate.ContentObjects.Add(element);

                return dataTemplate;
            }

            // No template is produced when the kind has no matching NumericTextBox type.
            return null;
        }

        private static DataTemplate GetDataTemplate(Type newNumericType, NIType newDataType)
        {
            var xaml = GetDataTemplateXaml(newNumericType, newDataType);
            if (xaml != null)
            {
                // The generated XAML is serialized and parsed again into a live DataTemplate;
                // markup that does not parse throws at this point.
                return (DataTemplate)System.Windows.Markup.XamlReader.Parse(xaml.ToString());
            }

            return null;
        }

        private static Type GetSampleNumericTextBoxType(NIType dataType)
        {
            // Appends the kind to a fixed prefix: a kind that formats as "Double" gives
            // "NationalInstruments.Controls.NumericTextBoxDouble".
            var typeName = String.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "{0}{1}",
                "NationalInstruments.Controls.NumericTextBox",
                dataType.GetKind());

            // The lookup searches only the assembly that holds NumericTextBoxDouble.
            // Assembly.GetType returns null if the name is not found there.
            var assem = typeof(NumericTextBoxDouble).Assembly;
            return assem.GetType(typeName);
        }

        /// <summary>
        /// Takes over the items and values of the runtime selector when they were changed while running.
        /// </summary>
        /// <param name="runtimeVisual">The runtime control.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // The base handling runs first, whether or not the items are copied back.
            base.OnRunFinished(runtimeVisual);
            var runtimeSelector = (LVSelector)(FrameworkElement)runtimeVisual;
            // Items are copied back only when the runtime marked them as refreshed.
            if (RuntimeAttachedProperties.GetLVSelectorsItemsAndValuesRefresh(runtimeSelector))
            {
                // The model's items are cleared first, so the runtime list replaces them
                // completely instead of merging.
                SelectorModel.ClearSelectorInfos();
                NIType valueType = SelectorModel.ValueType;
                // Tracks whether the values run 0, 1, 2… in list order. Values 0, 2 mark the list
                // non-sequential; an empty list counts as sequential.
                int expectedValue = 0;
                bool valuesAreSequential = true;
                foreach (SelectorInfo selectorInfo in runtimeSelector.SelectorInfoItemsSource.ToSafeEnumerable<SelectorInfo>())
                {
                    var infoModel = RingSelectorInfoModel.Create(ElementCreateInfo.ForNew);
                    infoModel.Value = selectorInfo.Value;
                    infoModel.DisplayValue = selectorInfo.DisplayValue;
                    infoModel.ValueType = valueType;
                    infoModel.IsEnabled = true;
                    SelectorModel.AddSelectorInfo(infoModel);
                    if (valuesAreSequential)
                    {
                        // Once a gap is found, no more values are converted. Convert.ToInt32
                        // rounds doubles to the nearest integer, ties to even, so 0.4 counts as 0.
                        valuesAreSequential = Convert.ToInt32(selectorInfo.Value, CultureInfo.InvariantCulture) == expectedValue;
                    }

                    // The expected value advances for every item, matched or not.
                    expectedValue++;
                }

                (SelectorModel as RingSelectorModel).AllowNonSequentialValues = !valuesAreSequential;
                // The flag is cleared so the same runtime items are not copied back after a later
                // run.
                RuntimeAttachedProperties.SetLVSelectorsItemsAndValuesRefresh(runtimeSelector, false);
            }
        }

        /// <summary>
        /// Handle the state changed method of the TransactionNotificationResponder
        /// </summary>
        protected override void HandleStateChanged(object sender, TransactionEventArgs e)
        {
            // The base reacts first; the view value is updated only afterwards.
            base.HandleStateChanged(sender, e);

            // Responds only to collection, unload or custom changes whose transaction is tagged as
            // a selector item reorder, and skips HTML view models.
            if ((e.Reason == TransactionChangeReason.ChildElementCollectionChanged ||
                 e.Reason == TransactionChangeReason.ModelUnloaded ||
                 e.Reason == TransactionChangeReason.Custom) &&
                e.TransactionInfo.HasTag(typeof(SelectorInfoReorderTag)) &&
                !(this is IHtmlViewModel) // don't do this logic for the web target.
               )
            {
                var ringSelectorModel = (RingSelectorModel)Model;
                // After items are reordered, the model's current value is pushed to the view
                // again.
                UpdateViewValue(ringSelectorModel.Value);
            }
        }

        #endregion // LVSelectorViewModel overrides
    }
}
