// Stands in for the host: a control factory makes the panel control that shows a data type. A
// plug-in derives one, registers a mapping per kind of type (a test on the type, the base name of
// the control, how to make it and how to configure it), and exports it with ExportControlFactory;
// the editor finds the exported factories through MEF.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>What a control is made for: the data type it is to show, and the services of the place it is made in.</summary>
    public interface ICreateControlContext
    {
        NIType Type { get; }

        QueryResult<T> QueryService<T>() where T : class;
    }

    /// <summary>Makes a new control model.</summary>
    public delegate UIModel ControlCreator();

    /// <summary>Sets up a control model that was made for the context.</summary>
    public delegate void ControlConfigurator(ICreateControlContext context, UIModel controlModel);

    public abstract class ControlFactory
    {
        private readonly List<ControlMapping> _mappings = new List<ControlMapping>();

        /// <summary>The mappings registered, in the order they were added.</summary>
        public IReadOnlyList<ControlMapping> Mappings => _mappings;

        /// <summary>Registers a mapping: a context that passes <paramref name="predicate"/> gets a control made by <paramref name="controlCreator"/>, named after <paramref name="baseName"/>, set up by <paramref name="controlConfigurator"/>.</summary>
        protected void AddPredicateMapping(Predicate<ICreateControlContext> predicate, string baseName, ControlCreator controlCreator, ControlConfigurator controlConfigurator)
        {
            _mappings.Add(new ControlMapping(predicate, baseName, controlCreator, controlConfigurator));
        }
    }

    /// <summary>One registered mapping of a control factory.</summary>
    public sealed class ControlMapping
    {
        public ControlMapping(Predicate<ICreateControlContext> predicate, string baseName, ControlCreator creator, ControlConfigurator configurator)
        {
            Predicate = predicate;
            BaseName = baseName;
            Creator = creator;
            Configurator = configurator;
        }

        public Predicate<ICreateControlContext> Predicate { get; }

        public string BaseName { get; }

        public ControlCreator Creator { get; }

        public ControlConfigurator Configurator { get; }
    }

    /// <summary>Exports a control factory to MEF under the name of the documents it makes controls for, with its priority.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportControlFactoryAttribute : ExportAttribute
    {
        public ExportControlFactoryAttribute(string name, double priority)
            : base(typeof(ControlFactory))
        {
            Name = name;
            Priority = priority;
        }

        public string Name { get; }

        public double Priority { get; }
    }
}
