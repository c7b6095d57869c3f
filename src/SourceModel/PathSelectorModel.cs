/*
 * Describes a path selector control for the panel designer. Path, browse, filter, interaction-mode
 * and text settings are stored as dynamic properties keyed by the static symbols at the bottom of
 * the class, which also report their runtime types and defaults. Input or output directionality is
 * derived from the interaction mode. One model feeds three nested helpers: an HTML/JSON generator
 * that writes the path and its display format, a XAML helper that maps properties to attributes
 * and builds file-dialog filter elements, and a moderator that limits binding of Path to path
 * types. Directionality and InteractionMode write through each other, so changing either one
 * changes both.
 */
namespace NationalInstruments.Controls.SourceModel
{
  public class PathSelectorModel : NationalInstruments.PanelCommon.SourceModel.PanelControlModel, IDirectionalControl, NationalInstruments.PanelCommon.SourceModel.IProvidePropertyBindingBehavior, IConfigurationPaneControl, ITextAlignmentModel, NationalInstruments.SourceModel.IHtmlGeneratorProvider
  {
    /// <summary>
    /// Matches the literal in the XmlParserFactoryMethod attribute on Create, so reading and
    /// writing use the same element name in the design namespace.
    /// </summary>
    private const string PathSelectorName = "PathSelector";
    public const string PathName = "Path";
    public const string InteractionModeName = "InteractionMode";
    internal const string BrowseOptionName = "BrowseOption";
    internal const string FilterName = "Filter";
    internal const string FilterLabelName = "FilterLabel";
    internal const string FilterPatternsName = "FilterPatterns";
    internal const string InitialDirectoryName = "InitialDirectory";
    internal const string BrowseDialogTitleName = "BrowseDialogTitle";
    public const string TextAlignmentName = "TextAlignment";
    public const string WrapTextName = "WrapText";

    public override string ControlProxyKind {get;} = "NationalInstruments.Controls.PathSelector";

    /// <summary>
    /// Protected so that instances come from Create, which runs Initialize before the model is
    /// used.
    /// </summary>
    protected PathSelectorModel()
    {
    }

    public override System.Xml.Linq.XName XmlElementName
    {
      get { return System.Xml.Linq.XName.Get(PathSelectorName, "http://www.ni.com/Controls.LabVIEW.Design"); }
    }

    /// <summary>
    /// Registered as the parser factory for the PathSelector element in the design namespace; it
    /// builds the model and initializes it from the create info.
    /// </summary>
    [NationalInstruments.SourceModel.Persistence.XmlParserFactoryMethod("PathSelector", "http://www.ni.com/Controls.LabVIEW.Design")]
    public static PathSelectorModel Create(NationalInstruments.SourceModel.IElementCreateInfo info)
    {
      var model = new PathSelectorModel();
      model.Initialize(info);
      return model;
    }

    /// <summary>
    /// Maps each property name to the CLR type stored for it. Path uses the runtime type of the NI
    /// path type. Names not listed here, such as WrapText, are resolved by the base class.
    /// </summary>
    public override System.Type GetPropertyType(NationalInstruments.DynamicProperties.PropertySymbol identifier)
    {
      switch (identifier.Name)
      {
        case PathName:
          return NationalInstruments.DataTypes.PFTypes.NITypeToRuntimeType(NationalInstruments.DataTypes.NITypes.Path);
        case BrowseOptionName:
          return typeof(BrowseOption);
        case FilterName:
          return typeof(string);
        case FilterLabelName:
          return typeof(string);
        case FilterPatternsName:
          return typeof(string);
        case InitialDirectoryName:
          return typeof(string);
        case InteractionModeName:
          return typeof(PathSelectorInteractionModes);
        case BrowseDialogTitleName:
          return typeof(string);
        case TextAlignmentName:
          return typeof(NationalInstruments.Core.SMTextAlignment);
        default:
          return base.GetPropertyType(identifier);
      }
    }

