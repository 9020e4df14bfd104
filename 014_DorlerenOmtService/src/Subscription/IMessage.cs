namespace Dorleren.Omt.Service.Subscription
{
    /// <summary>
    /// A message that ISubService publishes to its subscribers.
    /// </summary>
    public interface IMessage
    {
    }
}
