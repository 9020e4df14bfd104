using System.ServiceModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Notifications
{
  // This service is designed to provide actionable notifications that are personalized and rely on the garage.

  [ServiceContract(SessionMode = SessionMode.Required)]
  public interface INotificationService
  {
    /// <summary>
    /// Declares no FaultContract, unlike the other contracts, so no typed fault detail is promised.
    /// </summary>
    [OperationContract]
    Task<NotificationResponse> GetNotificationsAsync(NotificationRequest request);
  }
}
