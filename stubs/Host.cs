// Stand-in for the POS host's side (the host program is not rebuilt): it keeps what the plug-in
// registers with it, prints popups and its log to the console, and answers its terminal, terminals
// group and restaurant. Sign-in and licensing are not modelled.
using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;

namespace FrontHost {
    public sealed class Host : IOperationService, INotificationService, ILicensingService, IPluginIntegrationService {
        public HostLog Log { get; } = new HostLog();
        public HostViewManager ViewManager { get; } = new HostViewManager();
        public List<(string Caption, Action<(IViewManager, IReceiptPrinter)> Callback)> Buttons { get; } = new();
        public List<IPaymentProcessor> PaymentSystems { get; } = new();
        public List<IChequeTaskProcessor> ChequeTaskProcessors { get; } = new();

        /// <summary>
        /// Hands this host's services to the plug-in, as the host does before it creates the plug-in.
        /// </summary>
        public Host HandToPlugin() {
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Log = Log;
            PluginContext.Licensing = this;
            PluginContext.Integration = this;
            return this;
        }

        public ITerminal GetHostTerminal() => new Named("Terminal 1");
        public ITerminalsGroup GetHostTerminalsGroup() => new Named("Main hall");
        public IRestaurant GetHostRestaurant() => new Named("Restaurant");
        public ICredentials AuthenticateByPin(string pin) => new Named(pin);

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback) => Keep(Buttons, (caption, callback));
        public IDisposable RegisterPaymentSystem(IPaymentProcessor paymentProcessor) => Keep(PaymentSystems, paymentProcessor);
        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor) => Keep(ChequeTaskProcessors, chequeTaskProcessor);

        private static IDisposable Keep<T>(List<T> list, T item) {
            list.Add(item);
            return new Registration(() => list.Remove(item));
        }

        private sealed class Registration : IDisposable {
            private readonly Action _remove;
            public Registration(Action remove) => _remove = remove;
            public void Dispose() => _remove();
        }

        private sealed class Named : ITerminal, ITerminalsGroup, IRestaurant, ICredentials {
            public Named(string name) => Name = name;
            public string Name { get; }
        }
    }

    public sealed class HostLog : ILog {
        public List<string> Lines { get; } = new();

        public void Debug(string message) => Write("DEBUG", message);
        public void Info(string message) => Write("INFO", message);
        public void Warn(string message) => Write("WARN", message);
        public void Error(string message, Exception? exception) => Write("ERROR", exception == null ? message : $"{message} ({exception.GetType().Name})");

        private void Write(string level, string message) {
            var line = $"[{level}] {message}";
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }
    }

    public sealed class HostViewManager : IViewManager {
        public List<string> Popups { get; } = new();

        public void ShowClosePopup(string title, string message) {
            Popups.Add($"{title}: {message}");
            Console.WriteLine($"[POPUP] {title}: {message}");
        }
    }
}
