/*
 * Registers the map-update services with Autofac. It registers every type in the executing
 * assembly that implements ITransformRule or ICapacityRule, plus ordered read-only lists of those
 * rules, the projector, the map activator and its factory, and the two update operations. A
 * consumer that takes IReadOnlyList<ITransformRule> or IReadOnlyList<ICapacityRule> receives the
 * rules in the order written below, so reordering a list changes the order the consumer gets them
 * in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autofac;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Map.Rules;
using Module = Autofac.Module;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class MapUpdateModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Assembly scanning registers each matching type as itself, which lets the lists below
            // resolve the concrete rule classes by name.
            builder.RegisterAssemblyTypes(assembly).Where(t => typeof(ITransformRule).IsAssignableFrom(t));
            builder.RegisterAssemblyTypes(assembly).Where(t => typeof(ICapacityRule).IsAssignableFrom(t));
            
            builder.Register<IReadOnlyList<ITransformRule>>(c =>
            {
                var componentContext = c.Resolve<IComponentContext>();
                return new List<ITransformRule>
                {
                    componentContext.Resolve<Nuvi500Rule>(),
                    componentContext.Resolve<ParentRegionRule>(),
                    componentContext.Resolve<IrrelevantAdditionsRule>(),
                    componentContext.Resolve<GMap3D1Rule>()
                }.AsReadOnly();
            });

            builder.Register<IReadOnlyList<ICapacityRule>>(c =>
            {
                var componentContext = c.Resolve<IComponentContext>();
                return new List<ICapacityRule>
                {
                    componentContext.Resolve<GartavikAoemRule>(),
                    componentContext.Resolve<AutomotiveOemRule>(),
                    componentContext.Resolve<Under2GBRule>(),
                    componentContext.Resolve<InternalInstallRule>(),
                    componentContext.Resolve<MediaRule>(),
                    componentContext.Resolve<LanguagePackRule>(),
                    componentContext.Resolve<SdRule>(),
                    componentContext.Resolve<SuppMaps1Rule>(),
                    componentContext.Resolve<SmallerRegionRule>()
                }.AsReadOnly();
            });
            // AsImplementedInterfaces exposes Projector only through its interfaces, not as
            // Projector itself.
            builder.RegisterType<Projector>().AsImplementedInterfaces();
            builder.RegisterType<MapActivator>();
            // Wraps Autofac's generated Func<Request, MapActivator> so callers can ask for the
            // IContentActivator form; with the default lifetime, each call builds a new
            // MapActivator from the request.
            builder.Register<Func<MapActivator.Request, IContentActivator>>(c =>
            {
                var factory = c.Resolve<Func<MapActivator.Request, MapActivator>>();
                return request => factory(request);
            });
            builder.RegisterType<UpdateMapOperation>();
            builder.RegisterType<UpdateGeminiMapOperation>();
        }
    }
}
