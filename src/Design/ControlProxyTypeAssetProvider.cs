/*
 * Supplies field documentation for a type by looking up each property's localized display name in
 * a resource assembly, falling back to the raw property name. GetFieldDocumentation passes the
 * last path segment to TryFindResource. That method reads the matching property's .NET class
 * property attribute from the stored type and uses it as the key for LocalizationHelpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    internal sealed class ControlProxyTypeAssetProvider : TypeAssetProvider
    {
        public ControlProxyTypeAssetProvider(
            System.Type resourceKey,
            string baseResourceName,
            PlatformColor baseColor,
            string name,
            NIType type,
            Assembly resourceAssembly,
            string helpId)
            : base(resourceKey, helpId, baseResourceName, baseColor, name)
        {
            _type = type;
            _resourceAssembly = resourceAssembly;
        }

        public override FieldDocumentation GetFieldDocumentation(IEnumerable<string> fieldPath, FieldNameFormat fieldNameFormat)
        {
            // Only the last segment is used, so a nested path resolves by its leaf name alone.
            var propertyName = fieldPath.Last();
            string name;
            // The return value is ignored: on failure name still holds the property name, so the
            // documentation always gets one.
            TryFindResource(propertyName, out name);

            return new FieldDocumentation(new Documentation { Name = name }, name.ToEnumerable(), false);
        }

        internal bool TryFindResource(string property, out string propertyName)
        {
            propertyName = null;

            // No matching property gives an unset property, which IsUnset catches below.
            var classProperty = _type.GetProperties().FirstOrDefault(f => f.GetName().Equals(property));
            var fieldPath = classProperty.IsUnset() ? string.Empty : classProperty.GetDotNetClassPropertyAttribute();

            if (!string.IsNullOrEmpty(fieldPath))
            {
                var resourcesName = LocalizationHelpers.GetValidatedLocalizedStringsResourcesName(_resourceAssembly);
                propertyName = LocalizationHelpers.GetLocalizedString(_resourceAssembly, fieldPath, resourcesName);
            }

            // Covers a missing attribute and a missing or empty localized string alike; for
            // example, property "Value" with no resource yields "Value" and false.
            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = property;
                return false;
            }

            return true;
        }

        private NIType _type;
        private readonly System.Reflection.Assembly _resourceAssembly;
    }
}
