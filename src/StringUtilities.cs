using System;
using System.IO;

namespace Belnelia.Enterprise.Integration.Framework.Utilities
{
    /// <summary>
    /// String helpers of the integration framework.
    /// </summary>
    public static class StringUtilities
    {
        /// <summary>
        /// The framework's folder under the user's application data, ending with a directory
        /// separator so that callers can append a relative path.
        /// </summary>
        public static string GetDefaultFrameworkAppDataDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Integration Framework") + Path.DirectorySeparatorChar;
        }
    }
}