    /// <summary>
    /// These defaults have to agree with the defaults given to the matching symbols at the bottom
    /// of the class, such as ExistingFile and the three-flag interaction mode. Names not listed
    /// fall through to the base class.
    /// </summary>
    public override object DefaultValue(NationalInstruments.DynamicProperties.PropertySymbol identifier)
    {
      switch (identifier.Name)
      {
        case PathName:
          return null;
        case BrowseOptionName:
          return BrowseOption.ExistingFile;
        case FilterName:
          return null;
        case FilterLabelName:
          return null;
        case InitialDirectoryName:
          return null;
        case InteractionModeName:
          // An editable path plus the browse and not-a-path buttons, which the Directionality
          // getter reads as Input.
          return PathSelectorInteractionModes.EditPath | PathSelectorInteractionModes.BrowseButton | PathSelectorInteractionModes.NotAPathButton;
        case BrowseDialogTitleName:
          return null;
        default:
          return base.DefaultValue(identifier);
      }
    }

    public NationalInstruments.DataValues.NIPath Path
    {
      get { return ImmediateValueOrDefault<NationalInstruments.DataValues.NIPath>(PathSymbol); }
      set { SetOrReplaceImmediateValue(PathSymbol, value); }
    }

    public string Filter
    {
      get { return ImmediateValueOrDefault<string>(FilterSymbol); }
      set { SetOrReplaceImmediateValue(FilterSymbol, value); }
    }

    public string FilterLabel
    {
      get { return ImmediateValueOrDefault<string>(FilterLabelSymbol); }
      set { SetOrReplaceImmediateValue(FilterLabelSymbol, value); }
    }

    /// <summary>
    /// When Filter is set and the patterns toggle is on, the getter ignores the stored
    /// FilterPatterns value and returns patterns formatted from Filter.
    /// </summary>
    public string FilterPatterns
    {
      get
      {
        if (IsSet(FilterSymbol) && NationalInstruments.Restricted.FeatureToggles.ControlsDesignFeatureToggles.IsPathSelectorPatternsEnabled)
        {
          return NationalInstruments.Controls.SourceModel.Mutation.PathSelectorFilterToPatternsMutation.FormatFilterAsPatterns(Filter);
        }
        return ImmediateValueOrDefault<string>(FilterPatternsSymbol);
      }
      set
      {
        // Filter must be cleared here. Otherwise the getter would keep preferring the
        // Filter-derived text, and the value written here would not be read back.
        ClearProperty(FilterSymbol);
        SetOrReplaceImmediateValue(FilterPatternsSymbol, value);
      }
    }

    public string InitialDirectory
    {
      get { return ImmediateValueOrDefault<string>(InitialDirectorySymbol); }
      set { SetOrReplaceImmediateValue(InitialDirectorySymbol, value); }
    }

    public BrowseOption BrowseOptions
    {
      get { return ImmediateValueOrDefault<BrowseOption>(BrowseOptionSymbol); }
      set { SetOrReplaceImmediateValue(BrowseOptionSymbol, value); }
    }

    public PathSelectorInteractionModes InteractionMode
    {
      get { return ImmediateValueOrDefault<PathSelectorInteractionModes>(InteractionModeSymbol); }
      set
      {
        // Directionality is computed from InteractionMode, so the old value is captured before the
        // write. A change for Directionality is enlisted only when the mode crosses the ReadOnly
        // boundary. For example, EditPath|BrowseButton to ReadOnly turns Input into Output and
        // enlists a change, while EditPath to BrowseButton stays Input and enlists nothing.
        Directionality oldDirectionality = Directionality;
        SetOrReplaceImmediateValue(InteractionModeSymbol, value);
        if (oldDirectionality != Directionality)
        {
          NationalInstruments.SourceModel.TransactionRecruiterExtensions.EnlistPropertyChanged(TransactionRecruiter, this, IDirectionalControlConstants.DirectionalityName);
        }
      }
    }

    public string BrowseDialogTitle
    {
      get { return ImmediateValueOrDefault<string>(BrowseDialogTitleSymbol); }
      set { SetOrReplaceImmediateValue(BrowseDialogTitleSymbol, value); }
    }

