namespace NationalInstruments.Controls.SourceModel
{
    using NationalInstruments.Controls.Design.Resources;
    using NationalInstruments.Core;
    using NationalInstruments.Controls.Runtime;
    using NationalInstruments.DataTypes;
    using NationalInstruments.DataManagement.SourceModel;
    using NationalInstruments.DynamicProperties;
    using NationalInstruments.PanelCommon.SourceModel;
    using NationalInstruments.Restricted;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SourceModel.Persistence;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Json;
    using System.Linq;
    using System.Windows.Controls;
    using System.Xml.Linq;

    /// <summary>
    /// Defines the device independent model logic that is needed in order for LabVIEW to generate valid VIs.
    /// </summary>
    public class LVTabControlModel : PanelLayoutControlModel, IProvidePropertyBindingBehavior, IConfigurationPaneControl, ICaptureSettings, IControlDataCaptureSource, IHtmlGeneratorProvider
    {
        /// <summary>
        /// Name of the XML element used to serialize this type.
        /// </summary>
        private const string ElementName = "TabControl";

        /// <summary>
        /// Defines the TabStripPlacement symbol.
        /// </summary>
        public static readonly PropertySymbol TabStripPlacementSymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(TabStripPlacementName, Dock.Top);

        /// <summary>
        /// Defines the InactiveForeground symbol.
        /// </summary>
        public static readonly PropertySymbol InactiveForegroundSymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(InactiveForegroundName, SMColors.NIBlack)
            .WithService<LVTabControlModel>(new HtmlPropertyGenerator("--ni-inactive-foreground-color", HtmlPropertySerializers.ColorToRgbaSerializer, HtmlAttributeLocation.InlineContainer))
            .WithService<LVTabControlModel>(new JsonPropertyGenerator("inactiveForeground", JsonPropertySerializers.ColorSerializer));

        /// <summary>
        /// Defines the HeaderForeground symbol.
        /// </summary>
        [Obsolete("Should use InactiveForegroundSymbol instead")]
        public static readonly PropertySymbol HeaderForegroundSymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(HeaderForegroundName, SMColors.NIBlack);

        /// <summary>
        /// Defines the InactiveBackground symbol.
        /// </summary>
        public static readonly PropertySymbol InactiveBackgroundSymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(InactiveBackgroundName, null, SMBrushPropertyExpressionSerializer.StaticInstance)
            .WithOverridableMetadata()
            .WithBrushKeyMetadata("background_dynamic", "background_pressed", "background_mouseOver", "background_indicator")
            .WithService<LVTabControlModel>(new HtmlPropertyGenerator("--ni-inactive-background", HtmlPropertySerializers.BrushSerializer, HtmlAttributeLocation.InlineContainer))
            .WithService<LVTabControlModel>(new JsonPropertyGenerator("inactiveBackground", JsonPropertySerializers.BrushSerializer));
        
        /// <summary>
        /// Defines the SelectedIndex symbol.
        /// </summary>
        public static readonly PropertySymbol SelectedIndexSymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(SelectedIndexName, 0);

        /// <summary>
        /// Symbol for the Tabs property.
        /// </summary>
        public static readonly PropertySymbol TabsSymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(TabsName);

        /// <summary>
        /// Defines the TabSelectorVisibility symbol.
        /// </summary>
        public static readonly PropertySymbol TabSelectorVisibilitySymbol = UIModel.ExposePropertySymbol<LVTabControlModel>(TabSelectorVisibilityName, SMVisibility.Visible);

        /// <summary>
        /// Name of the TabStripPlacement property.
        /// </summary>
        public const string TabStripPlacementName = "TabStripPlacement";

        /// <summary>
        /// Name of the Tabs property.
        /// </summary>
        public const string TabsName = "Tabs";

        /// <summary>
        /// Name of the TabSelectorVisibility property.
        /// </summary>
        public const string TabSelectorVisibilityName = "TabSelectorVisibility";

        /// <summary>
        /// Name of the InactiveBackground property.
        /// </summary>
        public const string InactiveBackgroundName = "InactiveBackground";

        /// <summary>
        /// Name of the InactiveForeground property.
        /// </summary>
        public const string InactiveForegroundName = "InactiveForeground";

        /// <summary>
        /// Name of the HeaderForeground property.
        /// </summary>
        [Obsolete("Should use InactiveForegroundName instead")]
        public const string HeaderForegroundName = "HeaderForeground";
        
