using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Exported through MEF for GraphBaseModel, so every graph model takes its binding information
    /// from here. DataSource is the one property offered for binding, and no other properties are
    /// listed.
    /// </summary>
    [ExportModelPropertyInfo(typeof(GraphBaseModel))]
    public class GraphControlPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets the default <see cref="PropertySymbol"/> for the property information owner.
        /// If there is no default <see cref="PropertySymbol"/>, <see langword="null"/> is returned.
        /// For example, <see cref="VisualModel.HeightSymbol" /> is the default <see cref="PropertySymbol" /> for an Image.
        /// </summary>
        public PropertySymbol DefaultBindableProperty => GraphBaseModel.DataSourceSymbol;

        ///<summary>
        /// Gets the <see cref="PropertySymbol"/> s, other than the <see cref="DefaultBindableProperty" />, of the property information owner.
        /// If there are no other <see cref="PropertySymbol"/>, the returned <see cref="IEnumerable{T}"/> is empty.
        /// For example, <see cref="VisualModel.HeightSymbol" /> is the default <see cref="PropertySymbol" /> for an Image, while <see cref="VisualModel.WidthSymbol" /> and <see cref="RotationSymbol" /> and <see cref="ImageSourceSymbol" /> are the non-default <see cref="PropertySymbol"/>s.
        /// The intent behind <see cref="NonBindableProperties"/> is to provide the highest-level properties available for binding.
        /// </summary>
        public IEnumerable<PropertySymbol> NonBindableProperties => Enumerable.Empty<PropertySymbol>();
    }
}
