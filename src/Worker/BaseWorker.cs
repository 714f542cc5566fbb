using System;
using System.Threading;
using Serilog;

namespace Awesome.Worker.Base {
    /// <summary>
    /// Calls Elapsed once every interval on a background timer. The next tick is scheduled only after the
    /// last one ended, so two never run at once; a tick that throws is logged and the schedule goes on.
    /// </summary>
    public abstract class BaseWorker : IDisposable {
        private readonly string _name;
        private readonly TimeSpan _interval;
        private readonly Timer _timer;
        private readonly object _gate = new object();
        private bool _disposed;

        protected ILogger Logger { get; }

        protected BaseWorker(string name, TimeSpan interval, bool startNow, ILogger logger) {
            _name = name;
            _interval = interval;
            Logger = logger;
            _timer = new Timer(_ => Tick(), null, startNow ? interval : Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        public abstract void Elapsed();

        private void Tick() {
            lock (_gate) {
                if (_disposed) {
                    return;
                }
                try {
                    Elapsed();
                }
                catch (Exception ex) {
                    Logger.Error(ex, "Worker {WorkerName} failed: {Message}", _name, ex.Message);
                }
                _timer.Change(_interval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Waits for a running tick to end; after it no tick runs.
        /// </summary>
        public void Dispose() {
            lock (_gate) {
                _disposed = true;
                _timer.Dispose();
            }
        }
    }
}
