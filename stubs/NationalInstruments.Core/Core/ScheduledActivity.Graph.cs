// Stands in for the host: a unit of work the editor schedules (the graph warm-up is one), the
// resources it needs, a one-item read-only list, and a platform dependency property's identity.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>What an activity needs while it runs.</summary>
    [Flags]
    public enum ActivityResourceAffinities
    {
        None = 0,
        UIIndependent = 1,
        UI = 2
    }

    /// <summary>Work the editor runs later: its priority, its cancellation and the work itself.</summary>
    public abstract class ScheduledActivity
    {
        protected ScheduledActivity(ActivityResourceAffinities resourceAffinities, AsyncTaskPriority priority, CancellationToken cancellationToken)
        {
            ResourceAffinities = resourceAffinities;
            Priority = priority;
            CancellationToken = cancellationToken;
        }

        public ActivityResourceAffinities ResourceAffinities { get; }

        public AsyncTaskPriority Priority { get; }

        public CancellationToken CancellationToken { get; }

        /// <summary>Whether the activity still has to run.</summary>
        public abstract bool IsValid();

        /// <summary>Runs the work, then completes the activity; the result says whether it succeeded.</summary>
        public async Task<bool> DoWorkAsync()
        {
            var result = await OnDoWorkAsync().ConfigureAwait(false);
            OnComplete();
            return result;
        }

        /// <summary>The work.</summary>
        protected abstract Task<bool> OnDoWorkAsync();

        /// <summary>Called after the work ended; the base does nothing.</summary>
        protected virtual void OnComplete()
        {
        }
    }

    public static class ReadOnlyListExtensions
    {
        /// <summary>A read-only list holding <paramref name="item"/> alone.</summary>
        public static IReadOnlyList<T> ToReadOnlyList<T>(this T item) => new[] { item };
    }

    /// <summary>Names a dependency property of a runtime type without touching WPF: its name and owner.</summary>
    public sealed class PlatformDependencyProperty
    {
        public PlatformDependencyProperty(string name, Type ownerType)
        {
            Name = name;
            OwnerType = ownerType;
        }

        public string Name { get; }

        public Type OwnerType { get; }

        /// <summary>The WPF dependency property of that name registered on the owner (null when there is none).</summary>
        public static implicit operator System.Windows.DependencyProperty(PlatformDependencyProperty property) =>
            property == null ? null : System.ComponentModel.DependencyPropertyDescriptor.FromName(property.Name, property.OwnerType, property.OwnerType)?.DependencyProperty;
    }
}
