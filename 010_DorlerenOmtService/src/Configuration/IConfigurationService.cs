using System.Threading.Tasks;
using System.ServiceModel;
using Dorleren.Omt.Service.Faults;

namespace Dorleren.Omt.Service.Configuration
{
    #region Service definition
    /// <summary>
    /// Defines a service contract called IConfigurationService
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IConfigurationService
    {
        /// <summary>
        /// This is used to fetch configuration settings
        /// </summary>
        /// <returns><see cref="ConfigurationSettingsResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<ConfigurationSettingsResponse> GetConfigurationSettingsAsync();

        /// <summary>
        /// This is used to update the configuration settings to the configuration service representation
        /// </summary>
        /// <param name="request">The data structure containing all the fields to be updated. This data structure can include properties that are not stored in the configuration file (this is intentional).</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task SetConfigurationSettingsAsync(ConfigurationSettingsRequest request);

        /// <summary>
        /// Sets certain proxy settings without needing to retrieve the additional settings
        /// </summary>
        /// <param name="request">Proxy info to initialize.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task ConfigureServiceProxyAsync(ProxyInfoRequest request);

        /// <summary>
        /// Whether the service starts automatically (the tray's background permission)
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<ServiceStartupResponse> GetStartupConfigurationAsync();

        /// <summary>
        /// Turns automatic start of the service on or off
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task SetStartupConfigurationAsync(ServiceStartupRequest request);

        /// <summary>
        /// Gets this PC installation's identifier
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ServiceInfoResponse GetServiceInfo();

        /// <summary>
        /// Asks the service to shut down
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task RequestShutdownAsync(ShutdownRequest request);
}
    #endregion

    #region Enumerations
    /// <summary>
    /// Represents the possible configurations for the proxy server setting
    /// </summary>
    public enum ProxyOption
    {
        /// <summary>
        /// Proxy server is not used.
        /// </summary>
        Off,
        /// <summary>
        /// Proxy server is used and the proxy server URI is automatically detected.
        /// </summary>
        Auto,
        /// <summary>
        /// Proxy server is used and the proxy server URI is manually specified by the user.
        /// </summary>
        Manual
    };

    #endregion
}