        /// <summary>
        /// Name of the SelectedIndex property.
        /// </summary>
        public const string SelectedIndexName = "SelectedIndex";

        /// <summary>
        /// Initializes static members of the <see cref="LVTabControlModel"/> class.
        /// </summary>
        static LVTabControlModel()
        {
            // These overrides apply to this model type only and leave other VisualModel types
            // unchanged.
            VisualModel.BackgroundSymbol.OverrideDefaultValue<LVTabControlModel>(null);
            VisualModel.BackgroundSymbol.OverrideBrushKeyMetadata<LVTabControlModel>("brush04");
            // Only vertical resizing is allowed for this control.
            VisualModel.ControlResizeModeSymbol.OverrideDefaultValue<LVTabControlModel>(ControlResizeMode.VerticalOnly);
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(60f), typeof(LVTabControlModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(55f), typeof(LVTabControlModel));
        }

        /// <summary>
        /// Gets the model kind of the enclosed CLR control.
        /// </summary>
        /// <value>Returns the model kind of the enclosed CLR control.</value>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVTabControl";

        /// <summary>
        /// Initializes a new instance of the <see cref="LVTabControlModel"/> class.
        /// </summary>
        protected LVTabControlModel()
        {
            // Tabs holds only the components accepted by FilterComponent, which admits
            // LVTabItemModel alone.
            Tabs = new OwnerComponentSubsetCollection<LVTabItemModel>(this);
        }

        /// <summary>
        /// Gets the all tabs contained in the tab control.
        /// </summary>
        public OwnerComponentSubsetCollection<LVTabItemModel> Tabs { get; }

        /// <summary>
        /// Gets or sets TabStripPlacement symbol.
        /// </summary>
        public Dock TabStripPlacement
        {
            get { return ImmediateValueOrDefault<Dock>(TabStripPlacementSymbol); }
            set { SetOrReplaceImmediateValue(TabStripPlacementSymbol, value); }
        }
        
