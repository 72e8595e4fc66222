/*
 * Registers the service with the system when an installer tool runs this assembly:
 * RunInstaller(true) lets the tool find this class, and its constructor adds a service installer
 * that sets the name, start mode and description, plus a process installer that sets the account
 * the process runs under.
 */
using System.Configuration.Install;
using System.ComponentModel;
using System.ServiceProcess;

namespace Belnelia.Enterprise.Integration.Framework.WindowsService
{
      [RunInstaller(true)]
        public class EIFServiceInstaller : Installer
        {
            public EIFServiceInstaller()
            {
                var processInstaller = new ServiceProcessInstaller();
                var serviceInstaller = new ServiceInstaller();

                // Service will run under network service account
                processInstaller.Account = ServiceAccount.NetworkService;

                // Service will have Start Type of Automatic
                serviceInstaller.StartType = ServiceStartMode.Automatic;
                serviceInstaller.Description = "The Contoso Enterprise Integration Framework for Service-Oriented Applications.";

                // Service Name
                serviceInstaller.DisplayName = "Contoso Enterprise Integration Framework";
                // The service is registered under this name, which is the same as its display
                // name.
                serviceInstaller.ServiceName = "Contoso Enterprise Integration Framework";

                Installers.Add(serviceInstaller);
                Installers.Add(processInstaller);
            }
        }
}
