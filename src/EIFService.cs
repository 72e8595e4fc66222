using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.Threading;
using System.Configuration.Install;
using System.Security;
using Belnelia.Enterprise.Integration.Framework.Utilities;

namespace Belnelia.Enterprise.Integration.Framework.WindowsService
{
    /// <summary>
    /// Windows service host for the integration engine. OnStart starts the engine, then a worker
    /// thread that idles until OnStop clears _runFramework and then stops the engine.
    /// </summary>
    public class EIFService : ServiceBase
    {
        private readonly string _eventSource = "Integration Framework";

        private Thread _frameworkThread;
        private IEnterpriseFramework _framework;
        /// <summary>
        /// Volatile so the worker thread sees the flag cleared by OnStop without stale caching.
        /// </summary>
        private volatile bool _runFramework;

        public EIFService()
        {
            CanPauseAndContinue = false;
            CanStop = true;
        }

        /// <summary>
        /// Console entry points. OnStart and OnStop are protected, so Program reaches them through
        /// these wrappers.
        /// </summary>
        public void ManualStart()
        {
            OnStart(new string[0]);
        }
        public void ManualStop()
        {
            OnStop();
        }
        
        protected override void OnStart(string[] args)
        {
            base.OnStart(args);

            /* 
             * IF RUNNING AS A SERVICE:
             * Tell the SCM we need additional time to startup. This pauses the service startup process for 5 minutes.
             * We do this because the Framework must parse through all of the configuration files before it can come online and
             * the SCM would take longer than the 30 seconds it allots to start the service.
             */
            if (!Environment.UserInteractive && Type.GetType("Mono.Runtime") == null)
            {
                // Only under the SCM; interactive runs have no SCM to ask, and under Mono, where
                // UserInteractive is always false, mono-service sets no start timeout and
                // RequestAdditionalTime throws NotImplementedException. 300000 ms is 5 minutes.
                RequestAdditionalTime(300000);
            }

            /*
             * Launch our service.
             */
            try
            {
                // Set before the thread starts so the worker loop never sees false on its first
                // check.
                _runFramework = true;
                _framework = EnterpriseFramework.Instance;
                // Start runs on this thread, so configuration errors reach the catch below and
                // fail the service start.
                _framework.Start(StringUtilities.GetDefaultFrameworkAppDataDirectory() + @"Configuration\Framework.xml");

                _frameworkThread = new Thread(RunFramework);
                _frameworkThread.Start();
            }
            catch (Exception ex)
            {
                this.GetLog()?.WriteEntry("Error occurred when starting Contoso Enteprise Integration Framework.\n" +
                		                 "Message: " + ex.Message + "\n" +
                		                 "InnerMessage: " + ((ex.InnerException != null) ? ex.InnerException.Message : ""), EventLogEntryType.Error);
                // Rethrown so the SCM or the console caller sees the start as failed.
                throw ex;
            }
        }

        /// <summary>
        /// Polls every 4 s, so a stop can wait up to about 4 s before the engine's Stop is called.
        /// </summary>
        private void RunFramework()
        {
            try
            {
                while (_runFramework)
                {
                    Thread.Sleep(4000);
                }

                _framework.Stop();
                _framework = null;
            }
            catch (Exception ex)
            {
                // Errors here are only logged; OnStop still returns once the thread ends.
                this.GetLog()?.WriteEntry("Error occurred when stopping Contoso Enteprise Integration Framework.\n" +
                                         "Message: " + ex.Message + "\n" +
                                         "InnerMessage: " + ((ex.InnerException != null) ? ex.InnerException.Message : ""), EventLogEntryType.Error);
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            
            /*
             * Start shutdown of the Framework.  This should block our process UNTIL all adapters and connections are shut down.
             */
            try
            {
                // Throws if OnStart failed before the thread was created, because _frameworkThread
                // is null then.
                _runFramework = false;

                // wait for framework to stop
                while (_frameworkThread.IsAlive)
                {
                    // Blocks until the worker has called the engine's Stop, so the process does
                    // not exit mid-shutdown.
                    Thread.Sleep(1500);
                }

                _frameworkThread = null;
            }
            catch (Exception ex)
            {
                this.GetLog()?.WriteEntry("Error occurred when stopping Contoso Enteprise Integration Framework.\n" +
                                         "Message: " + ex.Message + "\n" +
                                         "InnerMessage: " + ((ex.InnerException != null) ? ex.InnerException.Message : ""), EventLogEntryType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Creating a source needs administrative rights; under the installed account SourceExists
        /// or CreateEventSource may throw a SecurityException while the source is not registered.
        /// Then there is no log to write to and null is returned, so the error being logged stands.
        /// </summary>
        private EventLog GetLog()
        {
            try
            {
                // check if the source name is created for this application
                if (!EventLog.SourceExists(_eventSource))
                {
                    //create event source if it is not created already
                    EventLog.CreateEventSource(_eventSource, "Application");			
                }
            }
            catch (SecurityException)
            {
                return null;
            }

            return new EventLog {Source = _eventSource};
        }

        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
