// Stands in for the host's command parameters that carry a choice (a radio group, a combo box),
// a checked state or a value, and the command instance that pairs a command with its parameter.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.Shell
{
    /// <summary>A parameter that carries a checked state (null = mixed).</summary>
    public interface ICheckableCommandParameter : ICommandParameter
    {
        bool? IsChecked { get; set; }
    }

    /// <summary>A parameter that carries a value.</summary>
    public interface IValueCommandParameter : ICommandParameter
    {
        object Value { get; set; }
    }

    /// <summary>A parameter that carries the chosen one of its choices (null = none or mixed).</summary>
    public interface IChoiceCommandParameter : ICommandParameter
    {
        object Chosen { get; set; }

        IEnumerable<ChoiceCommandParameterChoice> Choices { get; set; }
    }

    /// <summary>The parameter of a choice command: its choices and the chosen value.</summary>
    public class ChoiceCommandParameter : CommandParameter, IChoiceCommandParameter
    {
        public IEnumerable<ChoiceCommandParameterChoice> Choices { get; set; } = Enumerable.Empty<ChoiceCommandParameterChoice>();

        public object Chosen { get; set; }

        /// <summary>The chosen value (the name some callers use).</summary>
        public object Value
        {
            get => Chosen;
            set => Chosen = value;
        }

        /// <summary>Sets the chosen value when the parameter can hold one.</summary>
        public static object GetChosen(ICommandParameter parameter) => (parameter as IChoiceCommandParameter)?.Chosen;

        public static void SetChosen(ICommandParameter parameter, object chosen)
        {
            if (parameter is IChoiceCommandParameter choiceParameter)
            {
                choiceParameter.Chosen = chosen;
            }
        }
    }
}

namespace NationalInstruments.Core
{
    /// <summary>One choice of a choice command: the value it stands for, its image and its label.</summary>
    public class ChoiceCommandParameterChoice
    {
        /// <param name="value">The value the choice stands for.</param>
        /// <param name="image">The image shown for the choice (a WPF image source), or null.</param>
        /// <param name="label">The label shown for the choice.</param>
        /// <summary>A choice without an image, labeled with <paramref name="label"/>'s text.</summary>
        public ChoiceCommandParameterChoice(object value, object label)
            : this(value, null, label?.ToString())
        {
        }

        /// <summary>A choice that may be hidden from the list (<paramref name="isVisible"/> false: it only shows a value typed by the user).</summary>
        public ChoiceCommandParameterChoice(object value, object image, string label, bool isVisible)
            : this(value, image, label)
        {
            IsVisible = isVisible;
        }

        /// <summary>Whether the choice shows in the list.</summary>
        public bool IsVisible { get; } = true;

        public ChoiceCommandParameterChoice(object value, object image, string label)
        {
            Value = value;
            Image = image;
            Label = label;
        }

        public object Value { get; }

        public object Image { get; }

        public string Label { get; }
    }

    /// <summary>A command paired with the parameter it is presented with.</summary>
    public class ShellCommandInstance : NationalInstruments.Controls.Shell.ICommandEx
    {
        public ShellCommandInstance(NationalInstruments.Controls.Shell.ICommandEx command, ICommandParameter parameter = null)
        {
            Command = command;
            Parameter = parameter;
        }

        public NationalInstruments.Controls.Shell.ICommandEx Command { get; }

        public ICommandParameter Parameter { get; }

        /// <summary>The parameter the command is presented with (the same as <see cref="Parameter"/>).</summary>
        public ICommandParameter CommandParameter => Parameter;

        public double Weight { get; set; }

        public string UniqueId => Command.UniqueId;

        public string LabelTitle => Command.LabelTitle;

        public bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, NationalInstruments.Composition.ICompositionHost host, NationalInstruments.Shell.DocumentEditSite site) =>
            Command.CanExecute(parameter ?? Parameter, selection, host, site);

        public void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, NationalInstruments.Composition.ICompositionHost host, NationalInstruments.Shell.DocumentEditSite site) =>
            Command.Execute(parameter ?? Parameter, selection, host, site);
    }

    /// <summary>Helpers of commands over a selection: the checked state of a set of models, their common value.</summary>
    public static partial class CommandHelpers
    {
        /// <summary>True when the predicate holds for every model, false when for none, null when mixed (or no models).</summary>
        public static bool? GetCheckedState<T>(this IEnumerable<T> models, System.Func<T, bool> predicate)
        {
            var states = models.Select(predicate).Distinct().Take(2).ToList();
            return states.Count == 1 ? states[0] : (bool?)null;
        }

        /// <summary>Gives the value every item has; false (and the default) when they differ or there are none.</summary>
        public static bool TryGetCommonValue<T>(this IEnumerable<T> values, out T commonValue)
        {
            var distinct = values.Distinct().Take(2).ToList();
            commonValue = distinct.Count == 1 ? distinct[0] : default(T);
            return distinct.Count == 1;
        }
    }
}
