using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using NLog;

namespace Dorleren.Omt.Service.Shared
{
    /// <summary>
    /// The WCF error handler that ErrorHandlerBehavior adds to a service host: an exception that a
    /// service call lets out is logged and goes back to the client as a fault with its message.
    /// </summary>
    public class ErrorHandler : IErrorHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool HandleError(Exception error)
        {
            Logger.Error(error, "Unhandled error in a service call");
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (error is FaultException)
            {
                return;
            }

            var faultException = new FaultException(error.Message);
            fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
        }
    }
}
