/*
 * Builds an express launch analytic event for the methods this PostSharp aspect is applied to and
 * returns it to the AnalyticAspect base, which is constructed with a service route. At build time
 * the target class must have exactly one IConfigurationService field. At run time that field is
 * looked up once, and on each call its value decides whether a request is built at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared.Aspects;
using Dorleren.Omt.Util;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;

namespace Dorleren.Omt.Express.Analytics
{
    [Serializable]
    public class LaunchAnalyticAspect : Service.Shared.Aspects.AnalyticAspect
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reflection data is not serialized with the aspect, so RuntimeInitialize fills this in at
        /// run time instead of carrying it over from build time.
        /// </summary>
        [NonSerialized]
        private FieldInfo m_configurationServiceField;

        public LaunchAnalyticAspect()
            : base("Rce/ProtobufApi/ApplicationService/ReportAnalyticEvent")
        {
        }

        public override Boolean CompileTimeValidate(MethodBase method)
        {
            var type = method.ReflectedType;
            var analyzedClassLogMessage = "Analyzed class " + ClassLogName + " {0}";

            // Zero matching fields and two or more both fail the build, which lets
            // RuntimeInitialize take First() without a guard.
            if (AnalyticUtil.GetFieldInfos<IConfigurationService>(type).Count() != 1)
            {
                throw new InvalidAnnotationException(String.Format(analyzedClassLogMessage, "must have exactly one IConfigurationService field."));
            }

            return base.CompileTimeValidate(method);
        }

        public override void RuntimeInitialize(MethodBase method)
        {
            var type = method.ReflectedType;
            m_configurationServiceField = AnalyticUtil.GetFieldInfos<IConfigurationService>(type).First();

            base.RuntimeInitialize(method);
        }

        /// <summary>
        /// A null return means no request is sent. The two early returns cover a static target,
        /// which has no instance, and a configuration field that is null or holds another type at
        /// call time.
        /// </summary>
        protected override Object CreateAnalytic(MethodExecutionArgs args)
        {
            if (args.Instance == null)
            {
                Logger.Info("Failed to send analytic. Aspect instance was null for {0}.", ClassLogName);
                return null;
            }

            var instance = args.Instance;
            if (!(m_configurationServiceField.GetValue(instance) is IConfigurationService))
            {
                Logger.Info("Failed to send analytic. Could not get configuration service channel to obtain Guid.");
                return null;
            }

            // .Result blocks the calling thread until the settings load; their installation Guid
            // identifies this install in the client info.
            var settings = SettingsManager.GetAsync<ApplicationSettings>().Result;

            var analyticRequest = new ExpressAnalyticEventRequest
            {
                ClientInfo = AnalyticUtil.CreateClientInfo("express", AssemblyUtil.Version, settings.InstallationGuid)
            };

            var launchEvent = new ExpressLaunchEvent
            {
                ComponentName = "express",
                ComponentVersion = AssemblyUtil.Version,
                LaunchMethod = ExpressLaunchMethod.Viaout,
                Timestamp = DateTime.UtcNow,
            };

            analyticRequest.LaunchEvents = new List<ExpressLaunchEvent> { launchEvent };
            Log(analyticRequest.ClientInfo, launchEvent);

            return analyticRequest;
        }

        /// <summary>
        /// Placeholder names stand in when the client info is null, so the debug line still prints.
        /// </summary>
        private static void Log(EventClientInfo clientInfo, ExpressLaunchEvent launch)
        {
            var clientName = clientInfo != null ? clientInfo.ApplicationName : "NoAppName";
            var clientVersion = clientInfo != null ? clientInfo.ApplicationVersion : "NoVersion";

            Logger.Debug("Launch Analytic [Client: {0}] [Launch Client: {1}] [Version: {2}] [Launch Version: {3}]",
                clientName, launch.ComponentName, clientVersion, launch.ComponentVersion);
        }
    }
}
