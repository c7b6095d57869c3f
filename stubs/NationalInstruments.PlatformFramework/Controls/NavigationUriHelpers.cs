// Stands in for the host's navigation URI helpers: the URI a hyperlink navigates to.
using System;

namespace NationalInstruments.Controls
{
    public static class NavigationUriHelpers
    {
        /// <summary>Builds the absolute URI the text names; false (and null) when the text is no absolute URI.</summary>
        public static bool TryBuildNavigationUri(string text, out Uri uri)
        {
            uri = null;
            return !string.IsNullOrWhiteSpace(text) && Uri.TryCreate(text.Trim(), UriKind.Absolute, out uri);
        }
    }
}
