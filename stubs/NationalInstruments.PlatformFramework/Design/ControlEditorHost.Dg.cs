// Stands in for the host's editor side of a panel control: selecting and deselecting view models
// (with events the secondary view models follow), the label view model, interactive operations
// (a move), what a view model says about being put into a cluster or an array or about the palette,
// and the panel label model. Plain: the (de)selection events are raised when the view model is
// (de)selected (the editor, not here, adds views to its visual tree); the stand-in's views need no
// preparation to move and have no skins to add.
using System;
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>How a view model is selected: for good (hard) or as part of a passing selection (soft).</summary>
    public enum ViewModelSelectionMode
    {
        Hard,
        Soft
    }

    /// <summary>A view model was selected: how, by what, with which element selection, at which point.</summary>
    public class UIViewModelSelectEventArgs : EventArgs
    {
        public UIViewModelSelectEventArgs(ViewModelSelectionMode mode, object source, object elementSelection, SMPoint position)
        {
            Mode = mode;
            Source = source;
            ElementSelection = elementSelection;
            Position = position;
        }

        public ViewModelSelectionMode Mode { get; }

        /// <summary>What selected the view model (the editor, another view model).</summary>
        public object Source { get; }

        /// <summary>The selection the view model is part of.</summary>
        public object ElementSelection { get; }

        /// <summary>Where the selecting click was.</summary>
        public SMPoint Position { get; }
    }

    /// <summary>A view model was deselected: whether it had been hard selected, and whether only a soft selection is undone.</summary>
    public class UIViewModelDeselectEventArgs : EventArgs
    {
        public UIViewModelDeselectEventArgs(bool wasHardSelected, bool deselectSoftSelectionOnly)
        {
            WasHardSelected = wasHardSelected;
            DeselectSoftSelectionOnly = deselectSoftSelectionOnly;
        }

        public bool WasHardSelected { get; }

        public bool DeselectSoftSelectionOnly { get; }
    }

    /// <summary>A view model whose control may be replaced by an array of it.</summary>
    public interface IArrayable
    {
        bool IsArrayable { get; }
    }

    /// <summary>A view model that tells the palette the keywords of what may replace its control.</summary>
    public interface IPaletteContext
    {
        IEnumerable<string> Keywords { get; }
    }

    public abstract partial class ElementViewModel
    {
        IEditControl IUIViewModel.EditControl => EditControl;

        public event EventHandler AddedToVisualTree;

        public event EventHandler<UIViewModelSelectEventArgs> Selected;

        public event EventHandler<UIViewModelDeselectEventArgs> Deselected;

        /// <summary>Selects the view model: its <see cref="Selected"/> event is raised.</summary>
        public virtual void Select(ViewModelSelectionMode mode, object source, object elementSelection, SMPoint position) =>
            Selected?.Invoke(this, new UIViewModelSelectEventArgs(mode, source, elementSelection, position));

        /// <summary>Deselects the view model: its <see cref="Deselected"/> event is raised.</summary>
        public virtual void Deselect(bool wasHardSelected, bool deselectSoftSelectionOnly) =>
            Deselected?.Invoke(this, new UIViewModelDeselectEventArgs(wasHardSelected, deselectSoftSelectionOnly));
    }

    public abstract partial class SecondaryElementViewModel
    {
        /// <summary>The editor of the primary view model.</summary>
        public IEditControl EditControl => PrimaryViewModel.EditControl;

        /// <summary>The primary view model's event: the secondary view model is added with it.</summary>
        public event EventHandler AddedToVisualTree
        {
            add => PrimaryViewModel.AddedToVisualTree += value;
            remove => PrimaryViewModel.AddedToVisualTree -= value;
        }

        /// <summary>The primary view model's event: the secondary view model is selected with it.</summary>
        public event EventHandler<UIViewModelSelectEventArgs> Selected
        {
            add => PrimaryViewModel.Selected += value;
            remove => PrimaryViewModel.Selected -= value;
        }

        /// <summary>The primary view model's event: the secondary view model is deselected with it.</summary>
        public event EventHandler<UIViewModelDeselectEventArgs> Deselected
        {
            add => PrimaryViewModel.Deselected += value;
            remove => PrimaryViewModel.Deselected -= value;
        }

        /// <summary>An interactive operation (a move) begins on the element; the base does nothing.</summary>
        public virtual void BeginInteractiveOperation(InteractiveOperationKind kind)
        {
        }

        /// <summary>The interactive operation ends; the base does nothing.</summary>
        public virtual void EndInteractiveOperation(InteractiveOperationKind kind)
        {
        }
    }

    /// <summary>The view model of a control's label.</summary>
    public class LabelViewModel : ViewElementViewModel
    {
        public LabelViewModel(Element model)
            : base(model)
        {
        }
    }

    /// <summary>Prepares a view to be moved interactively.</summary>
    public static class MovementHelper
    {
        /// <summary>Prepares <paramref name="view"/> for a move; disposing the result undoes it. The stand-in's views need no preparation.</summary>
        public static IDisposable PrepareVisualForMovement(PlatformVisual view) => new NoPreparation();

        private sealed class NoPreparation : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.Design;

    /// <summary>The label of a control on a panel.</summary>
    public class LabelModel : UIModel
    {
        /// <summary>The text the label shows.</summary>
        public string Text { get; set; }

        public override System.Xml.Linq.XName XmlElementName => System.Xml.Linq.XName.Get("Label", NamespaceConstants.PlatformFrameworkNamespace);

        [NationalInstruments.SourceModel.Persistence.XmlParserFactoryMethod("Label", NamespaceConstants.PlatformFrameworkNamespace)]
        public static LabelModel Create(IElementCreateInfo info) => CreateInitialized<LabelModel>(info);
    }

    /// <summary>
    /// Extensions of the panel controls (the plug-in imports them statically). The control's panel
    /// side, its label included, is reached through <see cref="NationalInstruments.SourceModel.PanelControlExtensions.ToPanelControl"/>.
    /// </summary>
    public static class IPanelControlModelExtensions
    {
    }

    /// <summary>A model that holds its controls as the elements of one array of data.</summary>
    public interface IArrayModel
    {
    }

    /// <summary>The skins of the controls: the default one, and the ones a control's view needs in the editor.</summary>
    public static class SkinHelpers
    {
        /// <summary>The name of the skin the controls have by default.</summary>
        public const string DefaultSkinName = "Default";

        /// <summary>Adds the skins of the view model's control to the editor; the stand-in's editor has no skin resources (nothing to add).</summary>
        public static void AddRequiredSkins(ViewElementViewModel viewModel)
        {
        }
    }
}
