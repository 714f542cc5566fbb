/*
 * Checks BaseWorker's timing and failure handling through log lines captured by a HostLog, using
 * the example worker and a worker that throws on every 20 ms tick.
 */
using System;
using System.Threading;
using Awesome.Worker.Base;
using FrontHost;
using Plugin.App.Workers;
using Plugin.Sdk;
using Serilog;
using Xunit;

namespace Plugin.Tests {
    public class BaseWorkerTests {
        private readonly HostLog _log = new HostLog();
        /// <summary>
        /// Each read builds a new logger into the same HostLog. With no minimum level set, Serilog
        /// drops Debug and Verbose events.
        /// </summary>
        private ILogger Logger => new LoggerConfiguration().WriteTo.Sink(new HostLogSink(_log)).CreateLogger();

        [Fact]
        public void ExampleWorker_LogsOnItsTenSecondSchedule() {
            using (new ExampleWorker(Logger)) {
                Assert.False(SpinWait.SpinUntil(() => _log.Lines.Count > 0, TimeSpan.FromSeconds(9)));
                Assert.True(SpinWait.SpinUntil(() => _log.Lines.Count > 0, TimeSpan.FromSeconds(3)));
                Assert.Equal("[INFO] Worker is worked!", _log.Lines[0]);
            }
        }

        [Fact]
        public void ThrowingTick_IsLogged_AndTheScheduleGoesOnUntilDispose() {
            var worker = new ThrowingWorker(Logger);
            Assert.True(SpinWait.SpinUntil(() => worker.Ticks >= 2, TimeSpan.FromSeconds(5)));
            // The template renders the worker name and the exception message unquoted, and
            // HostLog.Error appends the exception's type name.
            Assert.Equal("[ERROR] Worker Throwing failed: tick failed (InvalidOperationException)", _log.Lines[0]);

            worker.Dispose();
            var ticks = worker.Ticks;
            // 200 ms is ten 20 ms intervals. Since Dispose takes the same lock as a tick, the
            // count must not change.
            Thread.Sleep(200);
            Assert.Equal(ticks, worker.Ticks);
        }

        private sealed class ThrowingWorker : BaseWorker {
            public int Ticks;

            public ThrowingWorker(ILogger logger) : base("Throwing", TimeSpan.FromMilliseconds(20), true, logger) {
            }

            public override void Elapsed() {
                // Interlocked is used because ticks run on a timer thread while the test thread
                // reads the count.
                Interlocked.Increment(ref Ticks);
                throw new InvalidOperationException("tick failed");
            }
        }
    }
}
