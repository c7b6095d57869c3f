// Stands in for the host's render data: what the editor draws for a view model when it draws
// no live view of it (for instance an icon).
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>One piece of what the editor draws for a view model.</summary>
    public abstract class RenderData
    {
    }

    /// <summary>The icon of a view model, drawn from an image resource.</summary>
    public class ViewModelIconData : RenderData
    {
        public ViewModelIconData(IViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IViewModel ViewModel { get; }

        public ResourceUri ImageUri { get; set; }
    }

    /// <summary>An image of a view model, drawn from an image resource.</summary>
    public class ViewModelImageData : RenderData
    {
        public ViewModelImageData(IViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IViewModel ViewModel { get; }

        public ResourceUri ImageUri { get; set; }
    }

    /// <summary>A view model whose control may be put inside a cluster.</summary>
    public interface IClusterable
    {
        bool IsClusterable { get; }
    }
}
