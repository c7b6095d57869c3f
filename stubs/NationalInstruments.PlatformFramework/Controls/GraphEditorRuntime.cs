// Stands in for the host: the runtime and editor types the graph family's editor side names that
// are no runtime type a model's XAML helper names (so they stay plain, without WPF behaviour).
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls
{
    /// <summary>A cursor of a runtime graph.</summary>
    public class Cursor
    {
    }

    /// <summary>Something that gives the icon data of an editor item.</summary>
    public interface IProvideIconData
    {
        RenderDataCollection IconDataSource { get; }
    }
}