    public NationalInstruments.Core.SMTextAlignment TextAlignment
    {
      get { return ImmediateValueOrDefault<NationalInstruments.Core.SMTextAlignment>(TextAlignmentSymbol); }
      set { SetOrReplaceImmediateValue(TextAlignmentSymbol, value); }
    }

    public bool WrapText
    {
      get { return ImmediateValueOrDefault<bool>(WrapTextSymbol); }
      set { SetOrReplaceImmediateValue(WrapTextSymbol, value); }
    }

    public bool SupportsTextAlignment
    {
      get { return true; }
    }

    /// <summary>
    /// Only the exact ReadOnly mode counts as Output. Every other flag combination, even one with
    /// only BrowseButton, is Input.
    /// </summary>
    public Directionality Directionality
    {
      get
      {
        if (InteractionMode != PathSelectorInteractionModes.ReadOnly)
        {
          return Directionality.Input;
        }
        return Directionality.Output;
      }
      // Input restores the default three-flag mode and Output sets ReadOnly. Both go through the
      // InteractionMode setter, so the Directionality change is enlisted there. Any other value
      // leaves the mode unchanged.
      set
      {
        if (value == Directionality.Input)
        {
          InteractionMode = PathSelectorInteractionModes.EditPath | PathSelectorInteractionModes.BrowseButton | PathSelectorInteractionModes.NotAPathButton;
          return;
        }
        if (value == Directionality.Output)
        {
          InteractionMode = PathSelectorInteractionModes.ReadOnly;
        }
      }
    }

    /// <summary>
    /// Returns a moderator that restricts which data types may be bound to Path.
    /// </summary>
    public NationalInstruments.PanelCommon.SourceModel.PropertyTypeModerator CreateModerator()
    {
      return new PathModerator(this);
    }

    /// <summary>
    /// Returns the PathSelector control type whatever property or type is passed in.
    /// </summary>
    public System.Type GetControlTypeInCategory(NationalInstruments.DynamicProperties.PropertySymbol propertyName, NationalInstruments.DataTypes.NIType propertyType)
    {
      return typeof(PathSelector);
    }

    /// <summary>
    /// The kind string follows directionality; for example, a ReadOnly selector yields DomainName +
    /// ":PathIndicator".
    /// </summary>
    public override string SpecificKind
    {
      get
      {
        switch (Directionality)
        {
          case Directionality.Input:
            return DomainName + ":PathControl";
          case Directionality.Output:
            return DomainName + ":PathIndicator";
          default:
            return string.Empty;
        }
      }
    }

    /// <summary>
    /// For ISearchable, reuses the first searchable the base provides or else creates a default
    /// one. SearchType is filled only when it is still null, so a type already set is kept, and the
    /// filled value is the control kind even for indicators. Other services pass straight to the
    /// base.
    /// </summary>
    public override NationalInstruments.Core.QueryResult<T> QueryService<T>()
    {
      if (typeof(T) == typeof(ISearchable))
      {
        ISearchable searchable = base.QueryService<ISearchable>().FirstOrDefault();
        if (searchable == null)
        {
          searchable = new DefaultSearchableService(this);
        }
        searchable.SearchType = searchable.SearchType ?? DomainName + ":PathControl";
        return new NationalInstruments.Core.QueryResult<T>(searchable as T);
      }
      return base.QueryService<T>();
    }

    /// <summary>
    /// Appends a value-changed diagram event to the list built by the base class.
    /// </summary>
    protected override System.Collections.Generic.IList<NationalInstruments.SourceModel.IDiagramEvent> SetupDiagramEvents()
    {
      System.Collections.Generic.IList<NationalInstruments.SourceModel.IDiagramEvent> diagramEvents = base.SetupDiagramEvents();
      diagramEvents.Add(new NationalInstruments.PanelCommon.SourceModel.ValueChangedDiagramEvent(this));
      return diagramEvents;
    }

