// Stands in for the host: the control design group of the configuration pane and its control
// style files (a saved merge script of a control), the merge script builder, and the file writing
// that takes long paths.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.MocCommon.Design
{
    /// <summary>The MocCommon groups of the configuration pane.</summary>
    public static class MocCommonCommands
    {
        /// <summary>The group of the commands that design a control's look.</summary>
        public static readonly ICommandEx ControlDesignCommand =
            new ShellRelayCommand { UniqueId = "MocCommon:ControlDesignGroup", LabelTitle = "ControlDesign" };
    }

    /// <summary>The control style files the control design commands save and load.</summary>
    public static class ControlDesignCommandProvider
    {
        /// <summary>The extension of a control style file.</summary>
        public const string ControlStyleFileExtension = ".ctlstyle";

        /// <summary>The file dialog filter of control style files.</summary>
        public const string ControlStyleFileFilter = "Control style (*.ctlstyle)|*.ctlstyle";
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Builds a merge script: the saved XML of some elements, to be merged into a document later.</summary>
    public sealed class MergeScriptBuilder
    {
        private readonly List<Element> _elements;

        private MergeScriptBuilder(IEnumerable<Element> elements)
        {
            _elements = elements.ToList();
        }

        /// <summary>A merge script of <paramref name="elements"/> (in their order); <paramref name="host"/> is the editor's composition host.</summary>
        public static MergeScriptBuilder Create(IEnumerable<Element> elements, ICompositionHost host) => new MergeScriptBuilder(elements);

        /// <summary>The script's text: a MergeScript element holding each element as it is saved.</summary>
        public override string ToString() =>
            new XElement("MergeScript", _elements.Select(XmlPersistence.Generate)).ToString();
    }
}

namespace NationalInstruments.Core.IO
{
    /// <summary>File operations that take paths of any length.</summary>
    public static class LongPathFile
    {
        public static void WriteAllText(string path, string contents) => System.IO.File.WriteAllText(path, contents);
    }
}
