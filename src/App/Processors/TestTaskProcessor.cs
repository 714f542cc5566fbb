/*
 * Hooks into cash register operations (cheques, pay-ins, pay-outs and X and Z reports) through
 * before and after callbacks that each only log their method name. The class derives from
 * MarshalByRefObject so calls can reach it through a remoting proxy, and it reports itself as
 * non-primary. The one callback that returns a value gives back a default
 * BeforeDoCheckActionResult.
 */
using System;
using Plugin.Sdk.Attributes;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;
using Serilog;

namespace Plugin.App.Processors {
    [Precreation]
    public sealed class TestTaskProcessor : MarshalByRefObject, IChequeTaskProcessor {
        private readonly ILogger _logger;
        /// <summary>
        /// Constant false, and nothing in the class changes it.
        /// </summary>
        public bool IsPrimary => false;

        public TestTaskProcessor(ILogger logger) {
            _logger = logger;
        }

        /// <summary>
        /// Returning null gives the remoting proxy an infinite lease. Without it the default lease
        /// could expire, and later calls through the proxy would fail.
        /// </summary>
        public override object? InitializeLifetimeService() {
            return null;
        }

        public void BeforePayIn(ICashRegisterInfo device, decimal sumToPayIn, bool isCloseSession, IUser cashier, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "BeforePayIn");
        }

        /// <summary>
        /// sumToPayOut is passed by ref but not assigned, so the caller's pay-out amount stays as
        /// requested.
        /// </summary>
        public void BeforePayOut(ICashRegisterInfo device, decimal availableSum, ref decimal sumToPayOut, bool isCloseSession, IUser cashier, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "BeforePayOut");
        }

        public void AfterDoCheckAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "AfterDoCheckAction");
        }

        public void AfterPayIn(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "AfterPayIn");
        }

        public void AfterPayOut(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "AfterPayOut");
        }

        public void AfterXReport(ICashRegisterInfo device, PostResult result, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "AfterXReport");
        }

        public void AfterZReport(ICashRegisterInfo device, PostResult result, IUser authUser, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "AfterZReport");
        }

        /// <summary>
        /// The report proceeds with no checks, and authUser is only received.
        /// </summary>
        public void BeforeXReport(ICashRegisterInfo device, IUser authUser, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "BeforeXReport");

        }

        public void BeforeZReport(ICashRegisterInfo device, decimal cashRest, IUser authUser, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "BeforeZReport");
        }

        /// <summary>
        /// Returns a freshly constructed result with default values for every cheque, and
        /// chequeExtensions is left unmodified.
        /// </summary>
        public BeforeDoCheckActionResult BeforeDoCheckAction(ChequeTask chequeTask, ICashRegisterInfo device, CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager) {
            _logger.Information("Call {MethodName}", "BeforeDoCheckAction");
            
            return new BeforeDoCheckActionResult();
        }
    }
}