    /// <summary>
    /// Splits a semicolon-separated filter into extensions. Whitespace-only entries are dropped,
    /// and each remaining entry is trimmed and loses a leading "*.". For example, "*.txt;
    /// *.csv;;log" gives txt, csv and log. The input must not be null because Split is called on it
    /// directly; the XAML helper calls this only after an IsNullOrEmpty check.
    /// </summary>
    internal static System.Collections.Generic.IEnumerable<string> ParseFilterExtensions(string inputString)
    {
      string[] parts = inputString.Split(new char[] { ';' });
      var extensions = new System.Collections.ObjectModel.Collection<string>();
      foreach (string part in parts)
      {
        if (!string.IsNullOrWhiteSpace(part))
        {
          string trimmed = part.Trim();
          // The ordinal comparison does not depend on culture. Entries such as "log" or "*" do not
          // start with "*." and are kept as written.
          if (trimmed.StartsWith("*.", System.StringComparison.Ordinal))
          {
            extensions.Add(trimmed.Substring(2));
          }
          else
          {
            extensions.Add(trimmed);
          }
        }
      }
      return extensions;
    }

    /// <summary>
    /// Explicit interface implementation; a new generator is returned on every access.
    /// </summary>
    NationalInstruments.SourceModel.HtmlGenerator NationalInstruments.SourceModel.IHtmlGeneratorProvider.HtmlGenerator
    {
      get { return new PathSelectorHtmlGenerator(); }
    }

    /// <summary>
    /// Lists the styleable parts offered in the designer; of these, only the content placeholder is
    /// marked optional.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<PartInformation> ControlDesignParts
    {
      get
      {
        return new PartInformation[]
        {
          new PartInformation(StringRenderProperties.TextBoxBackgroundImageProperty, NationalInstruments.Controls.Design.Resources.LocalizedStrings.StringRenderProperties_TextBoxBackgroundImageName),
          new PartInformation(StringRenderProperties.NotAPathButtonBackgroundImageProperty, NationalInstruments.Controls.Design.Resources.LocalizedStrings.StringRenderProperties_NoAPathButtonBackgroundImageNam),
          new PartInformation(StringRenderProperties.BrowseButtonBackgroundImageProperty, NationalInstruments.Controls.Design.Resources.LocalizedStrings.StringRenderProperties_BrowseButtonBackgroundImageName),
          new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, NationalInstruments.Controls.Design.Resources.LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.Optional | PartBehaviors.ContentPlaceholder)
        };
      }
    }

    /// <summary>
    /// A new helper is returned on every access.
    /// </summary>
    public override NationalInstruments.SourceModel.XamlGenerationHelper XamlGenerationHelper
    {
      get { return new PathSelectorXamlHelper(); }
    }

    private static System.Type GetControlType()
    {
      return typeof(PathSelector);
    }

    /// <summary>
    /// Path is exposed with a null default and a serializer for non-value expressions.
    /// </summary>
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol PathSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("Path", null, NationalInstruments.SourceModel.NonValueExpressionSerializer.StaticInstance);
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol BrowseOptionSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("BrowseOption", BrowseOption.ExistingFile);
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol FilterSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("Filter", null);
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol FilterLabelSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("FilterLabel", null);
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol FilterPatternsSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("FilterPatterns", null);
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol InitialDirectorySymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("InitialDirectory", null);
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol InteractionModeSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("InteractionMode", PathSelectorInteractionModes.EditPath | PathSelectorInteractionModes.BrowseButton | PathSelectorInteractionModes.NotAPathButton);
    /// <summary>
    /// The dialog title symbol is wrapped as a localizable property expression.
    /// </summary>
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol BrowseDialogTitleSymbol = NationalInstruments.SourceModel.ElementLocalizationHelpers.AsLocalizablePropertyExpression(NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("BrowseDialogTitle", null), typeof(PathSelectorModel));
    /// <summary>
    /// Text alignment carries two HTML generators, one for flexbox alignment and one for plain
    /// alignment, plus a JSON generator, all attached as services on the symbol.
    /// </summary>
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol TextAlignmentSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("TextAlignment", NationalInstruments.Core.SMTextAlignment.Left)
      .WithService<PathSelectorModel>(NationalInstruments.SourceModel.HtmlPropertyGenerators.TextAlignmentAsFlexboxAlignmentGenerator)
      .WithService<PathSelectorModel>(NationalInstruments.SourceModel.HtmlPropertyGenerators.TextAlignmentGenerator)
      .WithService<PathSelectorModel>(NationalInstruments.SourceModel.JsonPropertyGenerators.TextAlignmentGenerator);
    /// <summary>
    /// Text wraps by default; the XAML helper turns this flag into a TextWrapping value.
    /// </summary>
    public static readonly NationalInstruments.DynamicProperties.PropertySymbol WrapTextSymbol = NationalInstruments.SourceModel.UIModel.ExposePropertySymbol<PathSelectorModel>("WrapText", true);