        /// <summary>
        /// Gets or sets the value for the InactiveBackground symbol.
        /// </summary>
        public SMBrush InactiveBackground
        {
            get { return ImmediateValueOrDefault<SMBrush>(InactiveBackgroundSymbol); }
            set { SetOrReplaceImmediateValue(InactiveBackgroundSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value for the InactiveForegroundSymbol symbol.
        /// </summary>
        public SMColor InactiveForeground
        {
            get { return ImmediateValueOrDefault<SMColor>(InactiveForegroundSymbol); }
            set { SetOrReplaceImmediateValue(InactiveForegroundSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the value for the HeaderForeground symbol.
        /// </summary>
        [Obsolete("Should use InactiveForeground property instead")]
        public SMColor HeaderForeground
        {
            // The obsolete property reads and writes InactiveForegroundSymbol, not
            // HeaderForegroundSymbol, so both names alias one stored value.
            get { return ImmediateValueOrDefault<SMColor>(InactiveForegroundSymbol); }
            set { SetOrReplaceImmediateValue(InactiveForegroundSymbol, value); }
        }
        
        /// <summary>
        /// Gets or sets the SelectedIndex property.
        /// </summary>
        public int SelectedIndex
        {
            get { return ImmediateValueOrDefault<int>(SelectedIndexSymbol); }
            set { SetOrReplaceImmediateValue(SelectedIndexSymbol, value); }
        }

        /// <summary>
        /// Performs tasks after a component is removed.
        /// </summary>
        /// <param name="component">Component being removed.</param>
        protected override void OnComponentRemoved(Element component)
        {
            base.OnComponentRemoved(component);

            if (component is LVTabItemModel)
            {
                // Keeps the selection within the remaining tabs after a tab is removed. Example: 3
                // tabs with 2 selected, removing one gives min(2, 1) = 1. When no tabs remain this
                // yields -1.
                SelectedIndex = Math.Min(SelectedIndex, Tabs.Count - 1);
            }
        }

        /// <inheritdoc cref="PanelLayoutControlModel.ControlDesignParts"/>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                return new[]
                {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                };
            }
        }

        /// <summary>
        /// Gets the default value for the named property.
        /// </summary>
        /// <param name="identifier">Symbol identifying the property.</param>
        /// <returns>Default value for the named property.</returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case TabStripPlacementName:
                    return Dock.Top;
                case InactiveForegroundName:
                // Both foreground names share one default, in line with the HeaderForeground
                // property aliasing InactiveForeground.
                case HeaderForegroundName:
                    return new SMColor(255, 0, 0, 0);
                case SelectedIndexName:
                    return 0;
                case TabSelectorVisibilityName:
                    return SMVisibility.Visible;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// Gets the property type for the named symbol.
        /// </summary>
        /// <param name="identifier">Symbol identifying the property.</param>
        /// <returns>Property type used for the symbol.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case TabStripPlacementName:
                    return typeof(Dock);
                case InactiveForegroundName:
                case HeaderForegroundName:
                    return typeof(SMColor);
                case SelectedIndexName:
                    return typeof(int);
                case TabSelectorVisibilityName:
                    return typeof(SMVisibility);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Create a new tab page and add it to a tabControl
        /// </summary>
        /// <param name="createInfo">Information to create a new LvTabItem object</param>
        /// <returns>A new tab page.</returns>
        public LVTabItemModel CreateTab(IElementCreateInfo createInfo)
        {
            // This only creates the tab; it is not added to this control.
            return LVTabItemModel.Create(createInfo);
        }

        /// <summary>
        /// Factory method. Creates and initializes an LVTabControlModel instance.
        /// </summary>
        /// 
        /// <param name="createInfo">IEelementCreateInfo containing the data for the LVTabControlModel.</param>
        /// 
        /// <returns>An initialized LVTabControlModel instance.</returns>
        /// 
        [XmlParserFactoryMethod(ElementName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static LVTabControlModel Create(IElementCreateInfo createInfo)
        {
            LVTabControlModel retVal = new LVTabControlModel();
            // The constructor is protected, so Create is how instances are made. Initialize must
            // run before the model is used.
            retVal.Initialize(createInfo);
            return retVal;
        }

        /// <summary>
        /// Gets the name of the element.
        /// These are the names that are used for serialization of the element
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // The name and namespace (the controls design namespace every other model uses)
                // must match the XmlParserFactoryMethod attribute on Create, so a saved element is
                // parsed back through that factory.
                return XName.Get(ElementName, "http://www.ni.com/Controls.LabVIEW.Design");
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the TabSelector.
        /// </summary>
        public SMVisibility TabSelectorVisibility
        {
            get
            {
                return ImmediateValueOrDefault<SMVisibility>(TabSelectorVisibilitySymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(TabSelectorVisibilitySymbol, value);
            }
        }
        #region Non-Browsable OverlayControl-Specific Attributes

        /// <summary>
        /// Gets or sets the active tab.
        /// </summary>
        public int ActiveTab { get; set; }

        #endregion

        #region Xaml Generation

        /// <inheritdoc cref="UIModel.XamlGenerationHelper" />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get { return LVTabControlXamlHelper.Singleton; }
        }

        /// <summary>
        /// Mix-In class which react on TabControl model specific logic on Attributes related
        /// to xaml generation. For context see comment in
        /// <see cref="XamlGenerationHelper.AttributeName" />.
        /// </summary>
        private sealed class LVTabControlXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>Singleton instance of the <see cref="LVTabControlXamlHelper" /> class.</summary>
            public static readonly LVTabControlXamlHelper Singleton = new LVTabControlXamlHelper();

            /// <inheritdoc cref="XamlGenerationHelper.ControlType" />
            public override Type ControlType
            {
                get { return GetControlType(); }
            }

            /// <inheritdoc cref="PanelControlXamlGenerationHelper.HasSkins"/>
            public override bool HasSkins
            {
                // There are no skins for this control.
                get { return false; }
            }

            /// <inheritdoc cref="XamlGenerationHelper.AttributeName" />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case TabStripPlacementName:
                    case TabSelectorVisibilityName:
                    case SelectedIndexName:
                    case HeaderForegroundName:
                        // These properties keep their own names as XAML attributes.
                        return DefaultAttributeName(propertyName);
                    case InactiveForegroundName:
                        // InactiveForeground is written to XAML under the HeaderForeground
                        // attribute name, so the runtime control receives it under the older name.
                        return HeaderForegroundName;
                }

                return base.AttributeName(model, propertyName);
            }

            /// <inheritdoc cref="PanelControlXamlGenerationHelper.GenerateAdditionalData"/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                var tabControlModel = (LVTabControlModel)model;

                // Specified xmlns as variable because CSharpSource needs it.
                var namespaceString = ReflectionHelpers.GetXmlnsFromType(typeof(RuntimeAttachedProperties));
                // The attribute name takes the form "RuntimeAttachedProperties.ActiveTab",
                // qualified by the xmlns of the type that declares it.
                var nameString = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", nameof(RuntimeAttachedProperties), RuntimeAttachedProperties.ActiveTabProperty.Name);
                // ActiveTab is a plain property, not a property symbol, so it is passed to the
                // runtime control only through this attached property.
                uiElement.AttributePropertyValues.Add(new NameWithNamespace(nameString, namespaceString), tabControlModel.ActiveTab);

                base.GenerateAdditionalData(model, uiElement, context);
            }
        }

        #endregion

        #region Tab Editing

        /// <summary>
        /// Finds a header name that no tab of this control uses yet.
        /// </summary>
        /// <returns>A free tab header name.</returns>
        private string NextTabName()
        {
            int suffix = 0;
            // The scan picks the lowest unused suffix. Example: with headers TabItem0 and TabItem2
            // present, this returns TabItem1. It checks every LVTabItemModel component, rechecking
            // all of them for each suffix tried.
            while (Components.OfType<LVTabItemModel>().Any(tabItem => tabItem.Header == "TabItem" + suffix.ToString()))
            {
                suffix++;
            }

            return "TabItem" + suffix.ToString();
        }

        /// <summary>
        /// Moves the tab at the given index one position up.
        /// </summary>
        /// <param name="index">Index of the tab to move.</param>
        /// <returns><c>true</c> if the tab was moved; otherwise, <c>false</c>.</returns>
        public bool MoveUp(int index)
        {
            return Move(index, index - 1);
        }

        /// <summary>
        /// Moves a tab from one position to another.
        /// </summary>
        /// <param name="oldIndex">Current index of the tab.</param>
        /// <param name="newIndex">Target index of the tab.</param>
        /// <returns><c>true</c> if the tab was moved; otherwise, <c>false</c>.</returns>
        public bool Move(int oldIndex, int newIndex)
        {
            // Negative indices, a no-op move or an index past the last tab return false without
            // opening a transaction. For example, MoveUp on the first tab gives newIndex -1 and
            // returns false.
            if (newIndex < 0 || oldIndex < 0 || oldIndex == newIndex || oldIndex >= Tabs.Count || newIndex >= Tabs.Count)
            {
                return false;
            }

            // When an interactive transaction is already owned, the move is recorded as NonUser;
            // otherwise it is recorded as a User transaction.
            var purpose = TransactionManager.InteractiveTransactionOwner != null ? TransactionPurpose.NonUser : TransactionPurpose.User;
            using (var transaction = TransactionManager.BeginTransaction($"Move TabItem from {oldIndex} to {newIndex}", purpose))
            {
                // The selected tab is held by reference so the selection stays on the same tab
                // rather than the same position. Example: A,B,C with A selected, moving 0 to 2
                // gives B,C,A and SelectedIndex becomes 2. This lookup needs SelectedIndex to be
                // within Tabs.
                LVTabItemModel selectedTab = Tabs[SelectedIndex];
                // This tag marks the transaction as a reordering of the collection.
                transaction.AddTag(new CollectionOrderingTag());
                // The tab is looked up in Children, while the guard above checks Tabs.Count. This
                // relies on tabs sitting at the same positions in both collections.
                var movedTab = (LVTabItemModel)Children.ElementAt(oldIndex);
                MoveComponent(newIndex, movedTab);
                SelectedIndex = Tabs.IndexOf(selectedTab);
                transaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// Moves the tab at the given index one position down.
        /// </summary>
        /// <param name="index">Index of the tab to move.</param>
        /// <returns><c>true</c> if the tab was moved; otherwise, <c>false</c>.</returns>
        public bool MoveDown(int index)
        {
            return Move(index, index + 1);
        }

        /// <summary>
        /// Creates a new tab with a free header name and inserts it at the given index.
        /// </summary>
        /// <param name="index">Index at which to insert the tab.</param>
        /// <returns><c>true</c> if the tab was added.</returns>
        public bool Add(int index)
        {
            // The new tab is created against this control's Host, so it belongs to the same host
            // as the control.
            LVTabItemModel tabItem = LVTabItemModel.Create(new ElementCreateInfo(Host));
            tabItem.Header = NextTabName();
            return Add(index, tabItem);
        }

        /// <summary>
        /// Inserts the given tab at the given index and selects it.
        /// </summary>
        /// <param name="index">Index at which to insert the tab.</param>
        /// <param name="tabItem">The tab to insert.</param>
        /// <returns><c>true</c> if the tab was added.</returns>
        public bool Add(int index, LVTabItemModel tabItem)
        {
            TransactionPurpose purpose;
            // The lock is held only to read the interactive owner and is released before the
            // transaction begins.
            using (AcquireModelReadLock())
            {
                purpose = TransactionManager.InteractiveTransactionOwner != null ? TransactionPurpose.NonUser : TransactionPurpose.User;
            }

            using (var transaction = TransactionManager.BeginTransaction("Add tab to tab control", purpose))
            {
                // The tab gets its panel before it is inserted, so it never appears in the control
                // without content. The panel is told not to get a label.
                CanvasModel panel = tabItem.CreatePanel(new ElementCreateInfo(Host));
                PanelLabel.SetShouldGetLabel(panel, false);
                tabItem.AddChild(panel);
                InsertChild(index, tabItem);
                // A newly added tab always becomes the selected one.
                SelectedIndex = index;
                transaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// Removes the tab at the given index.
        /// </summary>
        /// <param name="index">Index of the tab to remove.</param>
        /// <returns><c>true</c> if the tab was removed; otherwise, <c>false</c>.</returns>
        public bool Remove(int index)
        {
            return RemoveRange(index, 1);
        }

        /// <summary>
        /// Removes a range of tabs. At least one tab always remains.
        /// </summary>
        /// <param name="index">Index of the first tab to remove.</param>
        /// <param name="count">Number of tabs to remove.</param>
        /// <returns><c>true</c> if tabs were removed; otherwise, <c>false</c>.</returns>
        public bool RemoveRange(int index, int count)
        {
            bool removed = false;
            int tabCount = Tabs.Count;
            // The count is clipped so the range never runs past the last tab. Example: 4 tabs,
            // index 2, count 5 gives count = min(7, 4) - 2 = 2 and lastIndex 3.
            count = Math.Min(index + count, tabCount) - index;
            int lastIndex = index + count - 1;
            // The check tabCount - count > 0 keeps at least one tab. Asking to remove every tab
            // returns false and changes nothing. Example: 3 tabs, index 0, count 3 is rejected.
            if (index >= 0 && index < tabCount && tabCount - count > 0)
            {
                var purpose = TransactionManager.InteractiveTransactionOwner != null ? TransactionPurpose.NonUser : TransactionPurpose.User;
                using (var transaction = TransactionManager.BeginTransaction($"Remove TabItems {index} through {lastIndex}", purpose))
                {
                    // The selected tab is captured before any deletion, because each delete runs
                    // OnComponentRemoved, which clamps SelectedIndex to the shrinking count. The
                    // selection is then recomputed from this reference once the range is gone.
                    LVTabItemModel selectedTab = Tabs[SelectedIndex];
                    for (int i = index; i <= lastIndex; i++)
                    {
                        // Each deletion shifts the later tabs left, so the loop always deletes at
                        // the same index. Example: removing 1 through 3 from A,B,C,D,E deletes B,
                        // then C, then D, each time at index 1.
                        Tabs[index].Delete();
                    }

                    int newSelectedIndex = Tabs.IndexOf(selectedTab);
                    // If the selected tab survived, the selection follows it to its new position.
                    // If it was deleted, the tab just before the removed range is selected, or tab
                    // 0 when the range started at 0. Example: A,B,C,D,E with C selected, removing
                    // 1 through 3 leaves A,E and selects A (index 0).
                    SelectedIndex = newSelectedIndex < 0 ? Math.Max(0, index - 1) : newSelectedIndex;
                    transaction.Commit();
                }

                removed = true;
            }

            return removed;
        }

        /// <inheritdoc />
        public override bool FilterComponent(Element component)
        {
            // Only tab items count as components of this control, which is what fills Tabs.
            return component is LVTabItemModel;
        }

        #endregion

        #region Non-Public Instance Members

        /// <inheritdoc cref="UIModel.CreateModerator" />
        public PropertyTypeModerator CreateModerator()
        {
            // The moderator is built around SelectedIndex, which is also the default bindable
            // property.
            return new SimpleControlPropertyTypeModerator(this, SelectedIndexName);
        }

        /// <summary>
        /// Set FontSize on all tabs in this TabControl.
        /// </summary>
        /// <param name="fontSize">FontSize to set.</param>
        public override void SetFontSize(float fontSize)
        {
            base.SetFontSize(fontSize);
            // Font changes are applied to the control first, then to each tab.
            foreach (VisualModel tab in Tabs)
            {
                tab.SetFontSize(fontSize);
            }
        }

        /// <summary>
        /// Set FontFamily on all tabs in this TabControl.
        /// </summary>
        /// <param name="fontFamily">FontFamily to set.</param>
        public override void SetFontFamily(string fontFamily)
        {
            base.SetFontFamily(fontFamily);
            foreach (VisualModel tab in Tabs)
            {
                tab.SetFontFamily(fontFamily);
            }
        }

        /// <summary>
        /// Set FontStyle on all tabs in this TabControl.
        /// </summary>
        /// <param name="fontStyle">FontStyle to set.</param>
        /// <param name="mergeUnderlineAndStrikeout">When true, do not overwrite the current stylisticAlternates value if setting to Strikeout or Underline.</param>
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            base.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
            foreach (VisualModel tab in Tabs)
            {
                tab.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);
            }
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            IList<IDiagramEvent> events = base.SetupDiagramEvents();
            // The value-changed event is added after the base events.
            events.Add(new ValueChangedDiagramEvent(this));
            return events;
        }

        /// <inheritdoc />
        public override bool CanDescendantsProvideDiagramEvents => true;

        /// <inheritdoc />
        public override bool IsDescendantEventSupported(IDiagramEvent diagramEvent)
        {
            // Every descendant diagram event is accepted, with no filtering.
            return true;
        }

        /// <inheritdoc />
        public override ControlDesign FindControlDesign()
        {
            // A design found by ControlDesignHelpers takes precedence; the base lookup is the
            // fallback.
            return ControlDesignHelpers.FindControlDesign(this) ?? base.FindControlDesign();
        }

        /// <inheritdoc />
        protected override void OnPropertyTransacted(TransactionItem item)
        {
            base.OnPropertyTransacted(item);

            // TabIndex and IsTabStop set on the control are copied to every tab once the change is
            // transacted.
            if (item.PropertyName == "TabIndex")
            {
                foreach (var child in Tabs)
                {
                    child.TabIndex = TabIndex;
                }
            }
            else if (item.PropertyName == "IsTabStop")
            {
                foreach (var child in Tabs)
                {
                    child.IsTabStop = IsTabStop;
                }
            }
        }
        #endregion
        /// <inheritdoc cref="RunPanelControlModel.CanDescendantsProvideVisualModelReference"/>
        public override bool CanDescendantsProvideVisualModelReference => true;

        /// <inheritdoc cref="ICaptureSettings.CanBeCapturedAsSpecificItem"/>
        public bool CanBeCapturedAsSpecificItem => false;

        /// <inheritdoc cref="IControlDataCaptureSource.ControlsForCapture"/>
        public IEnumerable<VisualModel> ControlsForCapture => GetElementsToCapture(GetCurrentlyVisibleTab());

        /// <summary>
        /// Returns the currently visible tab.
        /// </summary>
        /// <returns>The currently visible tab.</returns>
        private Element GetCurrentlyVisibleTab()
        {
            // SelectedIndex is clamped into 0 through Count - 1 before indexing, so a -1 or stale
            // value still picks a tab. Example: SelectedIndex 5 with 3 tabs shows tab 2. At least
            // one tab must exist.
            var tabIndex = Math.Min(SelectedIndex, Tabs.Count - 1);
            tabIndex = Math.Max(tabIndex, 0);
            return Tabs[tabIndex];
        }

        /// <summary>
        /// Gets the elements to capture. If descendant child <see cref="VisualModel"/> is not
        /// <see cref="IControlDataCaptureSource"/>, include it in returned value.
        /// </summary>
        /// <param name="currentModel">The current model.</param>
        /// <returns>The elements to be captured.</returns>
        private static IEnumerable<VisualModel> GetElementsToCapture(Element currentModel)
        {
            // The walk does not descend into nested capture sources. Each of those contributes its
            // own ControlsForCapture instead, so a nested tab control adds only its visible tab's
            // contents.
            IEnumerable<VisualModel> descendants = currentModel.GetDescendantsBreadthFirst(m => !(m is IControlDataCaptureSource)).OfType<VisualModel>();
            foreach (var descendant in descendants)
            {
                if (descendant is IControlDataCaptureSource controlDataCaptureSource)
                {
                    foreach (var childDescendant in controlDataCaptureSource.ControlsForCapture)
                    {
                        yield return childDescendant;
                    }
                }
                else
                {
                    yield return descendant;
                }
            }
        }

        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(IDirectionalityBehavior))
            {
                // Directionality is limited to the control only.
                return new QueryResult<T>(DirectionalityBehavior.ControlOnly as T);
            }
            if (typeof(T) == typeof(ITypeDefinitionControlBehavior))
            {
                // Type definitions are disallowed for this control.
                return new QueryResult<T>(DisallowedTypeDefinitionControlBehavior.Instance as T);
            }
            if (typeof(T) == typeof(IUpdateBoundsFromHtmlBehavior))
            {
                return new QueryResult<T>(HtmlTabControlUpdateBoundsFromHtmlBehavior.Instance as T);
            }
            return base.QueryService<T>();
        }

        /// <summary>
        /// Gets the type of the control shown for this model.
        /// </summary>
        /// <returns>The control type.</returns>
        private static Type GetControlType()
        {
            return typeof(LVTabControl);
        }

        /// <inheritdoc cref="IHtmlGeneratorProvider.HtmlGenerator"/>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            get { return new LVTabControlHtmlGenerator(); }
        }

        /// <inheritdoc cref="ICaptureSettings.IncludeInCapture"/>
        bool ICaptureSettings.IncludeInCapture
        {
            // The interface property forwards to the base IncludeInCapture, so both refer to one
            // value.
            get { return base.IncludeInCapture; }
            set { base.IncludeInCapture = value; }
        }

        /// <summary>
        /// Control Bound update behavior when using the Html Generator.
        /// Updates the bounds of the control when it uses the flexible layout behavior.
        /// </summary>
        private sealed class HtmlTabControlUpdateBoundsFromHtmlBehavior : IUpdateBoundsFromHtmlBehavior
        {
            /// <summary>
            /// Lazy builds the single instance on first use; the private constructor prevents any
            /// other instance.
            /// </summary>
            private static readonly Lazy<HtmlTabControlUpdateBoundsFromHtmlBehavior> BoundsUpdateBehavior = new Lazy<HtmlTabControlUpdateBoundsFromHtmlBehavior>(() => new HtmlTabControlUpdateBoundsFromHtmlBehavior());

            /// <summary>
            /// Gets the singleton instance for the <see cref="HtmlTabControlUpdateBoundsFromHtmlBehavior"/> class.
            /// </summary>
            public static HtmlTabControlUpdateBoundsFromHtmlBehavior Instance
            {
                get { return BoundsUpdateBehavior.Value; }
            }

            /// <summary>
            /// Prevents a default instance of the <see cref="HtmlTabControlUpdateBoundsFromHtmlBehavior"/> class from being created.
            /// </summary>
            private HtmlTabControlUpdateBoundsFromHtmlBehavior()
            {
            }

            /// <inheritdoc cref="IUpdateBoundsFromHtmlBehavior.ApplyBoundsUpdateToModel"/>
            public void ApplyBoundsUpdateToModel(IViewElement viewElement, SMRect newBounds)
            {
                // Update the control bounds if the flexible layout behavior is used.
                if (((Element)viewElement).IsUsingFlexibleLayoutBehavior())
                {
                    // Only position and height come from the HTML layout; Width is left as the
                    // model has it. Bounds are updated only under flexible layout.
                    viewElement.Top = newBounds.Top;
                    viewElement.Left = newBounds.Left;
                    viewElement.Height = newBounds.Height;
                }
            }
        }

        /// <summary>
        /// <see cref="HtmlGenerator"/> specialization for <see cref="LVTabControl"/>.
        /// </summary>
        protected class LVTabControlHtmlGenerator : PanelLayoutControlHtmlGenerator
        {
            /// <summary>
            /// Gets the name of the json model kind.
            /// </summary>
            public override string JsonModelKind
            {
                get
                {
                    return "niTabControl";
                }
            }

            /// <summary>
            /// Gets the name of the HTML element.
            /// </summary>
            public override string HtmlElementName => "ni-tab-control";

            /// <inheritdoc cref="HtmlGenerator.GetReservedHtmlAttributeNames(UIModel)"/>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These attribute names are produced by this generator itself, including tabindex,
                // which is added only under EnforcedReadOnly.
                return base.GetReservedHtmlAttributeNames(model)
                    .Concat(new[] { "selected-index", "tab-strip-placement","tab-selector-hidden", "tabindex" });
            }

            /// <inheritdoc cref="HtmlGenerator.GenerateAdditionalData"/>
            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // Under the enforced read-only hint, tabindex 0 is added so the element can still
                // take keyboard focus.
                if (context.Hints == HtmlGenerationHints.EnforcedReadOnly)
                {
                    uiElement.AddHtmlAttribute("tabindex", JsonDataTypeSerializer.SerializeInt(0));
                }
            }

