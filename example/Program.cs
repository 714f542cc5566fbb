/*
 * Drives the plug-in in a fixed order. The static context must hold the host's services before
 * EntryPoint is constructed, since registrations with the host happen during construction and the
 * host's lists are read only afterwards. Every registered callback is then called once with the
 * host's view manager and placeholder nulls.
 */
using System;
using System.Threading;
using FrontHost;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;

namespace Example {
    /// <summary>
    /// Does the host's part through the stand-in host: loads the plug-in, uses what it registered, unloads it.
    /// </summary>
    public static class Program {
        public static void Main() {
            // HandToPlugin returns the same host, so it is both kept here and set into the static
            // context.
            var host = new Host().HandToPlugin();
            var plugin = new Plugin.EntryPoint();

            // Each loop walks a copy made by ToArray, so a call that adds or removes a
            // registration cannot break the enumeration.
            foreach (var button in host.Buttons.ToArray()) {
                Console.WriteLine($"Pressing '{button.Caption}'");
                button.Callback((host.ViewManager, null!));
            }
            foreach (var payment in host.PaymentSystems.ToArray()) {
                Console.WriteLine($"Paying with {payment.PaymentSystemKey} ({payment.PaymentSystemName})");
                var silently = payment.CanPaySilently(150m, Guid.NewGuid(), Guid.NewGuid(), null!);
                Console.WriteLine($"CanPaySilently: {silently}");
                payment.Pay(150m, null!, null!, Guid.NewGuid(), null!, null!, host, null!, host.ViewManager, null!);
                payment.ReturnPayment(150m, Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), null!, null!, null!, host.ViewManager, null!);
            }
            foreach (var processor in host.ChequeTaskProcessors.ToArray()) {
                var task = new ChequeTask();
                processor.BeforeDoCheckAction(task, null!, new CashRegisterChequeExtensions(), host.ViewManager);
                processor.AfterDoCheckAction(task, new PostResult(), null!, host.ViewManager);
                processor.BeforeXReport(null!, null!, host.ViewManager);
            }

            Console.WriteLine("Waiting for two ticks of the example worker...");
            // 21 seconds is one second past two ten-second intervals.
            Thread.Sleep(TimeSpan.FromSeconds(21));
            plugin.Dispose();
            // Disposing undoes every host registration, so all three counts are expected to be 0.
            Console.WriteLine($"Host holds {host.Buttons.Count} buttons, {host.PaymentSystems.Count} payment systems, "
                            + $"{host.ChequeTaskProcessors.Count} cheque task processors");
        }
    }
}