    /// <summary>
    /// Writes the control as an ni-path-selector element or an niPathSelector JSON model. It
    /// handles the Path value and the path display format itself and leaves other properties to the
    /// base generator.
    /// </summary>
    protected class PathSelectorHtmlGenerator : NationalInstruments.PanelCommon.SourceModel.PanelControlHtmlGenerator
    {
      public override string JsonModelKind
      {
        get { return "niPathSelector"; }
      }

      public override string HtmlElementName
      {
        get { return "ni-path-selector"; }
      }

      /// <summary>
      /// Adds format, path and popup-enabled to the base reserved names; these are the attributes
      /// this generator writes itself.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<string> GetReservedHtmlAttributeNames(NationalInstruments.SourceModel.UIModel model)
      {
        return System.Linq.Enumerable.Concat(base.GetReservedHtmlAttributeNames(model), new string[] { "format", "path", "popup-enabled" });
      }

      protected override bool TryGenerateHtmlProperty(string propertyName, NationalInstruments.SourceModel.PropertyExpression propertyExpression, NationalInstruments.SourceModel.HtmlPropertyGenerationContext context)
      {
        var pathSelectorModel = (PathSelectorModel)context.ControlModel;
        if (propertyName == PathName)
        {
          // If the model has a default value provider with a non-null DefaultValue, that value is
          // written instead of the expression's current value. Otherwise the current value is
          // serialized.
          var path = (NationalInstruments.DataValues.NIPath)(NationalInstruments.PanelCommon.SourceModel.CreateDefaultValueProviderExtensions.GetDefaultValueProvider(pathSelectorModel)?.DefaultValue ?? propertyExpression.CurrentValue);
          context.AttributeName = "path";
          context.AttributeValue = NationalInstruments.SourceModel.JsonDataTypeSerializer.SerializePath(path);
          return true;
        }
        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
      }

      protected override bool TryGenerateJsonProperty(string propertyName, NationalInstruments.SourceModel.PropertyExpression propertyExpression, NationalInstruments.SourceModel.JsonPropertyGenerationContext context)
      {
        // Unlike the HTML path, the JSON path always serializes the expression's current value.
        if (propertyName == PathName)
        {
          context.AttributeName = "path";
          context.AttributeValue = NationalInstruments.SourceModel.JsonDataTypeSerializer.SerializePath((NationalInstruments.DataValues.NIPath)propertyExpression.CurrentValue);
          return true;
        }
        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
      }

      public override void GenerateAdditionalData(NationalInstruments.SourceModel.UIModel model, NationalInstruments.SourceModel.TypelessHtmlElement uiElement, NationalInstruments.SourceModel.IHtmlGenerationContext context)
      {
        base.GenerateAdditionalData(model, uiElement, context);
        // The format comes from the display formatter of the model's target, serialized as JSON.
        System.Json.JsonValue format = NationalInstruments.PanelCommon.SourceModel.JsonModelDataTypeSerializer.SerializePathFormat(NationalInstruments.MocCommon.Core.PathTargetHelper.GetTargetDisplayFormatter(model));
        // With the HTML-attributes hint, format and popup-enabled are written as attributes, with
        // popup set to true. Otherwise they are written as JSON properties named format and
        // popupEnabled, with false.
        if (NationalInstruments.SourceModel.HtmlGenerationHintsExtensions.AreFlagsSet(context.Hints, NationalInstruments.SourceModel.HtmlGenerationHints.GenerateHtmlAttributes))
        {
          uiElement.AddHtmlAttribute("format", format);
          uiElement.AddHtmlAttribute("popup-enabled", (System.Json.JsonValue)true);
          return;
        }
        uiElement.AddJsonProperty("format", format);
        uiElement.AddJsonProperty("popupEnabled", (System.Json.JsonValue)false);
      }
    }

