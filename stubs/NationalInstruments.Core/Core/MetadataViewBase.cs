// Stand-in for the host: the base of a class-typed MEF metadata view. It fills the view's settable
// properties from the export's metadata, by property name.
using System.Collections.Generic;
using System.Reflection;

namespace NationalInstruments.Core
{
    public abstract class MetadataViewBase
    {
        protected MetadataViewBase(IDictionary<string, object> metadataValues)
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.SetMethod != null && metadataValues != null && metadataValues.TryGetValue(property.Name, out var value))
                {
                    property.SetValue(this, value);
                }
            }
        }
    }
}
