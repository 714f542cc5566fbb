using System;
using Serilog;

namespace Plugin.Sdk {
    /// <summary>
    /// Created straight after Build and disposed with the subscription at stop.
    /// </summary>
    public sealed class PluginStateHandler : IDisposable {
        private readonly ILogger _logger;

        public PluginStateHandler(ILogger logger) {
            _logger = logger;
            _logger.Information("Plugin state: running");
        }

        public void Dispose() {
            _logger.Information("Plugin state: stopped");
        }
    }
}
