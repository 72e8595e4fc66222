/*
 * Picks how to host EIFService. From a console it starts the service directly, waits for a key and
 * then stops it. Otherwise it hands the service to ServiceBase.Run, so the service control manager
 * calls OnStart and OnStop.
 */
using System;
using System.ServiceProcess;

namespace Belnelia.Enterprise.Integration.Framework.WindowsService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            if (Environment.UserInteractive)
            {
                try
                {
                    Console.WriteLine(string.Format("[{0}] Framework is starting...", DateTime.Now));

                    var service = new EIFService();
                    
                    service.ManualStart();
                    Console.WriteLine(string.Format("[{0}] Framework started. Press any key to stop.", DateTime.Now));

                    // Blocks only the main thread; the framework keeps running on the thread that
                    // ManualStart created.
                    Console.ReadKey();

                    Console.WriteLine(string.Format("[{0}] Framework is stopping...", DateTime.Now));

                    // Returns once the framework thread has stopped the framework. That thread
                    // checks its flag every 4 seconds, so stopping can take a few seconds.
                    service.ManualStop();
                    Console.WriteLine(string.Format("[{0}] Framework stopped.", DateTime.Now));
                }
                catch (Exception ex)
                {
                    // If ManualStart throws, the stop steps are skipped and control comes here.
                    // Only the outer message and the first inner message are printed.
                    var additionalMessage = "";

                    if (ex.InnerException != null)
                    {
                        additionalMessage = "\n\nInner Message: " + ex.InnerException.Message;
                    }

                    Console.WriteLine(string.Format("[{0}] Error occured: {1}{2}.", DateTime.Now, ex.Message, additionalMessage));
                }
            }
            else
            {
                ServiceBase.Run(new EIFService());
            }
        }
    }
}
