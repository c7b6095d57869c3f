/*
 * Decides which data types a tree control's DataSource property may be bound to. The constructor
 * captures the model's DataSourceType, and that type becomes the default binding behavior. The
 * compatibility check only ever accepts the DataSource property, and only when the new type is a
 * one-dimensional array of clusters whose fields are all supported column types.
 */
using System.Linq;

using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Property behavior tailored for the TreeControl
    /// </summary>
    internal sealed class TreeControlPropertyTypeModerator : PropertyTypeModerator
    {
        private readonly NIType _dataSourceType;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeControlPropertyTypeModerator"/> class.
        /// </summary>
        /// <param name="controlModel">The control model</param>
        public TreeControlPropertyTypeModerator(UIModel controlModel)
            : base(controlModel)
        {
            // The cast throws if the model passed in is not a TreeControlModel.
            var treeControlModel = (TreeControlModel)controlModel;
            // Read once here, so later changes to the model's DataSourceType do not change the
            // default binding behavior of this moderator instance.
            _dataSourceType = treeControlModel.DataSourceType;
        }

        /// <inheritdoc cref="PropertyTypeModerator.DefaultPropertyBindingBehavior" />
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
        {
            get { return new PropertyBindingBehavior(_dataSourceType); }
        }

        /// <inheritdoc cref="PropertyTypeModerator.DefaultProperty" />
        public override string DefaultProperty
        {
            get { return "DataSource"; }
        }

        /// <inheritdoc cref="PropertyTypeModerator.IsCompatibleBehaviorCore(string, PropertyBindingBehavior)" />
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
        {
            // Any other property name is reported as Unexpected rather than Incompatible.
            if (propertyName != "DataSource")
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Unexpected);
            }

            var newType = newBehavior.DataType;
            var elementType = newType.GetElementTypeIfArray();
            
            // Example: a 1D array of a cluster of two strings passes; a 2D array, a 1D array of
            // plain strings, or a cluster holding a numeric field is Incompatible.
            if (newType.GetRankIfArray() != 1 || !elementType.IsCluster() ||
                !elementType.GetFields().AllAndNotEmpty(f => IsSupportedColumnType(f.GetDataType())))
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
            }

            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
        }

        private static bool IsSupportedColumnType(NIType type)
        {
            return SupportedColumnTypes.Contains(type);
        }

        /// <summary>
        /// NITypes.String is the only entry, so supporting another column type means adding it
        /// here.
        /// </summary>
        private static readonly NIType[] SupportedColumnTypes =
        {
            NITypes.String
        };
    }
}
