// Stands in for the host's shell command helpers: the models of a selection, their common value,
// and one transaction over a set of elements.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// The selection helpers as extension methods (<see cref="ShellCommandHelpers"/> has them as
    /// plain static methods, which is how a `using static` caller names them).
    /// </summary>
    public static class ShellCommandSelectionExtensions
    {
        /// <summary>The value every selected T model has (compared by <paramref name="comparer"/>, the default when null); null when they differ or there is none.</summary>
        public static TValue? GetSelectedValue<TModel, TValue>(this IEnumerable<IViewModel> selection, IEqualityComparer<TValue> comparer, Func<TModel, TValue> getValue)
            where TValue : struct => ShellCommandHelpers.GetSelectedValue(ShellCommandHelpers.GetSelectedModels<TModel>(selection), comparer, getValue);

        /// <summary>
        /// The models of the selected view models as T; with <paramref name="keepOthersAsNull"/> every
        /// selected view model gives an entry, null for a model that is no T.
        /// </summary>
        public static ICollection<T> GetSelectedModels<T>(this IEnumerable<IViewModel> selection, bool keepOthersAsNull)
            where T : class =>
            keepOthersAsNull
                ? selection.Select(viewModel => viewModel.Model as T).ToList()
                : ShellCommandHelpers.GetSelectedModels<T>(selection);

        public static ICollection<T> GetSelectedModels<T>(this IEnumerable<IViewModel> selection) =>
            ShellCommandHelpers.GetSelectedModels<T>(selection);

        public static TValue? GetSelectedValue<TModel, TValue>(this IEnumerable<IViewModel> selection, Func<TModel, TValue> getValue)
            where TValue : struct => ShellCommandHelpers.GetSelectedValue(selection, getValue);

        public static TValue? GetSelectedValue<TModel, TValue>(this IEnumerable<TModel> models, IEqualityComparer<TValue> comparer, Func<TModel, TValue> getValue)
            where TValue : struct => ShellCommandHelpers.GetSelectedValue(models, comparer, getValue);

        /// <summary>The value every model has, or null when they differ or there are none.</summary>
        public static TValue GetSelectedValueClass<TModel, TValue>(this IEnumerable<TModel> models, Func<TModel, TValue> getValue)
            where TValue : class
        {
            var values = models.Select(getValue).Distinct().Take(2).ToList();
            return values.Count == 1 ? values[0] : null;
        }
    }

    public static class ShellCommandHelpers
    {
        /// <summary>The models of the selected view models that are of type T.</summary>
        public static ICollection<T> GetSelectedModels<T>(IEnumerable<IViewModel> selection) =>
            selection.Select(viewModel => viewModel.Model).OfType<T>().ToList();

        /// <summary>The value every selected T model has, or null when they differ or there is none.</summary>
        public static TValue? GetSelectedValue<TModel, TValue>(IEnumerable<IViewModel> selection, Func<TModel, TValue> getValue)
            where TValue : struct => GetSelectedValue(GetSelectedModels<TModel>(selection), null, getValue);

        /// <summary>The value every selected T model has, or null when they differ or there is none.</summary>
        public static TValue GetSelectedValueClass<TModel, TValue>(this IEnumerable<IViewModel> selection, Func<TModel, TValue> getValue)
            where TValue : class => GetSelectedModels<TModel>(selection).GetSelectedValueClass(getValue);

        /// <summary>The value every model has (compared by <paramref name="comparer"/>, the default when null); null when they differ or there are none.</summary>
        public static TValue? GetSelectedValue<TModel, TValue>(IEnumerable<TModel> models, IEqualityComparer<TValue> comparer, Func<TModel, TValue> getValue)
            where TValue : struct
        {
            var values = models.Select(getValue).Distinct(comparer ?? EqualityComparer<TValue>.Default).Take(2).ToList();
            return values.Count == 1 ? values[0] : null;
        }

        /// <summary>Runs a function that sets a value on each element (its result is not used), in one transaction.</summary>
        public static void TransactOnElements<T, TResult>(this IEnumerable<T> elements, string transactionName, Func<T, TResult> setValue)
            where T : Element
        {
            elements.TransactOnElements(transactionName, (Action<T>)(element => setValue(element)));
        }

        /// <summary>Runs the action on every element inside one transaction, committed at the end.</summary>
        public static void TransactOnElements<T>(this IEnumerable<T> elements, string transactionName, Action<T> action)
            where T : Element
        {
            var list = elements.ToList();
            if (list.Count == 0)
            {
                return;
            }

            using (var transaction = list[0].TransactionManager.BeginTransaction(transactionName, TransactionPurpose.User))
            {
                foreach (var element in list)
                {
                    action(element);
                }

                transaction.Commit();
            }
        }
    }
}