            /// <inheritdoc cref="HtmlGenerator.TryGenerateHtmlProperty"/>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    // Returning true marks Background as handled without writing anything. The tab
                    // colours come from the InactiveBackground generators instead.
                    case "Background":
                        return true;

                    case "MinHeight":
                        {
                            // MinHeight is emitted as a CSS custom property on the inline
                            // container, not as an element attribute.
                            context.AttributeLocation = HtmlAttributeLocation.InlineContainer;
                            context.AttributeName = "--ni-min-height";
                            context.AttributeValue = JsonModelDataTypeSerializer.SerializePositionString((float)propertyExpression.CurrentValue);
                            return true;
                        }

                    case SelectedIndexName:
                        return context.GenerateNumeric("selected-index", propertyExpression.CurrentValue, NITypes.Int32);

                    case TabStripPlacementName:
                        return TryGenerateTabStripPlacement(context, "tab-strip-placement", propertyExpression);

                    case TabSelectorVisibilityName:
                        // The attribute is true for any visibility other than Visible. Example:
                        // Collapsed emits tab-selector-hidden as true.
                        return context.GenerateBoolean("tab-selector-hidden", (SMVisibility)propertyExpression.CurrentValue != SMVisibility.Visible);

                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc cref="HtmlGenerator.TryGenerateJsonProperty"/>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    // As in HTML, Background produces no JSON property.
                    case "Background":
                        return true;

