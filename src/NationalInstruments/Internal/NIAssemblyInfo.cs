using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace NationalInstruments.Internal
{
    #region Class: NIAssemblyInfo

    /// <summary>
    /// Internal class used to store assembly versioning information.
    /// </summary>
    internal class NIAssemblyInfo
    {
        #region Public Constants

        /// <summary>
        /// The CLR Version of this assembly.  This value is only available on CLR compliant platforms.
        /// </summary>
        public const string Version = "9.0.0.0";

        /// <summary>
        /// The human readable assembly file version.
        /// </summary>
        public const string ReadableFileVersion = "9.11.0f353";

        /// <summary>
        /// The Win32 version resource file version for this assembly.
        /// </summary>
        public const string FileVersion = "9.11.0.49505";

        /// <summary>
        /// The version of this assembly. Not affected by patches.
        /// </summary>
        public const string ProductVersion = "2024 Q1";

        /// <summary>
        /// The build year of this assembly.  Not affected by patches.
        /// </summary>
        public const int FileBuildYear = 2024;

        #endregion
    }

    #endregion
}