    /// <summary>
    /// Produces designer XAML. It maps properties to attribute names, adjusts the interaction mode
    /// for palette previews and converts WrapText. It also appends a path parser and a list of
    /// file-dialog filters.
    /// </summary>
    protected internal class PathSelectorXamlHelper : NationalInstruments.PanelCommon.SourceModel.PanelControlXamlGenerationHelper
    {
      private const string FileDialogFilterName = "FileDialogFilter";

      private static readonly NationalInstruments.SourceModel.NameWithNamespace _labelName = new NationalInstruments.SourceModel.NameWithNamespace("Label", string.Empty);
      private static readonly NationalInstruments.SourceModel.NameWithNamespace _patternsName = new NationalInstruments.SourceModel.NameWithNamespace("Patterns", string.Empty);

      public override bool HasSkins
      {
        get { return false; }
      }

      /// <summary>
      /// The listed properties keep their default attribute name, and BrowseDialogTitle is written
      /// as Prompt. The filter properties and any other names go to the base class.
      /// </summary>
      public override NationalInstruments.SourceModel.NameWithNamespace AttributeName(NationalInstruments.SourceModel.UIModel model, NationalInstruments.DynamicProperties.PropertySymbol propertyName)
      {
        switch (propertyName.Name)
        {
          case PathName:
          case BrowseOptionName:
          case InitialDirectoryName:
          case InteractionModeName:
          case TextAlignmentName:
          case WrapTextName:
            return this.DefaultAttributeName(propertyName);
          case BrowseDialogTitleName:
            return new NationalInstruments.SourceModel.NameWithNamespace("Prompt", string.Empty);
          default:
            return base.AttributeName(model, propertyName);
        }
      }

