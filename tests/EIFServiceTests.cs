/*
 * Runs the service's manual start and stop against a temporary configuration home and a
 * file-backed event log. One test copies Framework.xml into place first; the other does not, and
 * its start must throw and leave an error entry.
 */
using System;
using System.IO;
using System.Linq;
using Belnelia.Enterprise.Integration.Framework.WindowsService;
using Xunit;

namespace Belnelia.Enterprise.Integration.Framework.Tests
{
    /// <summary>
    /// These tests set the process environment, so they share one collection and never run at once.
    /// </summary>
    [Collection("Environment")]
    public class EIFServiceTests : IDisposable
    {
        /// <summary>
        /// Each test gets fresh random folders under the temp path, and Dispose deletes them again.
        /// </summary>
        private readonly string _configHome = NewFolder();
        private readonly string _eventLogFolder = NewFolder();

        public EIFServiceTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
            // The local: prefix makes the event log write its entries as files under this folder,
            // one subfolder per log, which the failure test reads back.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + _eventLogFolder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            Directory.Delete(_configHome, true);
            Directory.Delete(_eventLogFolder, true);
        }

        [Fact]
        public void StartsWithTheConfigurationAndStops()
        {
            var configurationFolder = Directory.CreateDirectory(Path.Combine(_configHome, "Integration Framework", "Configuration"));
            // The file goes into Configuration under the Integration Framework folder of the
            // configuration home.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Framework.xml"), Path.Combine(configurationFolder.FullName, "Framework.xml"));
            var service = new EIFService();

            service.ManualStart();
            service.ManualStop();
        }

        [Fact]
        public void FailedStartThrowsAndLogsTheError()
        {
            var service = new EIFService();

            // With no Framework.xml copied, the start fails; the error must name the file and keep
            // the cause as its inner exception.
            var error = Assert.ThrowsAny<Exception>(() => service.ManualStart());

            Assert.Contains("Framework.xml", error.Message);
            Assert.NotNull(error.InnerException);
            var entries = Directory.GetFiles(Path.Combine(_eventLogFolder, "Application")).Select(File.ReadAllText);
            // The leading newline requires the error text to begin a line of the entry.
            Assert.Contains(entries, entry => entry.Contains("Source: Integration Framework")
                && entry.Contains("\nError occurred when starting"));
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }
    }
}
