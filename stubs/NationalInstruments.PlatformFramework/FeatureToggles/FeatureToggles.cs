// Stand-in for the host's feature toggles: a provider exposes its toggles through attributes and is
// exported through MEF; a toggle is on when its code is Release-ready.
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using NationalInstruments.Core;

namespace NationalInstruments.FeatureToggles
{
    /// <summary>
    /// Resolves each feature toggle once, when its cache is made: it is on only if the provider
    /// type T carries an exposing attribute with that name and Release readiness; an unknown name
    /// gives off.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExposeFeatureToggleAttribute : Attribute
    {
        public ExposeFeatureToggleAttribute(string name, CodeReadiness readiness)
            : this(null, null, name, readiness)
        {
        }

        public ExposeFeatureToggleAttribute(string category, string description, string name, CodeReadiness readiness = CodeReadiness.Incomplete)
        {
            Category = category;
            Description = description;
            Name = name;
            Readiness = readiness;
        }

        public string Category { get; }

        public string Description { get; }

        public string Name { get; }

        public CodeReadiness Readiness { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportFeatureTogglesAttribute : ExportAttribute
    {
        public ExportFeatureTogglesAttribute() : base(typeof(FeatureTogglesProvider))
        {
        }
    }

    public abstract class FeatureTogglesProvider
    {
    }

    public abstract class FeatureTogglesProvider<T> : FeatureTogglesProvider where T : FeatureTogglesProvider<T>
    {
        protected static FeatureToggleValueCache CreateFeatureToggleValueCache(string name)
        {
            var exposed = typeof(T).GetCustomAttributes<ExposeFeatureToggleAttribute>().FirstOrDefault(toggle => toggle.Name == name);
            return new FeatureToggleValueCache(name, exposed?.Readiness == CodeReadiness.Release);
        }
    }

    /// <summary>The state of one toggle: on when its code is exposed as Release-ready.</summary>
    public sealed class FeatureToggleValueCache
    {
        internal FeatureToggleValueCache(string name, bool isEnabled)
        {
            Name = name;
            IsEnabled = isEnabled;
        }

        public string Name { get; }

        public bool IsEnabled { get; }
    }
}
