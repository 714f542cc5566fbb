/*
 * EntryPoint builds an Autofac container with logging, host services, and the processors, handlers
 * and workers of this assembly. It then creates the Precreation-marked instances, hands the
 * container to PluginContext and runs FrontPlugin. Dispose undoes this in order: FrontPlugin.Stop,
 * container disposal, then a Serilog flush. PluginContext lets static code resolve host services
 * from that container.
 */
using System;
using System.Reactive.Disposables;
using Awesome.Iiko.ViewSession;
using Autofac;
using Plugin.Sdk.Extensions.Builder;
using Plugin.Sdk.Extensions.Container;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Security;
using IServiceProvider = System.IServiceProvider;

namespace Plugin {
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint: Resto.Front.Api.IFrontPlugin, IDisposable {
        private readonly System.Reflection.Assembly _assembly;
        /// <summary>
        /// Passed to every AddAndRegister step and to RunPlugin, so the subscriptions they create
        /// are collected in one composite.
        /// </summary>
        private readonly CompositeDisposable _subscription;
        /// <summary>
        /// If construction fails before the chain finishes, this stays null. The container calls in
        /// Dispose then throw and are caught by its general handlers.
        /// </summary>
        private readonly IContainer _container = null!;
        private readonly Sdk.Interfaces.IFrontPlugin _frontPlugin;


        public EntryPoint() {
            // Any setup failure is logged to the host log and not thrown, so the object still
            // exists and fields after the failing step keep their default values.
            try {
                ViewSession.Initialize();
                _subscription = new CompositeDisposable();
                _assembly = System.Reflection.Assembly.GetExecutingAssembly();
                _frontPlugin = new FrontPlugin();
                // Tags are read before the builder chain because AddLogger takes them as an
                // argument.
                var tags = _frontPlugin.GetTags();
                // Registrations are made on the builder first, then Build, instance creation and
                // the PluginContext handoff follow, and RunPlugin comes last.
                _container = new ContainerBuilder()
                            .AddLogger(Consts.SentryDsn, Consts.ReleaseType, Consts.ReleaseVersion, tags, Resto.Front.Api.PluginContext.Operations.GetHostTerminal(), Resto.Front.Api.PluginContext.Operations.GetHostTerminalsGroup(), Resto.Front.Api.PluginContext.Operations.GetHostRestaurant(), Resto.Front.Api.PluginContext.Log)
                             .AddIiko(Consts.IikoUserPin)
                             .AddAndRegisterChequeTaskProcessor(_assembly, _subscription)
                             .AddAndRegisterPluginStateHandler(_subscription)
                             .AddAndRegisterPaymentProcessors(_assembly, _subscription)
                             .AddPluginConfigurations(_frontPlugin)
                             .AddAndRegisterHandlers(_assembly, _subscription)
                             .AddAndRegisterWorkers(_assembly, _subscription)
                             .Build()
                             .CreateAllWithPrecreationAttribute()
                             .SetContainerToLocator(PluginContext.SetContainer)
                             .RunPlugin(_frontPlugin, _subscription, Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception ex) {
                Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
            }
        }

        public void Dispose() {
            try {
                // Stop receives the container while it is still undisposed, so services resolved
                // from it remain usable.
                _frontPlugin.Stop(_container);
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException ex) {
                Resto.Front.Api.PluginContext.Log.Warn(ex.Message);
            }
            catch (Exception ex) {
                Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
            }

            // Runs whether or not Stop threw.
            try {
                _container.Dispose();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException ex) {
                Resto.Front.Api.PluginContext.Log.Warn(ex.Message);
            }
            catch (Exception ex) {
                Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushes buffered Serilog events once the container is gone, which is why the final
            // message goes to the host log instead.
            Serilog.Log.CloseAndFlush();

            Resto.Front.Api.PluginContext.Log.Info("Plugin stopped.");
        }
    }
    
    public static class PluginContext {
        /// <summary>
        /// Null until SetContainer is called, and each property below uses ?. so it returns null
        /// until then.
        /// </summary>
        private static IContainer? _container;

        /// <summary>
        /// Each property resolves from the container on every read and caches nothing.
        /// </summary>
        [Obsolete("Необходимо избавится от применения.")]
        public static Resto.Front.Api.ILog? IikoLogger    => _container?.Resolve<Resto.Front.Api.ILog>();

        [Obsolete("Необходимо избавится от применения.")]
        public static ICredentials? Credentials          => _container?.Resolve<ICredentials>();

        [Obsolete("Необходимо избавится от применения.")]
        public static IServiceProvider? Services          => _container?.Resolve<IServiceProvider>();

        [Obsolete("Необходимо избавится от применения.")]
        public static Resto.Front.Api.ILicensingService? Licensing         => _container?.Resolve<Resto.Front.Api.ILicensingService>();

        [Obsolete("Необходимо избавится от применения.")]
        public static Resto.Front.Api.IOperationService? Operations          => _container?.Resolve<Resto.Front.Api.IOperationService>();

        [Obsolete("Необходимо избавится от применения.")]
        public static Resto.Front.Api.INotificationService? Notifications       => _container?.Resolve<Resto.Front.Api.INotificationService>();

        [Obsolete("Необходимо избавится от применения.")]
        public static Resto.Front.Api.IPluginIntegrationService? Integration       => _container?.Resolve<Resto.Front.Api.IPluginIntegrationService>();

        /// <summary>
        /// Replaces any previously set container without disposing it.
        /// </summary>
        public static void SetContainer(IContainer container) {
            _container = container;
        }
    }
}
