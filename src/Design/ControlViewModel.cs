using System;
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using static NationalInstruments.PanelCommon.SourceModel.IPanelControlModelExtensions;
using LabelModel = NationalInstruments.PanelCommon.SourceModel.LabelModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The ControlViewModel is a secondary view model with logic for
    /// managing the child element models.  There is one ControlViewModel
    /// created for each ControlModel in the model, but the ControlViewModels
    /// have two primary responsibilities:
    /// 
    /// 1) Managing child elements - child elements of a ControlModel are never directly on a panel
    /// 2) Custom selection behaviors - this is a complicated topic covered in the selection and hit testing documentation.
    /// 
    /// If you are new to the panel, you can safely ignore this class and write your actions and provide the
    /// correct Keywords attributes for them.  You will learn about the ControlViewModel when you need special
    /// selection behaviors or complex commands.
    /// 
    /// Some ControlModels use this view model and others do not, each control decides this in the associated
    /// IViewModelProvider.
    /// </summary>
    internal sealed class ControlViewModel : SecondaryElementViewModel, IClusterable, IArrayable, IPaletteContext
    {        
        /// <summary>
        /// The primary view model this one supports. Its Element is cast to UIModel throughout, so
        /// it must be a UIModel or the casts throw.
        /// </summary>
        private readonly IUIViewModel _mainViewModel;
        /// <summary>
        /// Undo handle from PrepareVisualForMovement, held between the start and end of a move. It
        /// is null when no label visual was prepared.
        /// </summary>
        private IDisposable _interactionActionCleanup;

        /// <inheritdoc />
        public ControlViewModel(IUIViewModel mainViewModel) : base(mainViewModel.Element, mainViewModel)
        {
            _mainViewModel = mainViewModel;
            // The label follows the control: selecting or deselecting the control is forwarded to
            // the label's view model.
            _mainViewModel.AddedToVisualTree += AddToVisualTree;
            _mainViewModel.Selected += OnSelected;
            _mainViewModel.Deselected += OnDeselected;
        }

        /// <summary>
        /// This helper method finds the child <see cref="LabelModel "/> and <see cref="LabelViewModel"/> for the control.
        /// The main <see cref="UIModel"/> must derive from <see cref="IPanelControlModel"/> (currently any
        /// UIModel in the Controls assembly) for a label model to be found.
        /// </summary>
        /// <returns></returns>
        private LabelViewModel GetLabelViewModel()
        {
            // ToPanelControl may yield null, and so may Label, hence the null-conditional chain
            // ending in a null label model.
            var panelControl = ((UIModel)_mainViewModel.Element).ToPanelControl();
            var labelModel = panelControl?.Label as VisualModel;

            if (labelModel != null)
            {
                // A missing view model casts to null, which callers handle. A view model of any
                // other type would throw here.
                return (LabelViewModel)_mainViewModel.EditControl.TryGetViewModelForModel(labelModel);
            }
            return null;
        }

        private void OnDeselected(object sender, UIViewModelDeselectEventArgs args)
        {
            var labelViewModel = GetLabelViewModel();
            // Unlike OnSelected there is no visibility check, so a label hidden while selected is
            // still deselected.
            labelViewModel?.Deselect(args.WasHardSelected, args.DeselectSoftSelectionOnly);
        }
        
        private void OnSelected(object sender, UIViewModelSelectEventArgs args)
        {
            var labelViewModel = GetLabelViewModel();
            // Hidden labels are not selected along with their control.
            if (labelViewModel != null && labelViewModel.Model.Visible)
            {
                labelViewModel.Select(args.Mode, args.Source, args.ElementSelection, args.Position);
            }
        }

        /// <inheritdoc />
        /// <remarks>If a move is starting this method prepares the view of the visible label for movement.  This
        /// method works with <see cref="EndInteractiveOperation"/>, which undoes that preparation when the operation ends.</remarks>
        public override void BeginInteractiveOperation(InteractiveOperationKind kind)
        {
            base.BeginInteractiveOperation(kind);
            if (kind == InteractiveOperationKind.Move)
            {
                var labelViewModel = GetLabelViewModel();
                if (labelViewModel != null && labelViewModel.Model.Visible)
                {
                    // An empty label view is not prepared, so the cleanup handle stays null for
                    // this move.
                    if (!labelViewModel.View.IsEmpty)
                    {
                        _interactionActionCleanup = MovementHelper.PrepareVisualForMovement(labelViewModel.View);
                    }
                }
            }
        }

        /// <inheritdoc />
        /// <remarks>If a move is completed this method will clean up the changes it did during <see cref="BeginInteractiveOperation"/>.</remarks>
        public override void EndInteractiveOperation(InteractiveOperationKind kind)
        {
            base.EndInteractiveOperation(kind);
            // This runs for every operation kind, not only Move. Clearing the field afterwards
            // keeps a later End from disposing the same handle twice.
            _interactionActionCleanup?.Dispose();
            _interactionActionCleanup = null;
        }

        private void AddToVisualTree(object sender, EventArgs args)
        {
            // The "as" cast gives null when the main view model is not a ViewElementViewModel.
            PanelCommon.SourceModel.SkinHelpers.AddRequiredSkins(_mainViewModel as ViewElementViewModel);
        }

        /// <inheritdoc />
        public bool IsClusterable
        {
            get
            {
                // The "is" tests also match derived types, so subclasses of the listed models are
                // not clusterable either.
                var m = (UIModel)_mainViewModel.Element;
                // Controls that can't be replaced with a cluster are listed explicitly.
                return !(m is Controls.SourceModel.AttitudeModelOld ||
                         m is Controls.SourceModel.AttitudeModel ||
                         m is Controls.SourceModel.LVTabControlModel ||
                         m is Controls.SourceModel.ChartModel ||
                         m is Controls.SourceModel.LVDataGridModelBase);

            }
        }
       
        /// <inheritdoc />
        public bool IsArrayable
        {
            get
            {
                // && binds tighter than ||, so each "&& !(...)" exclusion only narrows the test on
                // its own line.
                var m = (UIModel)_mainViewModel.Element;
                // Controls that are allowed to be replaced with an array control.
                // We have to be especially restrictive, so as to avoid interfaces,
                // which can't detect the specific controls that we don't want.
                if ((m is PanelCommon.SourceModel.ClusterModel ||
                    m is Controls.SourceModel.NumericControlModel && !(m is Controls.SourceModel.LockedDoubleNumericControlModel) ||
                    m is Controls.SourceModel.BooleanControlModel && !(m is Controls.SourceModel.LVRadioButtonModel) ||
                    m is Controls.SourceModel.StringControlModel ||
                    m is Controls.SourceModel.PathSelectorModel ||
                    m is Controls.SourceModel.LVSelectorModel ||
                    m is Controls.SourceModel.WaveformViewerModel ||
                    m is Controls.SourceModel.DigitalViewerModelBase ||
                    m is Controls.SourceModel.IONameControlModel ||
                    m is Controls.SourceModel.OpaqueRefnumModel ||
                    m is Controls.SourceModel.VariantControlModel ||
                    m is Controls.SourceModel.LVColorBoxModel ||
                    m is Controls.SourceModel.PictureDisplayModel ||
                    m is MocCommon.SourceModel.ValueClassModel ||
                    m is Controls.SourceModel.MaskedInputControlModel))
                {
                    return true;    
                }

                return false;
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> Keywords
        {
            get
            {
                // This iterator runs again on every enumeration, so the keywords reflect the owner
                // at that moment. The cluster and array checks are independent, so a control can
                // receive keywords from both.
                var model = (UIModel)_mainViewModel.Element;
                var owner = model.Owner;
                if (owner is PanelCommon.SourceModel.IClusterModel)
                {
                    yield return "ReplaceInCluster";
                    yield return "ReplaceInClusterHierarchy";
                }
                else if (model.GetFirstAncestorOfType<PanelCommon.SourceModel.IClusterModel>(StopAtAncestor.Structure) != null)
                {
                    yield return "ReplaceInClusterHierarchy";
                }
                if (owner is PanelCommon.SourceModel.IArrayModel)
                {
                    yield return "ReplaceInArray";
                    yield return "ReplaceInArrayHierarchy";
                }
                else if (model.GetFirstAncestorOfType<PanelCommon.SourceModel.IArrayModel>(StopAtAncestor.Structure) != null)
                {
                    yield return "ReplaceInArrayHierarchy";
                }
            }
        }
    }
}
