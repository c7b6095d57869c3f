// Stands in for the host's view model providers: a plug-in exports a provider for a namespace of
// models; the editor asks it for the view model of each model element it shows.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>Exports a view model provider for the models of one namespace, shown in one kind of editor.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportProvideViewModelsAttribute : ExportAttribute
    {
        public ExportProvideViewModelsAttribute(Type editControlType, string modelNamespace)
            : base(typeof(ViewModelProvider))
        {
            EditControlType = editControlType;
            ModelNamespace = modelNamespace;
        }

        /// <summary>The editor the view models are made for.</summary>
        public Type EditControlType { get; }

        /// <summary>The namespace of the models the provider maps.</summary>
        public string ModelNamespace { get; }
    }

    /// <summary>Maps model types to the factories of their view models.</summary>
    public abstract class ViewModelProvider
    {
        private Dictionary<Type, Func<Element, IElementViewModel>> _factories;

        /// <summary>Fills the map with <see cref="AddSupportedModel{TModel}"/>; called once, when the map is first needed.</summary>
        protected abstract void AddSupportedModels();

        /// <summary>Maps models of type <typeparamref name="TModel"/> (and types derived from it that have no entry of their own).</summary>
        protected void AddSupportedModel<TModel>(Func<TModel, IElementViewModel> createViewModel)
            where TModel : Element
        {
            _factories[typeof(TModel)] = model => createViewModel((TModel)model);
        }

        /// <summary>The model types this provider maps.</summary>
        public IEnumerable<Type> SupportedModelTypes => Factories.Keys;

        /// <summary>Makes the view model of <paramref name="model"/>: the entry of its type or of the nearest base type; null if none.</summary>
        public IElementViewModel CreateViewModel(Element model)
        {
            for (var type = model.GetType(); type != null; type = type.BaseType)
            {
                if (Factories.TryGetValue(type, out var createViewModel))
                {
                    var viewModel = createViewModel(model);
                    OnAnyViewModelCreated(model, viewModel);
                    return viewModel;
                }
            }
            return null;
        }

        /// <summary>Called for every view model this provider made; the base does nothing.</summary>
        public virtual void OnAnyViewModelCreated(Element model, IElementViewModel viewModel)
        {
        }

        private Dictionary<Type, Func<Element, IElementViewModel>> Factories
        {
            get
            {
                if (_factories == null)
                {
                    _factories = new Dictionary<Type, Func<Element, IElementViewModel>>();
                    AddSupportedModels();
                }
                return _factories;
            }
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>The editor of a panel document; named by the providers as the editor they serve.</summary>
    public class PanelDocumentEditControl
    {
    }
}
