/*
 * Installs the service installer inside a transacted installer aimed at the service assembly,
 * uninstalls it again, and then checks the service name, automatic start and network service
 * account carried by its child installers.
 */
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using Belnelia.Enterprise.Integration.Framework.WindowsService;
using Xunit;

namespace Belnelia.Enterprise.Integration.Framework.Tests
{
    public class EIFServiceInstallerTests
    {
        [Fact]
        public void InstallThenUninstallRegistersTheAutomaticNetworkService()
        {
            var serviceInstaller = new EIFServiceInstaller();
            var installer = new TransactedInstaller();
            installer.Installers.Add(serviceInstaller);
            // Install reads the path of the executable to register from the assemblypath parameter
            // of this context.
            installer.Context = new InstallContext(null, new[] { "/assemblypath=" + typeof(EIFService).Assembly.Location });

            installer.Install(new Hashtable());
            installer.Uninstall(null);

            // Single fails the test unless there is exactly one installer of each kind.
            var service = serviceInstaller.Installers.OfType<ServiceInstaller>().Single();
            var process = serviceInstaller.Installers.OfType<ServiceProcessInstaller>().Single();
            Assert.Equal("Contoso Enterprise Integration Framework", service.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
            Assert.Equal(ServiceAccount.NetworkService, process.Account);
        }
    }
}
