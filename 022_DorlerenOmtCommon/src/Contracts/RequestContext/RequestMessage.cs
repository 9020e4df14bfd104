namespace Dorleren.Omt.Common.Contracts.RequestContext
{
    /// <summary>
    /// One message recorded while a request is handled (see <see cref="IRequest.RequestMessages"/>).
    /// </summary>
    public class RequestMessage
    {
    }
}
