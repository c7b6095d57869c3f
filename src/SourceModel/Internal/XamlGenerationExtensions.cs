using System.Globalization;
using System.Windows;
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel.Internal
{
    /// <summary>
    /// Helpers for building typeless XAML elements.
    /// </summary>
    internal static class XamlGenerationExtensions
    {
        public const string ControlsNamespace = @"http://schemas.vendor.example/controls/2009/xaml/presentation";
        public const string PrimitivesNamespace = @"http://schemas.vendor.example/controls/2009/xaml/presentation/primitives";

        /// <summary>
        /// Gets the name and namespace of an attached property used for XAML Generation
        /// </summary>
        /// <param name="attachedProperty">The attached property</param>
        /// <param name="namespace">The attached properties namespace. Defaults to <see cref="ControlsNamespace"/></param>
        public static NameWithNamespace GetAttachedPropertyNameWithNamespace(this DependencyProperty attachedProperty, string @namespace = ControlsNamespace)
        {
            // Invariant culture keeps the name fixed across locales. For example, property "Row"
            // owned by type "Grid" gives "Grid.Row".
            string xamlPropertyName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", attachedProperty.OwnerType.Name, attachedProperty.Name);
            return new NameWithNamespace(xamlPropertyName, @namespace);
        }


        /// <summary>
        /// Adds a simple component used by the model to the parent control.  Use this for components
        /// that are not controls themselves (e.g., Command, Binding, etc.).
        /// </summary>
        /// <param name="parentXaml">The xaml element of the parent control.</param>
        /// <param name="componentXaml">The xaml element of the component being added.</param>
        /// <param name="componentName">Name of the component as known by the containing control.</param>
        /// <param name="componentCollection">If this is part of a collection, pass in the collection.  Otherwise pass in null.</param>
        public static void AddSimpleComponent(this TypelessXamlElement parentXaml, TypelessXamlElement componentXaml, string componentName, ICollection<TypelessXamlElement> componentCollection)
        {
            // add to our collection if one was provided (need for generating data bindings)
            if (componentCollection != null)
            {
                    // Every call adds to the collection, even when the parent already has the key.
                    // Repeated calls that share one collection therefore accumulate components.
                    componentCollection.Add(componentXaml);
            }
            
            // The key uses the parent's namespace, not the component's.
            NameWithNamespace key = new NameWithNamespace(componentName, parentXaml.ParsedType.Namespace);

            // add to parent if needed
            if (!parentXaml.ElementPropertyValues.ContainsKey(key))
            {
                    // Only the first call for a name sets the parent's value. With a collection,
                    // the parent holds the collection object itself rather than a single
                    // component.
                    parentXaml.ElementPropertyValues.Add(key, (componentCollection != null ? (object)componentCollection : componentXaml));
            }
        }
    }
}
