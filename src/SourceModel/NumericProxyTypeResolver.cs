/*
 * Turns the diagram type id "Numeric_Scale" into a control-reference NIType for NumericScaleProxy
 * and hands every other id to the base resolver.
 */
using System.ComponentModel.Composition;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Resolver for compile time type information for proxy persistence.
    /// </summary>
    [ExportDiagramTypeIdResolver(DiagramTypeIdAttribute)]
    public class NumericProxyTypeResolver : ControlProxyPropertyTypeResolver, IUseComposition
    {
        /// <summary>
        /// This one constant feeds both the export attribute and the match in ResolveType, so the
        /// two can't drift apart.
        /// </summary>
        private const string DiagramTypeIdAttribute = "Numeric_Scale";

        /// <summary>
        /// The host comes from either the MEF import or the IUseComposition setter, and ResolveType
        /// uses whichever ran last.
        /// </summary>
        [Import]
        ICompositionHost _host;
        ICompositionHost IUseComposition.Host
        {
            get { return _host; }
            set { _host = value; }
        }

        /// <inheritdoc />
        public override NIType ResolveType(string typeId)
        {
            // The comparison is exact and case-sensitive, so null or any other id, including
            // differently cased ones, goes to the base resolver.
            if (typeId == DiagramTypeIdAttribute)
            {
                return DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(typeof(NumericScaleProxy),
                    DefaultPropertyTypeDescriber.Instance, _host);
            }
            return base.ResolveType(typeId);
        }
    }
}
