/*
 * Registers a payment system under the fixed key "test_payment" whose callbacks only write an
 * Information log line naming the method. This lets the host's sequence of payment calls be
 * followed in the logs. No callback changes the order, the payment item, the context or any
 * device. The two callbacks that return bool both answer false, whatever their arguments.
 */
using System;
using Plugin.Sdk.Attributes;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;
using Serilog;

namespace Plugin.App.Processors {
    [Precreation]
    public sealed class TestPaymentProcessor : IPaymentProcessor {
        private readonly ILogger _logger;
        /// <summary>
        /// Both properties return constant strings, so every read by the host sees the same key and
        /// display name.
        /// </summary>
        public string PaymentSystemKey  => "test_payment";
        public string PaymentSystemName => "TestPay";
        
        public TestPaymentProcessor(ILogger logger) {
            _logger = logger;
        }

        /// <summary>
        /// The result is false for any sum, order, payment type or context, because none of the
        /// arguments is read.
        /// </summary>
        public bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "CanPaySilently");
            return false;
        }

        /// <summary>
        /// Nothing is collected here: the context is left as passed in, and no UI is shown through
        /// the view manager.
        /// </summary>
        public void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "CollectData");
        }

        /// <summary>
        /// Only a log line is written, so sum and transactionId are ignored and nothing is
        /// reversed.
        /// </summary>
        public void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
                                           IViewManager viewManager, IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "EmergencyCancelPayment");
        }

        public void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
                                                   IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "EmergencyCancelPaymentSilently");
        }

        /// <summary>
        /// The operation service is passed in, but the order is not edited here.
        /// </summary>
        public void OnPaymentAdded(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operations, IReceiptPrinter printer, IViewManager viewManager,
                                   IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "OnPaymentAdded");
        }

        /// <summary>
        /// Returns false for every order and payment item, and reads none of its arguments.
        /// </summary>
        public bool OnPreliminaryPaymentEditing(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager,
                                                IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "OnPreliminaryPaymentEditing");
            return false;
        }

        /// <summary>
        /// Returns without throwing, so the call completes normally from the host's side even
        /// though no amount is charged.
        /// </summary>
        public void Pay(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IOperationService operationService,
                        IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "Pay");
        }

        /// <summary>
        /// Behaves like Pay but receives no view manager, so it could not show UI even if it tried.
        /// </summary>
        public void PaySilently(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
                                IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "PaySilently");
        }

        /// <summary>
        /// transactionId and sum are ignored, and only the method name is logged.
        /// </summary>
        public void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager,
                                  IPaymentDataContext context) {
            _logger.Information("Call {MethodName}", "ReturnPayment");
        }

        /// <summary>
        /// Unlike ReturnPayment, this callback receives no transaction id and no payment data
        /// context.
        /// </summary>
        public void ReturnPaymentWithoutOrder(decimal sum, Guid? orderId, Guid paymentTypeId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
                                              IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "ReturnPaymentWithoutOrder");
        }
    }
}
