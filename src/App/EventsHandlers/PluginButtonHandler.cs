/*
 * Adds one entry to the host's plugins menu when the object is constructed, and shows a closing
 * popup when that entry is pressed. The registration handle is held in a composite disposable that
 * Dispose releases.
 */
using System;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using Serilog;
using System.Reactive.Disposables;

namespace Plugin.App.EventsHandlers {
    [Precreation]
    public sealed class PluginButtonHandler : IEventsHandler, IDisposable {
        private readonly IDisposable _subscription;
        private readonly IOperationService _operations;
        private readonly ILogger _logger;

        public PluginButtonHandler(IOperationService operations, ILogger logger) {
            _operations = operations;
            _logger = logger;
            
            var disposable = new CompositeDisposable();
            
            // The returned handle is the only way to undo the menu registration, so it is kept in
            // the composite until Dispose.
            disposable.Add(_operations.AddButtonToPluginsMenu("Тестовая кнопка", OnTestButtonCallBack));
            
            _subscription = disposable;
        }

        private void OnTestButtonCallBack((IViewManager, IReceiptPrinter) arg) {
            try {
                // Only the view manager is used, and the receipt printer half of the tuple is
                // discarded.
                var (viewManager, _) = arg;

                viewManager.ShowClosePopup("Test title", "Test message");
            }
            catch (Exception ex) {
                // The exception is logged and not rethrown, so a failing popup does not propagate
                // back into the host's button callback.
                _logger.Error(ex, ex.Message);
            }
        }

        public void Dispose() {
            _subscription.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
