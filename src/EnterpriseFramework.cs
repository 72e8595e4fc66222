using System;
using System.Xml;

namespace Belnelia.Enterprise.Integration.Framework
{
    /// <summary>
    /// The one integration engine of the process. Start parses the configuration on the caller's
    /// thread, so a missing or malformed file fails the start.
    /// </summary>
    public class EnterpriseFramework : IEnterpriseFramework
    {
        private static readonly EnterpriseFramework _instance = new EnterpriseFramework();

        private XmlDocument _configuration;

        private EnterpriseFramework()
        {
        }

        public static EnterpriseFramework Instance
        {
            get { return _instance; }
        }

        public void Start(string configurationFile)
        {
            var configuration = new XmlDocument();

            try
            {
                configuration.Load(configurationFile);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not load the configuration file " + configurationFile + ".", ex);
            }

            _configuration = configuration;
        }

        public void Stop()
        {
            _configuration = null;
        }
    }
}
