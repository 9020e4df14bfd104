/*
 * Autofac module for the marine services: MarineService and FileUtil are registered as single
 * instances, ChartInstallOperation is registered by type, and a factory delegate is registered
 * that builds chart projections.
 */
using System.Net.Http;
using Autofac;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Shared.IO;

namespace Dorleren.Omt.Service.Marine
{
    public class MarineModule: Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<MarineService>().AsImplementedInterfaces().SingleInstance();
            // The file utility, downloader and HttpClient are resolved when the delegate is built
            // and captured, so every call of that delegate reuses those same instances.
            builder.Register(componentContext =>
            {
                IComponentContext context = componentContext.Resolve<IComponentContext>();
                IFileUtil fileUtil = context.Resolve<IFileUtil>();
                IFileDownloader fileDownloader = context.Resolve<IFileDownloader>();
                HttpClient httpClient = context.Resolve<HttpClient>();
                // Exposed as Func<ChartInstallRequest, Task<IChartProjection>> so consumers get
                // back a fully computed projection without constructing ChartProjection directly.
                return new System.Func<ChartInstallRequest, System.Threading.Tasks.Task<IChartProjection>>(async request =>
                {
                    return await ChartProjection.ProjectAsync(request, fileUtil, fileDownloader, httpClient);
                });
            });
            builder.RegisterType<ChartInstallOperation>();
            builder.RegisterType<FileUtil>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
