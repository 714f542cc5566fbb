using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reflection;
using Autofac;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Devices;
using Sentry;
using Serilog;
using IFrontPlugin = Plugin.Sdk.Interfaces.IFrontPlugin;

namespace Plugin.Sdk.Extensions.Builder {
    /// <summary>
    /// The registration steps of EntryPoint, each answering the builder for the next.
    /// </summary>
    public static class ContainerBuilderExtensions {
        /// <summary>
        /// One Serilog logger, also Serilog.Log.Logger, writing to the host log and to Sentry. The tags and
        /// the host's names go on every event and into Sentry's scope. Sentry's handle is disposed with the
        /// container, so what is queued is sent at stop.
        /// </summary>
        public static ContainerBuilder AddLogger(this ContainerBuilder builder, string sentryDsn, string releaseType, string releaseVersion, Dictionary<string, string> tags,
                                                 ITerminal terminal, ITerminalsGroup terminalsGroup, IRestaurant restaurant, ILog hostLog) {
            var allTags = new Dictionary<string, string>(tags) {
                ["Terminal"] = terminal.Name, ["TerminalsGroup"] = terminalsGroup.Name, ["Restaurant"] = restaurant.Name
            };
            builder.RegisterInstance(SentrySdk.Init(options => {
                options.Dsn = sentryDsn;
                options.Environment = releaseType;
                options.Release = releaseVersion;
            }));
            SentrySdk.ConfigureScope(scope => scope.SetTags(allTags));

            var configuration = new LoggerConfiguration().MinimumLevel.Verbose()
                                                         .WriteTo.Sink(new HostLogSink(hostLog))
                                                         .WriteTo.Sink(new SentrySink());
            foreach (var tag in allTags) {
                configuration.Enrich.WithProperty(tag.Key, tag.Value);
            }
            Log.Logger = configuration.CreateLogger();
            // Flushed and closed by EntryPoint.Dispose through Serilog.Log.CloseAndFlush.
            builder.RegisterInstance(Log.Logger).ExternallyOwned();
            return builder;
        }

        /// <summary>
        /// The host's services that Resto.Front.Api.PluginContext hands in, the credentials of the user pin
        /// and a service provider over the container.
        /// </summary>
        public static ContainerBuilder AddIiko(this ContainerBuilder builder, string userPin) {
            builder.RegisterInstance(Resto.Front.Api.PluginContext.Log).ExternallyOwned();
            builder.RegisterInstance(Resto.Front.Api.PluginContext.Operations).ExternallyOwned();
            builder.RegisterInstance(Resto.Front.Api.PluginContext.Notifications).ExternallyOwned();
            builder.RegisterInstance(Resto.Front.Api.PluginContext.Licensing).ExternallyOwned();
            builder.RegisterInstance(Resto.Front.Api.PluginContext.Integration).ExternallyOwned();
            builder.Register(context => context.Resolve<IOperationService>().AuthenticateByPin(userPin)).SingleInstance();
            builder.Register(context => (IServiceProvider)context.Resolve<ILifetimeScope>()).ExternallyOwned();
            return builder;
        }

        public static ContainerBuilder AddAndRegisterChequeTaskProcessor(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription) =>
            builder.AddAll<IChequeTaskProcessor>(assembly, subscription, (operations, processor) => operations.RegisterChequeTaskProcessor(processor));

        public static ContainerBuilder AddAndRegisterPaymentProcessors(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription) =>
            builder.AddAll<IPaymentProcessor>(assembly, subscription, (operations, processor) => operations.RegisterPaymentSystem(processor));

        public static ContainerBuilder AddAndRegisterHandlers(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription) =>
            builder.AddAll<IEventsHandler>(assembly, subscription);

        public static ContainerBuilder AddAndRegisterWorkers(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription) =>
            builder.AddAll<IWorker>(assembly, subscription);

        public static ContainerBuilder AddAndRegisterPluginStateHandler(this ContainerBuilder builder, CompositeDisposable subscription) {
            builder.RegisterType<PluginStateHandler>().SingleInstance().ExternallyOwned().AutoActivate()
                   .OnActivated(e => subscription.Add(e.Instance));
            return builder;
        }

        public static ContainerBuilder AddPluginConfigurations(this ContainerBuilder builder, IFrontPlugin frontPlugin) {
            frontPlugin.Configuration(builder);
            return builder;
        }

        /// <summary>
        /// One instance of each class of the assembly that implements T. When it is created, its registration
        /// with the host (if any) and the instance itself go into the subscription, so both end at stop.
        /// </summary>
        private static ContainerBuilder AddAll<T>(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription,
                                                  Func<IOperationService, T, IDisposable>? registerWithHost = null) where T : notnull {
            builder.RegisterAssemblyTypes(assembly).AssignableTo<T>().As<T>().AsSelf().SingleInstance().ExternallyOwned()
                   .OnActivated(e => {
                       if (registerWithHost != null) {
                           subscription.Add(registerWithHost(e.Context.Resolve<IOperationService>(), (T)e.Instance));
                       }
                       if (e.Instance is IDisposable disposable) {
                           subscription.Add(disposable);
                       }
                   });
            return builder;
        }
    }
}