                    case "MinHeight":
                    {
                        context.AttributeName = "minHeight";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializePositionString((float)propertyExpression.CurrentValue);
                        return true;
                    }

                    case SelectedIndexName:
                        return context.GenerateNumeric("selectedIndex", propertyExpression.CurrentValue, NITypes.Int32);

                    case TabStripPlacementName:
                        return TryGenerateTabStripPlacement(context, "tabStripPlacement", propertyExpression);

                    case TabSelectorVisibilityName:
                        return context.GenerateBoolean("tabSelectorHidden", (SMVisibility)propertyExpression.CurrentValue != SMVisibility.Visible);

                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Tries to generate TabStripPlacement property.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="attributeName">Name of the attribute.</param>
            /// <param name="propertyExpression">The property expression.</param>
            /// <returns>
            ///   <c>true</c> if this instance generate variant the specified context; otherwise, <c>false</c>.
            /// </returns>
            private bool TryGenerateTabStripPlacement(IHtmlPropertyGenerationContext context, string attributeName, PropertyExpression propertyExpression)
            {
                context.AttributeName = attributeName;
                // Dock is serialized through the shared Dock serializer, so HTML and JSON carry
                // the same value.
                context.AttributeValue = JsonModelDataTypeSerializer.SerializeDock((Dock)propertyExpression.CurrentValue);

                return true;
            }
        }
    }

    /// <summary>
    /// Provides information to the public api code in Panel Runtime.
    /// </summary>
    [ExportModelPropertyInfo(typeof(LVTabControlModel))]
    public class LVTabControlPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc/>
        public PropertySymbol DefaultBindableProperty
        {
            // SelectedIndex is the property bound by default, and no property is excluded from
            // binding.
            get { return LVTabControlModel.SelectedIndexSymbol; }
        }

        /// <inheritdoc/>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
