using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using SMSize = NationalInstruments.Core.SMSize;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// LVColorBoxCommonViewModel class.
    /// </summary>
    public class LVColorBoxCommonViewModel : SecondaryElementViewModel
    {
        /// <summary>
        /// Initializes a new instance of the LVColorBoxCommonViewModel class.
        /// </summary>
        /// <param name="controlModel">The model element for this viewmodel.</param>
        /// <param name="primaryViewModel">The primary IElementViewModel.</param>
        public LVColorBoxCommonViewModel(LVColorBoxModel controlModel, IElementViewModel primaryViewModel) : base(controlModel, primaryViewModel)
        {
        }

        /// <summary>
        /// Get the render datas.
        /// </summary>
        /// <param name="viewModel">The VisualViewModel.</param>
        /// <returns>The RenderDatas.</returns>
        public static IEnumerable<RenderData> GetRenderData(VisualViewModel viewModel)
        {
            var colorPaintImage = new ViewModelImageData(viewModel)
            {
                ImageUri = new ResourceUri(typeof(LVColorBoxViewModel), "Resources/FrontPanel/ColorBoxControl")
            };
            yield return colorPaintImage;
        }
    }

    /// <summary>
    /// LVColorBoxViewModel class allows Color Box control to be included on any VI Front Panel
    /// </summary>
    public class LVColorBoxViewModel : PanelControlViewModel, IControlEditInitialize
    {
        private readonly BrushToUInt32Converter _converter;

        /// <summary>
        /// Indicates the types of skins assigned to this viewmodel.
        /// </summary>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// Initializes a new instance of the LVColorBoxViewModel class.
        /// </summary>
        /// <param name="model">The model element for this viewmodel.</param>
        public LVColorBoxViewModel(Element model) : base(model)
        {
            _converter = new BrushToUInt32Converter();
            // The shared view model is attached as a service. It supplies the same single image
            // through GetRenderData.
            AttachService(new LVColorBoxCommonViewModel((LVColorBoxModel) model, this));
        }

        private LVColorBox ColorBox => (LVColorBox) ProxiedElement;

        private LVColorBoxModel ColorBoxModel => (LVColorBoxModel) Model;

        /// <summary>
        /// Gets the ViewMinimumSize of the ColorBox.
        /// </summary>
        public override SMSize ViewMinimumSize
        {
            get
            {
                // Horizontal layout allows 9 x 9. Every other directionality needs 24 x 24, which
                // is also the size enforced after a directionality change.
                if(ColorBoxModel.Directionality == Directionality.Horizontal)
                {
                    return new SMSize(9, 9);
                }

                return new SMSize(24, 24);
            }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns>The view.</returns>
        public override object CreateView()
        {
            var colorPicker = new LVColorBox {ShowCustomColors = false};
            colorPicker.BrushChanged += OnBrushChanged;
            return colorPicker;
        }

        private void OnBrushChanged(object sender, System.EventArgs e)
        {
            var convertedModelBrush = (uint) _converter.Convert(ColorBox.Brush, typeof(uint), null, null);
            // Brushes are compared as packed uint values, the form the model stores. Two brushes
            // that pack to the same value count as no change.
            var brushesAreDifferent = !ColorBoxModel.Brush.Equals(convertedModelBrush);

            // Undo and redo replay the model brush into the view through SetProperty, which raises
            // BrushChanged. Skipping during recommit or rollback keeps that replay from opening a
            // new transaction.
            var inTransactionTrigger = Model.TransactionManager.IsInRecommit || Model.TransactionManager.IsInRollback;

            if (brushesAreDifferent && !inTransactionTrigger)
            {
                // For an externally managed entry the model brush is not written here, but the
                // recent-brush history is still copied.
                if (!Entry.IsExternallyManaged)
                {
                    using (var transaction = Model.TransactionManager.BeginTransaction(Strings.UpdateValueTransaction, TransactionPurpose.DataEdit))
                    {
                        ColorBoxModel.Brush = convertedModelBrush;
                        transaction.Commit();
                    }
                }

                var recentBrushes = BrushHistoryHelper.GetRecentBrushes(ColorBox);
                if (recentBrushes != null)
                {
                    // The history is copied to the model only after an actual brush change, with
                    // each entry converted to a model brush.
                    ColorBoxModel.RecentBrushes = recentBrushes.Select(SMBrush.FromBrush).ToList();
                }
            }
        }

        /// <summary>
        /// Sets the Recent Brushes history using the colors the user has picked during runtime.
        /// </summary>
        /// <param name="runtimeVisual">The runtime visual.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);

            var recentBrushes = BrushHistoryHelper.GetRecentBrushes(runtimeVisual.AsFrameworkElement);
            // An empty history from the run leaves the design-time history as it was.
            if (recentBrushes != null && recentBrushes.Any())
            {
                BrushHistoryHelper.SetRecentBrushes(ColorBox, recentBrushes);
            }
        }

        /// <summary>
        /// Sets a property on the Proxied Element with the value of changed property.
        /// </summary>
        /// <param name="identifier">Name of the property that needs to be set</param>
        /// <param name="value">New value for the property specified</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            if (identifier.Name == LVColorBoxModel.BrushName)
            {
                // The visual is replaced only when its packed value differs from the model, so a
                // brush it already shows does not raise BrushChanged again. The new brush is read
                // from the model, not from value.
                if ((uint) _converter.Convert(ColorBox.Brush, typeof(uint), null, null) != ColorBoxModel.Brush)
                {
                    ColorBox.Brush = (Brush) _converter.ConvertBack(ColorBoxModel.Brush, typeof(Brush), null, null);
                }
            }
            else if (identifier.Name == LVColorBoxModel.IsReadOnlyName)
            {
                ColorBox.IsReadOnly = ColorBoxModel.IsReadOnly;
            }
            else
            {
                base.SetProperty(identifier, value);
            }
        }

        /// <summary>
        /// Called when a model property is changed
        /// </summary>
        /// <param name="modelElement">The model element.</param>
        /// <param name="propertyName">The name of the property that was changed.</param>
        /// <param name="transactionItem">The property change transaction information.</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            if (propertyName == IDirectionalControlConstants.DirectionalityName)
            {
                // The minimum-size check runs only when the transaction state is neither Started
                // nor Continued.
                if (transactionItem.State == TransactionState.Started || transactionItem.State == TransactionState.Continued)
                {
                    // Don't commit

                    return;
                }

                var minimumSize = ViewMinimumSize;

                TransactionManager.TransactViewControlsSizeBehavior("Change ColorSelector size", () =>
                {
                    // Each dimension only grows to reach the minimum, and a larger control is left
                    // as it is. For example, a non-horizontal change on a 30 x 12 model gives 30 x
                    // 24.
                    if (minimumSize.Height > Model.Height)
                    {
                        Model.Height = minimumSize.Height;
                    }

                    if (minimumSize.Width > Model.Width)
                    {
                        Model.Width = minimumSize.Width;
                    }
                });
            }
        }

        /// <summary>
        /// Gets a collection of RenderData.
        /// </summary>
        public override IEnumerable<RenderData> RenderData => LVColorBoxCommonViewModel.GetRenderData(this);

        /// <summary>
        /// Gets included image for placement content control.
        /// </summary>
        /// <param name="name">Name of the control.</param>
        /// <param name="bounds">Bounds of the control.</param>
        /// <returns>PlatformImage for control.</returns>
        public override PlatformImage GetContentPlaceholderImage(string name, Core.SMRect bounds)
        {
            // The placeholder has no text and is drawn with the visual's current brush, not the
            // model's packed value.
            return ColorBoxModel.CreateImageFromContent(bounds, string.Empty, ColorBoxModel.Font, SMBrush.FromBrush(ColorBox.Brush));
        }
    }
}
