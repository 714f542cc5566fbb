using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Autofac;

namespace Plugin.Sdk.Attributes {
    /// <summary>
    /// Marks a registered class that CreateAllWithPrecreationAttribute creates straight after Build.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrecreationAttribute : Attribute { }
}

namespace Plugin.Sdk.Interfaces {
    public interface IFrontPlugin {
        Dictionary<string, string> GetTags();
        void Configuration(ContainerBuilder builder);
        void Run(IContainer container, CompositeDisposable subscription);
        void Stop(IContainer container);
    }

    /// <summary>
    /// Marks the plug-in's handlers of host events, found and created by AddAndRegisterHandlers.
    /// </summary>
    public interface IEventsHandler { }

    /// <summary>
    /// Marks the plug-in's background workers, found and created by AddAndRegisterWorkers.
    /// </summary>
    public interface IWorker { }
}
