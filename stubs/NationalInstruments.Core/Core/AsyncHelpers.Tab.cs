// Stands in for the host: letting a task run without awaiting it.
using System.Threading.Tasks;

namespace NationalInstruments.Core
{
    public static class AsyncHelpers
    {
        /// <summary>Lets the task run without awaiting it (see <see cref="TaskExtensions.IgnoreAwait"/>).</summary>
        public static void IgnoreAwait(Task task) => task.IgnoreAwait();
    }
}
