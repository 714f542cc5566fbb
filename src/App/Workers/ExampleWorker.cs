/*
 * Runs a named periodic job every 10 seconds through BaseWorker, writing one log line on each
 * tick.
 */
using System;
using Awesome.Worker.Base;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Serilog;

namespace Plugin.App.Workers {
    [Precreation]
    public class ExampleWorker : BaseWorker, IWorker {
        public ExampleWorker(ILogger logger) : base("ExampleWorker", TimeSpan.FromSeconds(10), true, logger) {
        }

        public override void Elapsed() {
            Logger.Information("Worker is worked!");
        }
    }
}
