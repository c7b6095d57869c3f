// Stand-in for the host: how ready a piece of code is, and which readiness the editor lets run.
using System.Diagnostics;

namespace NationalInstruments.Core
{
    public enum CodeReadiness
    {
        Incomplete,
        Experimental,
        VireoRuntimeSupport,
        NextRelease,
        Release
    }

    public static class CodeReadinessSupport
    {
        /// <summary>Only code ready for release runs in the stand-in's editor.</summary>
        public static bool AllowReadiness(CodeReadiness readiness) => readiness == CodeReadiness.Release;
    }

    public static class Log
    {
        /// <summary>Writes the message to the trace when <paramref name="condition"/> does not hold.</summary>
        public static void Assert(uint id, bool condition) => Assert(id, condition, "assertion failed");

        public static void Assert(uint id, bool condition, string message)
        {
            if (!condition)
            {
                Trace.WriteLine("Assert " + id + ": " + message);
            }
        }

        /// <summary>Writes the message to the trace when <paramref name="value"/> is null.</summary>
        public static void AssertIsNotNull(uint id, object value, string message) => Assert(id, value != null, message);
    }
}
