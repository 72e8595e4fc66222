namespace Belnelia.Enterprise.Integration.Framework
{
    /// <summary>
    /// The integration engine as the service host sees it.
    /// </summary>
    public interface IEnterpriseFramework
    {
        /// <summary>
        /// Loads the configuration file and brings the engine online. Errors are thrown to the caller.
        /// </summary>
        void Start(string configurationFile);

        /// <summary>
        /// Releases what Start loaded.
        /// </summary>
        void Stop();
    }
}
