/*
 * Holds the plugin-specific hooks that EntryPoint calls during startup and shutdown. Here it
 * returns an empty tag set, adds no registrations, and Run and Stop do nothing.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using Autofac;

namespace Plugin {
    public class FrontPlugin : Sdk.Interfaces.IFrontPlugin{
        public Dictionary<string, string> GetTags() => new Dictionary<string, string>();

        public void Configuration(ContainerBuilder builder) {
        }

        public void Run(IContainer container, CompositeDisposable subscription) {
        }

        public void Stop(IContainer container) {
            
        }
    }
}
