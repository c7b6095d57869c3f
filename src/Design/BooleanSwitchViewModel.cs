using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.RuntimeSerialization;
using System;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
	[Foundation.PreserveAttribute(AllMembers = true)]
	public class BooleanSwitchViewModel : BooleanContentButtonViewModel
	{
		/// <summary>
		/// Constructor for the BooleanSwitchViewModel.
		/// </summary>
		/// <param name="model">The BooleanSwitchModel that this view model represents.</param>
		public BooleanSwitchViewModel(BooleanSwitchModel model) : base(model)
		{
		}

		#region Properties

		/// <summary>
		/// Gets the URI to the foreground model representation for this control.
		/// </summary>
		protected override ResourceUri ForegroundUri
		{
			get
			{
				BooleanSwitchModel switchModel = this.Model as BooleanSwitchModel;

				// Only slide switches have separate resources per orientation. Unknown shapes fall
				// back to the slide switch, which matches CreatePlatformView.
				switch (switchModel.Shape)
				{
					case SwitchShape.RoundSwitch:
						return new ResourceUri(typeof(BooleanSwitchViewModel), "Resources/FrontPanel/NeutralRoundSwitch");
					case SwitchShape.PowerButton:
						return new ResourceUri(typeof(BooleanSwitchViewModel), "Resources/FrontPanel/NeutralPowerButton");
					case SwitchShape.SlideSwitch:
					default:
						if (switchModel.Orientation == SMOrientation.Horizontal)
						{
							return new ResourceUri(typeof(BooleanSwitchViewModel), "Resources/FrontPanel/NeutralHorizontalSliderSwitch");
						}
						else
						{
							return new ResourceUri(typeof(BooleanSwitchViewModel), "Resources/FrontPanel/NeutralSliderSwitch");
						}
				}
			}
		}

		/// <summary>
		/// Returns the model associated with this view model. 
		/// </summary>
		private BooleanSwitchModel SwitchModel
		{
			get
			{
				return (BooleanSwitchModel)this.Model;
			}
		}

		/// <summary>
		/// Returns the view associated with this view model.
		/// </summary>
		private Switch SwitchElement
		{
			get
			{
				return this.ProxiedElement as Switch;
			}
		}
		#endregion

		#region Resizing

		/// <summary>
		/// Returns the directions in which this control can be resized.
		/// </summary>
		public override ResizeDirections ResizeDirections
		{
			get
			{
				// Round switches and power buttons accept only these two combined resize
				// directions. Slide switches keep the base behaviour.
				if (SwitchModel.Shape == SwitchShape.RoundSwitch || SwitchModel.Shape == SwitchShape.PowerButton)
				{
					return ResizeDirections.UpLeftRight | ResizeDirections.DownLeftRight;
				}

				return base.ResizeDirections;
			}
		}

		/// <summary>
		/// Returns the aspect ratio behavior for this control.
		/// </summary>
		public override AspectRatioBehavior AspectRatioBehavior
		{
			get
			{
				// The same two shapes drop the base aspect ratio behaviour, while slide switches
				// keep it.
				if (SwitchModel.Shape == SwitchShape.RoundSwitch || SwitchModel.Shape == SwitchShape.PowerButton)
				{
					return AspectRatioBehavior.None;
				}

				return base.AspectRatioBehavior;
			}
		}

		#endregion

		#region Property Handling

		/// <summary>
		/// Set the passed in property symbol with the passed in value in the view
		/// </summary>
		/// <param name="identifier"> property symbol to set </param>
		/// <param name="value"> value to be passed in</param>
		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			switch (identifier.Name)
			{
				// Shape selects a different view class in CreatePlatformView, so the view is
				// rebuilt rather than updated in place. Base is not called for this property.
				case BooleanSwitchModel.StaticProperties.ShapeName:
					OnViewTypeChanged();
					break;
				case BooleanSwitchModel.StaticProperties.OrientationName:
					// The proxied element may not exist yet or may not be a Switch. The model
					// keeps the value either way.
					if (SwitchElement != null)
					{
						SwitchElement.Orientation = SMOrientationConverter.ToOrientation((SMOrientation)value);
					}
					break;
				case BooleanSwitchModel.StaticProperties.FalseContentVisibilityName:
					if (SwitchElement != null)
					{
						SwitchElement.FalseContentVisibility = (Visibility)value;
					}
					break;
				default:
					base.SetProperty(identifier, value);
					break;
			}
		}

		#endregion

		#region Create View

		/// <summary>
		/// Create the right type of commonContent given what exists in the model
		/// </summary>
		/// <param name="booleanControlModel">Supplies the commonContent with which to construct the view.</param>
		/// <returns>The created view element.</returns>
		protected override BooleanButton CreatePlatformView(BooleanControlModel booleanControlModel)
		{
			switch (((BooleanSwitchModel)booleanControlModel).Shape)
			{
				case SwitchShape.RoundSwitch:
					return new RoundSwitch();
				case SwitchShape.PowerButton:
					return new PowerButton();
				case SwitchShape.SlideSwitch:
				default:
					return new SliderSwitch();
			}
		}

		/// <summary>
		/// This is the minimum size required by the runtime to draw the visuals provide by this view model.
		/// The control designer will enforce that the modeled size of the object is never smaller than this.
		/// </summary>
		public override SMSize ViewMinimumSize
		{
			get
			{
				return BooleanResizeHelper.CalculateMinimumSizeForSwitch(this.SwitchModel);
			}
		}

		/// <summary>
		/// Create the Boolean switch view.
		/// </summary>
		/// <returns>The created visual.</returns>
		public override object CreateView()
		{
			BooleanButton button = CreatePlatformView(this.SwitchModel);

			//Add an event handler to capture value changes in the view and push back to the model
			RegisterValueChangeFromView(button);
			// The design view stays editable so a click toggles the value, which the handler
			// registered above writes back to the model.
			button.IsReadOnly = false;

			return button;
		}
		#endregion

		#region Model Notification

		/// <summary>
		/// Handles the PropertyChanged Events by marshalling the new state to the view.
		/// </summary>
		/// <param name="modelElement">Element that PropertyChanged.</param>
		/// <param name="propertyName">Name of the property that Changed.</param>
		/// <param name="transactionItem">Describes the action that originated the notification.</param>
		public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
		{
			base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

			if (propertyName == LabelFontCommands.PropertyFontName ||
				propertyName == LabelFontCommands.PropertyFontFamilyName ||
				propertyName == LabelFontCommands.PropertyFontSizeName ||
				propertyName == LabelFontCommands.PropertyFontStyleName)
			{
				// Preview states are skipped so a live font preview never resizes the model. The
				// old font is read only from a property transaction item.
				if (transactionItem.State != TransactionState.Preview &&
					transactionItem.State != TransactionState.ResumePreviewing &&
					transactionItem is PropertyTransactionItem)
				{
					SMFont oldFont = GetOldFontWhenFontChanged(transactionItem);
					// An unchanged font needs no resize. Because the property is a font property,
					// the visibility block below would not run anyway.
					if (oldFont == Model.Font)
					{
						return;
					}

					//Update content size according to the new changes
					BooleanResizeHelper.UpdateSwitchSizeWithFontChanges(SwitchModel, oldFont);
				}
			}

			// For Text/Icons, Icon/Icons, Text/Text (and only one) or no visibility setting, we'll allow to resize 
			// the model to fit the correct content.
			if (propertyName == BooleanSwitchModel.StaticProperties.ContentVisibilityName ||
				propertyName == BooleanSwitchModel.StaticProperties.FalseContentVisibilityName)
			{
				// Unlike the font case, previews still resize here, and this flag tells the helper
				// that the change is a preview.
				bool editingOperation = transactionItem.State == TransactionState.Preview;
				Visibility trueContentVisibility;
				Visibility falseContentVisibility;

				// Only the changed side is read from the transaction. The other side comes from
				// the model, so the helper receives both visibilities as they were before this
				// change.
				if (propertyName == BooleanSwitchModel.StaticProperties.ContentVisibilityName)
				{
					falseContentVisibility = SwitchModel.FalseContentVisibility;
					trueContentVisibility = GetOldContentVisibility(transactionItem, propertyName);

					// If the visibility did not change, the size is left as it is. This also
					// happens for non-expression transaction items, because their old value is
					// read from the model.
					if (SwitchModel.ContentVisibility == trueContentVisibility)
					{
						return;
					}
				}
				else
				{
					falseContentVisibility = GetOldContentVisibility(transactionItem, propertyName);
					trueContentVisibility = SwitchModel.ContentVisibility;

					if (SwitchModel.FalseContentVisibility == falseContentVisibility)
					{
						return;
					}
				}

				BooleanResizeHelper.UpdateSwitchSizeWhenTogglingContentVisibility(
					SwitchModel, SwitchElement,
					trueContentVisibility, falseContentVisibility, editingOperation);
			}
		}
		#endregion

		#region Update Orientation

		/// <summary>
		/// Change the orientation of the switch model and resize the model to fit the required dimensions accordingly.
		/// This method does not use data from the swf. Do not add transaction around it.
		/// </summary>
		/// <param name="updatedOrientation">New orientation.</param>
		internal void SetOrientationAndResize(SMOrientation updatedOrientation)
		{
			// The size is computed before Orientation is assigned, while the model and element
			// still reflect the old orientation.
			SizeWithMinimums resizedSize = BooleanResizeHelper.GetUpdatedSliderSwitchSizeForOrientationChange(
				SwitchModel, SwitchElement, updatedOrientation);

			SwitchModel.Orientation = updatedOrientation;
			SwitchModel.Width = (float)resizedSize.Width;
			SwitchModel.Height = (float)resizedSize.Height;
		}
		#endregion

		#region UpdateTextContent

		/// <summary>
		/// Calculate a new size for the model after update the text content
		/// </summary>
		/// <param name="content">Content that will be applied.</param>
		/// <returns>New size calculated.</returns>
		protected override SizeWithMinimums CalculateSizeForUpdatedTextContent(string content)
		{
			// EditingTrueContent decides which side the new text replaces, and the other side
			// keeps its model value.
			string trueContent = EditingTrueContent ? content : SwitchModel.TrueContent;
			string falseContent = EditingTrueContent ? SwitchModel.FalseContent : content;

			SMSize sizeWithoutChanges = BooleanResizeHelper.CalculateMinimumSizeForSwitch(SwitchModel,
				SwitchModel.TrueContent, SwitchModel.FalseContent);

			SMSize updatedMinSize = BooleanResizeHelper.CalculateMinimumSizeForSwitch(SwitchModel,
				trueContent, falseContent);

			// Applying only the change in minimum size keeps any extra space the user gave the
			// control. Example: width 60, minimum 40 before and 55 after, so delta 15 and new
			// width 75. With width 30 the sum is 45, so the result is the new minimum, 55.
			SMSize deltaSize = updatedMinSize - sizeWithoutChanges;

			// Negative minima are clamped to zero.
			float minWidth = Math.Max(updatedMinSize.Width, 0);
			float minHeight = Math.Max(updatedMinSize.Height, 0);
			float newWidth = Math.Max(SwitchModel.Width + deltaSize.Width, minWidth);
			float newHeight = Math.Max(SwitchModel.Height + deltaSize.Height, minHeight);

			return new SizeWithMinimums(newWidth, newHeight, minWidth, minHeight);
		}
		#endregion

		#region Proxy Resize Adorner

		/// <summary>
		/// Get the ResizeAdornerOptions used to build the correct assistant adorner
		/// for each Boolean switch.
		/// </summary>
		/// <param name="softSelect">softSelect state.</param>
		/// <returns>The ResizeAdornerOptions for this model.</returns>
		public override ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect)
		{
			ResizeAdornerOptions adornerOptions = base.GetResizeAdornerOptions(softSelect);
			Controls.SourceModel.BooleanSwitchModel model = Model as Controls.SourceModel.BooleanSwitchModel;
			// Only the round switch gets its own resize adorner helper, and other shapes keep the
			// base options.
			if (model != null && model.Shape == SwitchShape.RoundSwitch)
			{
				adornerOptions.ResizeAdornerHelper = new RoundSwitchResizeAdornerHelper(EditControl, this);
			}
			return adornerOptions;
		}
		#endregion

		#region Commands
		/// <summary>
		/// Creates the menu commandContent for the proxied element.
		/// </summary>
		/// <param name="context">The command commandContent to populate.</param>
		public override void CreateCommandContent(ICommandPresentationContext context)
		{
			base.CreateCommandContent(context);

			// Power buttons get no orientation, value or foreground entries here and keep only
			// what the base adds.
			Controls.SourceModel.BooleanSwitchModel model = Model as Controls.SourceModel.BooleanSwitchModel;
			// Power button does not support the layout commands at all
			if ((model != null) && (model.Shape != SwitchShape.PowerButton))
			{
				// Layout group: Add the orientation menu for the control.
				using (context.AddConfigurationPaneContent())
				{
					using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
					{
						using (context.AddGroup(BooleanControlCommands.SwitchOrientationCommand, ComboBoxLayoutFactory.ForConfigurationPane))
						{
							context.Add(BooleanControlCommands.SwitchOrientationHorizontalCommand);
							context.Add(BooleanControlCommands.SwitchOrientationVerticalCommand);
						}
					}
					using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
					{
						using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
						{
							context.Add(BooleanControlCommands.TrueContentVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
							context.Add(BooleanControlCommands.TrueContentCommand);
							context.Add(BooleanControlCommands.FalseContentVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
							context.Add(BooleanControlCommands.FalseContentCommand);
						}

						using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
						{
							context.Add(CommandHelpers.CreateAdjacentSeparator(VisualModelCommands.ForegroundCommand, false));
							context.Add(VisualModelCommands.ForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
						}
					}
				}
			}
		}
		#endregion

		#region private Method

		/// <summary>
		/// Get the old content visibility from the TransactionItem
		/// </summary>
		/// <param name="transactionItem">Contain the current and old state.</param>
		/// <param name="propertyName">Property to get the value.</param>
		/// <returns>Content visibility value.</returns>
		private Visibility GetOldContentVisibility(TransactionItem transactionItem, string propertyName)
		{
			// A non-expression item yields the current model value, which the caller compares
			// against and then treats as unchanged.
			PropertyExpressionTransactionItem expressionTransaction = transactionItem as PropertyExpressionTransactionItem;

			// Simple properties will have a null Expression Transaction item
			if (expressionTransaction == null)
			{
				if (propertyName == BooleanSwitchModel.StaticProperties.ContentVisibilityName)
				{
					return SwitchModel.ContentVisibility;
				}
				else
				{
					return SwitchModel.FalseContentVisibility;
				}
			}

			// Return the old value if not null
			if (expressionTransaction.OldValue != null)
			{
				return (Visibility)expressionTransaction.OldValue;
			}
			else
			{
				// Otherwise use the original value from the model's property
				return (Visibility)expressionTransaction.Property.GetDefaultValue(Model);
			}
		}
		#endregion
	}
}
