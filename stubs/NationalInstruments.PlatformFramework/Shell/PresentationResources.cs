// Stands in for the host's presentation resources: a plug-in exports a provider of the resource
// dictionary (a XAML map in its assembly, plus what the provider adds) that an editor merges into
// its resources.
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace NationalInstruments.Shell
{
    /// <summary>Exports a presentation resource provider for the editor of the given type name.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportProvidePresentationResourcesAttribute : ExportAttribute
    {
        public ExportProvidePresentationResourcesAttribute(string editorTypeName)
            : base(typeof(PresentationResourceProvider))
        {
            EditorTypeName = editorTypeName;
        }

        /// <summary>The full name of the editor the resources are for.</summary>
        public string EditorTypeName { get; }
    }

    /// <summary>Provides the resources of a XAML map in the provider's own assembly.</summary>
    public abstract class PresentationResourceProvider
    {
        protected PresentationResourceProvider(string resourcePath, Guid resourceId)
        {
            ResourcePath = resourcePath;
            ResourceId = resourceId;
        }

        /// <summary>The path of the XAML map in the provider's assembly.</summary>
        public string ResourcePath { get; }

        /// <summary>The id of the resources.</summary>
        public Guid ResourceId { get; }

        /// <summary>Loads the XAML map and lets the provider add to it.</summary>
        public ResourceDictionary LoadResources()
        {
            var dictionary = new ResourceDictionary
            {
                Source = new Uri("/" + GetType().Assembly.GetName().Name + ";component/" + ResourcePath, UriKind.Relative)
            };
            OnResourcesLoaded(dictionary);
            return dictionary;
        }

        /// <summary>Called with the loaded map; the base adds nothing.</summary>
        protected virtual void OnResourcesLoaded(ResourceDictionary dictionary)
        {
        }
    }
}
