using System;
using System.Linq;
using FrontHost;
using Plugin;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.UI;
using Xunit;

// Serilog's and Sentry's statics are global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests {
#pragma warning disable CS0618 // Plugin.PluginContext is obsolete for new code, not for its own test.
    public class EntryPointTests {
        [Fact]
        public void Start_RegistersWithTheHostAndFillsTheLocator() {
            // HandToPlugin comes first because EntryPoint reads Resto.Front.Api.PluginContext
            // while it sets up.
            var host = new Host().HandToPlugin();
            using (new EntryPoint()) {
                Assert.Equal("Тестовая кнопка", Assert.Single(host.Buttons).Caption);
                Assert.Equal("TestPay", Assert.Single(host.PaymentSystems).PaymentSystemName);
                Assert.False(Assert.Single(host.ChequeTaskProcessors).IsPrimary);
                // Plugin.PluginContext is a different class from the Resto.Front.Api one set by
                // HandToPlugin, yet it must end up holding the same host objects.
                Assert.Same(host.Log, PluginContext.IikoLogger);
                Assert.Same(host, PluginContext.Operations);
                Assert.Same(host, PluginContext.Notifications);
                Assert.Same(host, PluginContext.Licensing);
                Assert.Same(host, PluginContext.Integration);
                Assert.NotNull(PluginContext.Credentials);
                Assert.Same(host, PluginContext.Services!.GetService(typeof(Resto.Front.Api.IOperationService)));
                // The state handler logs when it is auto-activated at Build, before RunPlugin logs
                // the start line.
                Assert.Equal(new[] { "[INFO] Plugin state: running", "[INFO] iiko-sdk-v7 0.1.162 (dev) started" }, host.Log.Lines);
            }
        }

        [Fact]
        public void Button_ShowsThePopup_AndAFailureIsLoggedNotThrown() {
            var host = new Host().HandToPlugin();
            using (new EntryPoint()) {
                var press = host.Buttons[0].Callback;
                press((host.ViewManager, null!));
                Assert.Equal("Test title: Test message", Assert.Single(host.ViewManager.Popups));

                press((new FailingViewManager(), null!));
                // The callback's failure appears as an error line and does not reach the test; the
                // exception's type name is appended by HostLog.Error.
                Assert.Equal("[ERROR] no screen (InvalidOperationException)", host.Log.Lines.Last());
            }
        }

        [Fact]
        public void HostCalls_ReachThePaymentSystemAndTheChequeTaskProcessor() {
            var host = new Host().HandToPlugin();
            using (new EntryPoint()) {
                var payment = host.PaymentSystems[0];
                Assert.False(payment.CanPaySilently(10m, null, Guid.NewGuid(), null!));
                payment.Pay(10m, null!, null!, Guid.NewGuid(), null!, null!, host, null!, host.ViewManager, null!);
                Assert.False(payment.OnPreliminaryPaymentEditing(null!, null!, null!, host, null!, host.ViewManager, null!));
                Assert.NotNull(host.ChequeTaskProcessors[0].BeforeDoCheckAction(new ChequeTask(), null!, new CashRegisterChequeExtensions(), host.ViewManager));

                // Skip(2) passes over the two start-up lines.
                Assert.Equal(new[] { "[INFO] Call CanPaySilently", "[INFO] Call Pay", "[INFO] Call OnPreliminaryPaymentEditing", "[INFO] Call BeforeDoCheckAction" },
                             host.Log.Lines.Skip(2));
            }
        }

        [Fact]
        public void Stop_UndoesEveryRegistration() {
            var host = new Host().HandToPlugin();
            // Constructing and disposing at once means only the two start lines come before the
            // stop lines.
            new EntryPoint().Dispose();

            Assert.Empty(host.Buttons);
            Assert.Empty(host.PaymentSystems);
            Assert.Empty(host.ChequeTaskProcessors);
            Assert.Equal(new[] { "[INFO] Plugin state: stopped", "[INFO] Plugin stopped." }, host.Log.Lines.Skip(2));
        }

        [Fact]
        public void FailedSetup_IsLogged_AndDisposeDoesNotThrow() {
            var host = new Host().HandToPlugin();
            // Without the operation service the setup throws a NullReferenceException. The
            // constructor logs it as its only line instead of throwing.
            Resto.Front.Api.PluginContext.Operations = null!;

            var plugin = new EntryPoint();
            Assert.EndsWith("(NullReferenceException)", Assert.Single(host.Log.Lines));

            plugin.Dispose();
            // Dispose after a failed setup still writes the final stop line.
            Assert.Equal("[INFO] Plugin stopped.", host.Log.Lines.Last());
        }

        private sealed class FailingViewManager : IViewManager {
            public void ShowClosePopup(string title, string message) => throw new InvalidOperationException("no screen");
        }
    }
#pragma warning restore CS0618
}
