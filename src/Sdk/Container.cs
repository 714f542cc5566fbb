/*
 * Once the container is built, marked classes are created eagerly and the container is handed to a
 * locator through a callback. The plug-in then runs with its subscription, whose disposal is tied
 * to the container's.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Autofac;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Serilog;

namespace Plugin.Sdk.Extensions.Container {
    /// <summary>
    /// The steps of EntryPoint after Build, each answering the container for the next.
    /// </summary>
    public static class ContainerExtensions {
        public static IContainer CreateAllWithPrecreationAttribute(this IContainer container) {
            // Distinct gives one Resolve per class even when several registrations share it.
            // Passing false means a marked base class does not mark its subclasses.
            var types = container.ComponentRegistry.Registrations.Select(registration => registration.Activator.LimitType)
                                 .Where(type => type.IsDefined(typeof(PrecreationAttribute), false)).Distinct();
            foreach (var type in types) {
                // Resolving activates the instance, so any OnActivated handlers of its
                // registration run now.
                container.Resolve(type);
            }
            return container;
        }

        public static IContainer SetContainerToLocator(this IContainer container, Action<IContainer> setContainer) {
            setContainer(container);
            return container;
        }

        /// <summary>
        /// The subscription is disposed with the container, since EntryPoint.Dispose disposes only the container.
        /// </summary>
        public static IContainer RunPlugin(this IContainer container, IFrontPlugin frontPlugin, CompositeDisposable subscription, string projectName, string releaseVersion,
                                           string releaseType) {
            frontPlugin.Run(container, subscription);
            container.Disposer.AddInstanceForDisposal(subscription);
            // With iiko-sdk-v7, 0.1.162 and dev, this reaches the host log as "iiko-sdk-v7 0.1.162
            // (dev) started", since the host sink renders strings unquoted.
            container.Resolve<ILogger>().Information("{ProjectName} {ReleaseVersion} ({ReleaseType}) started", projectName, releaseVersion, releaseType);
            return container;
        }
    }
}
