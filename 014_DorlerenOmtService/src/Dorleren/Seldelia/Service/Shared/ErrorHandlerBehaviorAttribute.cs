/*
 * A service behavior, applied as an attribute, that builds one error handler from a given type and
 * registers it on each ChannelDispatcher of the host when dispatch behaviors are applied. The
 * handler type needs a public parameterless constructor and must implement IErrorHandler, or the
 * creation or the cast throws.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Dorleren.Omt.Service.Shared
{
    public class ErrorHandlerBehaviorAttribute : Attribute, IServiceBehavior
    {
        private readonly Type m_errorHandlerType;

        public ErrorHandlerBehaviorAttribute(Type handlerType)
        {
            m_errorHandlerType = handlerType;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // One instance is created per call and shared by all dispatchers.
            var handler = (IErrorHandler)Activator.CreateInstance(m_errorHandlerType);
            foreach (var dispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                var dispatcher = dispatcherBase as ChannelDispatcher;
                // Dispatchers that are not ChannelDispatcher become null and are skipped.
                dispatcher?.ErrorHandlers.Add(handler);
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}
