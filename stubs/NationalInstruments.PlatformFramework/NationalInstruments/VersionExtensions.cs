// Stand-in for the host: document versions written as "major.minor.build" plus a phase letter and
// a number ("4.9.0d0", "6.1.0f0"): d(evelopment) < a(lpha) < b(eta) < f(inal).
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace NationalInstruments
{
    public static class VersionExtensions
    {
        private const string Phases = "dabf";

        public static Version Parse(string text)
        {
            var match = Regex.Match(text, @"^(\d+)\.(\d+)\.(\d+)([dabf])(\d+)$");
            if (!match.Success)
            {
                return Version.Parse(text);
            }
            int Part(int group) => int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
            int revision = Phases.IndexOf(match.Groups[4].Value[0]) * 10000 + Part(5);
            return new Version(Part(1), Part(2), Part(3), revision);
        }
    }
}