      public override void VisitProperty(NationalInstruments.SourceModel.UIModel model, NationalInstruments.DynamicProperties.PropertySymbol propertySymbol, NationalInstruments.SourceModel.PropertyExpression propertyValue, NationalInstruments.SourceModel.TypelessXamlElement uiElement, NationalInstruments.SourceModel.XamlGenerationContext context)
      {
        var pathSelectorModel = model as PathSelectorModel;
        switch (propertySymbol.Name)
        {
          case InteractionModeName:
            var interactionMode = (PathSelectorInteractionModes)propertyValue.CurrentValue;
            // Applies only when the hints equal exactly DesignTime plus PaletteRendering. A
            // ReadOnly selector is then drawn with the browse and not-a-path buttons and flagged
            // to render as an indicator, and the early return skips the base visit for this
            // property.
            if (context.Hints == (NationalInstruments.SourceModel.XamlGeneratingHints.DesignTime | NationalInstruments.SourceModel.XamlGeneratingHints.PaletteRendering) && interactionMode == PathSelectorInteractionModes.ReadOnly)
            {
              uiElement.AttributePropertyValues.Add(this.DefaultAttributeName(propertySymbol), PathSelectorInteractionModes.BrowseButton | PathSelectorInteractionModes.NotAPathButton);
              uiElement.AttributePropertyValues.Add(new NationalInstruments.SourceModel.NameWithNamespace("ViewAppearance.RenderIndicator", NationalInstruments.Core.ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))), true);
              return;
            }
            break;
          case WrapTextName:
            // True becomes Wrap and false becomes NoWrap. The result is written as TextWrapping in
            // the element's namespace instead of the raw flag, and the base visit is skipped.
            System.Windows.TextWrapping textWrapping = pathSelectorModel.WrapText ? System.Windows.TextWrapping.Wrap : System.Windows.TextWrapping.NoWrap;
            uiElement.AttributePropertyValues.Add(new NationalInstruments.SourceModel.NameWithNamespace("TextWrapping", uiElement.ParsedType.Namespace), textWrapping);
            return;
        }
        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
      }

      /// <summary>
      /// After the base data, adds a PathParser attribute holding the target's parser converted to
      /// text with the invariant culture, then adds the file filters.
      /// </summary>
      public override void GenerateAdditionalData(NationalInstruments.SourceModel.UIModel model, NationalInstruments.SourceModel.TypelessXamlElement uiElement, NationalInstruments.SourceModel.XamlGenerationContext context)
      {
        base.GenerateAdditionalData(model, uiElement, context);
        NationalInstruments.Core.IPathParser pathParser = NationalInstruments.Core.PathParserFactory.CreateOrGetPathParser(NationalInstruments.MocCommon.Core.PathTargetHelper.GetTargetDisplayFormatter(model));
        var converter = new NationalInstruments.Core.PathParserConverter();
        string pathParserText = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, pathParser);
        uiElement.AttributePropertyValues.Add(new NationalInstruments.SourceModel.NameWithNamespace("PathParser", string.Empty), pathParserText);
        AddFileFilter(model, uiElement);
      }

      public override System.Type ControlType
      {
        get { return GetControlType(); }
      }

      /// <summary>
      /// Builds the Filters list in order. The custom filter comes first, only when one was
      /// produced, and the All Files filter is always last.
      /// </summary>
      private void AddFileFilter(NationalInstruments.SourceModel.UIModel model, NationalInstruments.SourceModel.TypelessXamlElement uiElement)
      {
        var pathSelectorModel = (PathSelectorModel)model;
        var filters = new System.Collections.Generic.List<NationalInstruments.SourceModel.TypelessXamlElement>();
        NationalInstruments.SourceModel.TypelessXamlElement customFilter;
        if (TryCreateCustomFileFilter(pathSelectorModel, uiElement, out customFilter))
        {
          filters.Add(customFilter);
        }
        NationalInstruments.SourceModel.TypelessXamlElement allFilesFilter = CreateAllFilesFilter(uiElement);
        filters.Add(allFilesFilter);
        uiElement.ElementPropertyValues.Add(new NationalInstruments.SourceModel.NameWithNamespace("Filters", uiElement.ParsedType.Namespace), filters);
      }

      /// <summary>
      /// With the patterns toggle on, writes Patterns="*.*"; with it off, writes Extensions="*".
      /// Both get the localized All Files label.
      /// </summary>
      private NationalInstruments.SourceModel.TypelessXamlElement CreateAllFilesFilter(NationalInstruments.SourceModel.TypelessXamlElement uiElement)
      {
        NationalInstruments.SourceModel.NameWithNamespace attributeName = _patternsName;
        string attributeValue = "*.*";
        if (!NationalInstruments.Restricted.FeatureToggles.ControlsDesignFeatureToggles.IsPathSelectorPatternsEnabled)
        {
          attributeName = new NationalInstruments.SourceModel.NameWithNamespace("Extensions", string.Empty);
          attributeValue = "*";
        }
        NationalInstruments.SourceModel.TypelessXamlElement filter = CreateFileDialogFilter(uiElement);
        filter.AttributePropertyValues.Add(attributeName, attributeValue);
        filter.AttributePropertyValues.Add(_labelName, NationalInstruments.PlatformFramework.Resources.LocalizedStrings.NativeFileDialog_AllFilesPatternLabel);
        return filter;
      }

      /// <summary>
      /// Returns false with a null filter when none of FilterPatterns, FilterLabel or Filter is
      /// set. Otherwise it creates the element and adds patterns (toggle on) or parsed extensions
      /// (toggle off), plus the label. It returns true if at least one attribute was added, and the
      /// caller drops a filter that got none.
      /// </summary>
      private bool TryCreateCustomFileFilter(PathSelectorModel pathSelectorModel, NationalInstruments.SourceModel.TypelessXamlElement uiElement, out NationalInstruments.SourceModel.TypelessXamlElement customFilter)
      {
        bool created = false;
        if (!pathSelectorModel.IsSet(FilterPatternsSymbol) && !pathSelectorModel.IsSet(FilterLabelSymbol) && !pathSelectorModel.IsSet(FilterSymbol))
        {
          customFilter = null;
          return created;
        }
        customFilter = CreateFileDialogFilter(uiElement);
        if (NationalInstruments.Restricted.FeatureToggles.ControlsDesignFeatureToggles.IsPathSelectorPatternsEnabled)
        {
          // FilterPatterns may come from Filter through its getter, so a set Filter still yields
          // patterns here.
          if (!string.IsNullOrEmpty(pathSelectorModel.FilterPatterns))
          {
            customFilter.AttributePropertyValues.Add(_patternsName, pathSelectorModel.FilterPatterns);
            created = true;
          }
        }
        else if (!string.IsNullOrEmpty(pathSelectorModel.Filter))
        {
          var extensionsName = new NationalInstruments.SourceModel.NameWithNamespace("Extensions", string.Empty);
          System.Collections.Generic.IEnumerable<string> extensions = ParseFilterExtensions(pathSelectorModel.Filter);
          // Extensions are joined with the invariant list separator, a comma, so "*.txt;*.csv"
          // becomes "txt,csv".
          string extensionsText = string.Join(System.Globalization.CultureInfo.InvariantCulture.TextInfo.ListSeparator, extensions);
          customFilter.AttributePropertyValues.Add(extensionsName, extensionsText);
          created = true;
        }
        // The label is added in either toggle mode, and a label alone is enough for the filter to
        // count as created.
        if (!string.IsNullOrEmpty(pathSelectorModel.FilterLabel))
        {
          customFilter.AttributePropertyValues.Add(_labelName, pathSelectorModel.FilterLabel);
          created = true;
        }
        return created;
      }

      /// <summary>
      /// Each filter is a FileDialogFilter element in the same namespace as the selector element.
      /// </summary>
      private NationalInstruments.SourceModel.TypelessXamlElement CreateFileDialogFilter(NationalInstruments.SourceModel.TypelessXamlElement uiElement)
      {
        return new NationalInstruments.SourceModel.TypelessXamlElement(new NationalInstruments.SourceModel.NameWithNamespace(FileDialogFilterName, uiElement.ParsedType.Namespace));
      }
    }

    /// <summary>
    /// Governs binding types for the selector. Only the Path property is checked, and it accepts
    /// path data types alone.
    /// </summary>
    private sealed class PathModerator : NationalInstruments.PanelCommon.SourceModel.PropertyTypeModerator
    {
      public PathModerator(PathSelectorModel pathSelectorModel)
        : base(pathSelectorModel)
      {
      }

      public override string DefaultProperty
      {
        get { return PathName; }
      }

      /// <summary>
      /// The default binding is to the NI path type.
      /// </summary>
      protected override NationalInstruments.CommonModel.PropertyBindingBehavior DefaultPropertyBindingBehavior
      {
        get { return new NationalInstruments.CommonModel.PropertyBindingBehavior(NationalInstruments.DataTypes.NITypes.Path, false); }
      }

      /// <summary>
      /// Path accepts a behavior only when its data type is a path type. Other properties report
      /// NotApplicable, so this moderator does not decide their compatibility.
      /// </summary>
      protected override NationalInstruments.CommonModel.PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, NationalInstruments.CommonModel.PropertyBindingBehavior newBehavior)
      {
        if (propertyName == DefaultProperty)
        {
          return new NationalInstruments.CommonModel.PropertyTypeCompatibilityResult(NationalInstruments.DataTypes.NITypes.IsPath(newBehavior.DataType) ? NationalInstruments.CommonModel.PropertyTypeCompatibility.Compatible : NationalInstruments.CommonModel.PropertyTypeCompatibility.Incompatible);
        }
        return new NationalInstruments.CommonModel.PropertyTypeCompatibilityResult(NationalInstruments.CommonModel.PropertyTypeCompatibility.NotApplicable);
      }
    }
  }
}
