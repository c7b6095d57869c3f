using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.EmbeddedDocuments;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A type service provider for control proxy reference types.
    /// </summary>
    [ExportTypeServiceProvider(typeof(ITypeAssetProvider))]
    [RequiredKeyword("ReferenceType")]
    public class ControlProxyTypeServiceProvider : ITypeServiceProvider
    {
        /// <summary>
        /// Query service from type service provider.
        /// </summary>
        /// <typeparam name="T">The type to query.</typeparam>
        /// <param name="type">The type whose service to obtain.</param>
        /// <returns>Type service provider for specified type.</returns>
        public QueryResult<T> QueryService<T>(NIType type) where T : class
        {
            // Only ITypeAssetProvider is served, and any other T gets an empty result. A null
            // provider for a non-proxy type is still wrapped in a result.
            if (typeof(T) == typeof(ITypeAssetProvider))
            {
                return new QueryResult<T>(GetTypeAssetProviderForType(type) as T);
            }

            return new QueryResult<T>();
        }

        /// <summary>
        /// Returns a type asset provider for Control Proxy type.
        /// </summary>
        /// <param name="type">Type whose type asset provider needs to be instantiated.</param>
        /// <returns>Type asset provider for Control Proxy type.</returns>
        public ITypeAssetProvider GetTypeAssetProviderForType(NIType type)
        {
            if (type.IsReferenceType())
            {
                // Typedefs are unwrapped so the attributes are read from the underlying reference
                // type. The unwrapped type is also the one handed to the asset provider.
                type = type.IsTypedef() ? type.GetUnderlyingType() : type;
                var controlProxyId = type.GetDotNetClassIdAttribute();

                // Only reference types carrying a class id attribute count as control proxies; all
                // others return null.
                if (!string.IsNullOrEmpty(controlProxyId))
                {
                    var assemblyName = type.GetDotNetAssemblyName();
                    // Loaded assemblies are cached by full name for the life of this instance. A
                    // failed load is not cached, so it is retried on every later query.
                    var controlProxyAssembly = _assemblies.FirstOrDefault(a => a.FullName == assemblyName);

                    if (controlProxyAssembly == null)
                    {
                        controlProxyAssembly = LocalizationHelpers.LoadAssemblyByName(assemblyName);

                        if (controlProxyAssembly != null)
                        {
                            _assemblies.Add(controlProxyAssembly);
                        }
                    }

                    if (controlProxyAssembly == null)
                    {
                        return null;
                    }

                    var resourcesName = LocalizationHelpers.GetValidatedLocalizedStringsResourcesName(controlProxyAssembly);
                    // The display name key is "ProxyName_" plus the id; for example, id "Graph"
                    // looks up "ProxyName_Graph". The same id becomes the help id.
                    var controlDisplayName = LocalizationHelpers.GetLocalizedString(controlProxyAssembly, "ProxyName_" + controlProxyId, resourcesName);
                    return new ControlProxyTypeAssetProvider(
                        typeof(PlatformFrameworkResourceKey),
                        "Resources/Reference",
                        StockTypeAssets.ReferenceAndPathTypeColor,
                        controlDisplayName,
                        type,
                        controlProxyAssembly,
                        controlProxyId);
                }
            }

            return null;
        }

        private readonly IList<Assembly> _assemblies = new List<Assembly>();
    }
}
