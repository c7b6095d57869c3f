// Stand-in for the host: running work later on the UI thread, and letting a task run unobserved.
using System;
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    /// <summary>How soon a scheduled activity runs.</summary>
    public enum AsyncTaskPriority
    {
        Low,
        Normal,
        High,
        Background
    }

    /// <summary>Runs activities on the UI thread.</summary>
    public interface IScheduledActivityManager
    {
        /// <summary>Runs <paramref name="action"/> on the UI thread at <paramref name="priority"/>; the task ends when it has run.</summary>
        Task RunUIActivityAsync(AsyncTaskPriority priority, string name, Action action);
    }

    public static class TaskExtensions
    {
        /// <summary>Lets the task run without awaiting it; a fault it ends with is observed (and dropped).</summary>
        public static void IgnoreAwait(this Task task)
        {
            task?.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
