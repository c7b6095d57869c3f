// Stands in for the host: letting a task run without awaiting it, named for the diagnostics.
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    public static class NamedTaskExtensions
    {
        /// <summary>Lets the task run without awaiting it; <paramref name="name"/> says who started it. A fault it ends with is observed (and dropped).</summary>
        public static void IgnoreAwait(this Task task, string name)
        {
            task.IgnoreAwait();
        }
    }
}
