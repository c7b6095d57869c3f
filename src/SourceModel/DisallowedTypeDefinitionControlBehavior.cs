using System;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Implementation of <see cref="ITypeDefinitionControlBehavior"/> which flags a control model as not allowed to be dropped in a type definition.
    /// </summary>
    internal sealed class DisallowedTypeDefinitionControlBehavior : ITypeDefinitionControlBehavior
    {
        /// <summary>
        /// Lazy uses its default thread-safe mode here, so concurrent first calls still get a
        /// single instance.
        /// </summary>
        private static readonly Lazy<ITypeDefinitionControlBehavior> _instance = new Lazy<ITypeDefinitionControlBehavior>(() =>
        {
            return new DisallowedTypeDefinitionControlBehavior();
        });

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static ITypeDefinitionControlBehavior Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Flags if a type definition can contain the control model.
        /// </summary>
        public bool IsAllowedInTypeDefinition { get { return false; } }
    }
}
