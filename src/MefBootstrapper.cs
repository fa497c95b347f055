using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace dcch30_gost5_5_2007
{
    using Caliburn.Micro;

    /// <summary>
    /// A base implementation of <see cref="Bootstrapper"/> that uses the <see cref="System.ComponentModel.Composition"/> framework.
    /// </summary>
    public class MefBootstrapper : Bootstrapper<IShell>
    {
        CompositionContainer container;

        /// <summary>
        /// By default, the framework provides instances of IWindowManager, IEventAggregator, the actual Shell Model, and itself.
        /// This method allows you to configure additional or different parts.
        /// </summary>
        protected override void Configure()
        {
            // Every assembly Caliburn.Micro knows of becomes a catalog, so exports such as the
            // shell view model are discovered automatically.
            container = new CompositionContainer(
                new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x))));

            var batch = new CompositionBatch();

            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            // The container registers itself so parts can import it.
            batch.AddExportedValue(container);

            container.Compose(batch);
        }

        /// <summary>
        /// Override this to provide an IoC specific implementation.
        /// </summary>
        /// <param name="serviceType">The service to locate.</param>
        /// <param name="key">The key to locate.</param>
        /// <returns>The located service.</returns>
        protected override object GetInstance(Type serviceType, string key)
        {
            // An empty key falls back to the type's contract name; the first matching export is
            // returned and a missing one throws.
            var contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            var exports = container.GetExportedValues<object>(contract);

            if (exports.Count() > 0)
            {
                return exports.First();
            }

            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }

        /// <summary>
        /// Override this to provide an IoC specific implementation
        /// </summary>
        /// <param name="serviceType">The service to locate.</param>
        /// <returns>The located services.</returns>
        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
        }

        /// <summary>
        /// Override this to provide an IoC specific implementation.
        /// </summary>
        /// <param name="instance">The instance to perform injection on.</param>
        protected override void BuildUp(object instance)
        {
            container.SatisfyImportsOnce(instance);
        }
    }
}
