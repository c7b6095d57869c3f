// Stand-in for the host: what a control model tells about binding its properties, exported through MEF
// for one model type each.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.PanelCommon.SourceModel
{
    public interface IModelPropertyInfo
    {
        /// <summary>The property bound when the control is bound as a whole.</summary>
        PropertySymbol DefaultBindableProperty { get; }

        /// <summary>The properties never offered for binding.</summary>
        IEnumerable<PropertySymbol> NonBindableProperties { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportModelPropertyInfoAttribute : ExportAttribute
    {
        public ExportModelPropertyInfoAttribute(Type modelType) : base(typeof(IModelPropertyInfo))
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }
}
