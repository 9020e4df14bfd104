/*
 * Autofac module that registers ChartsViewModel and MarineUtils with the container.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Marine
{
    using Autofac;
    using Autofac.Core;

    public class MarineModule
        : Autofac.Module
    {
        #region Method Override

        protected override void Load(
            ContainerBuilder builder)
        {
            // Any ChartsViewModel constructor parameter typed as a string sequence or a string
            // receives null instead of a container-resolved value. A string does not match the
            // first predicate, so the two rules never overlap.
            var enumerableParam = new ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<IEnumerable<string>>(),
                (p, c) => null);
            var stringParam = new ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<string>(),
                (p, c) => null);

            builder.RegisterType<ChartsViewModel>()
                .WithParameter(enumerableParam)
                .WithParameter(stringParam);

            builder.RegisterType<MarineUtils>();
        }

        #endregion
    }
}
