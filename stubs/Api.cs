// Stand-in for the POS host's plug-in API (Resto.Front.Api): only the types and members that the
// plug-in and the stand-in host call. The host program itself is not rebuilt (see Host.cs).
using System;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;

namespace Resto.Front.Api {
    public interface IFrontPlugin : IDisposable { }

    public interface ILog {
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message, Exception? exception);
    }

    public interface IOperationService {
        ITerminal GetHostTerminal();
        ITerminalsGroup GetHostTerminalsGroup();
        IRestaurant GetHostRestaurant();
        ICredentials AuthenticateByPin(string pin);
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback);
        IDisposable RegisterPaymentSystem(IPaymentProcessor paymentProcessor);
        IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor);
    }

    public interface INotificationService { }
    public interface ILicensingService { }
    public interface IPluginIntegrationService { }
    public interface IReceiptPrinter { }

    public interface IPaymentProcessor {
        string PaymentSystemKey { get; }
        string PaymentSystemName { get; }
        bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context);
        void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);
        void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);
        void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);
        void OnPaymentAdded(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operations, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);
        bool OnPreliminaryPaymentEditing(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);
        void Pay(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);
        void PaySilently(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);
        void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);
        void ReturnPaymentWithoutOrder(decimal sum, Guid? orderId, Guid paymentTypeId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager);
    }

    /// <summary>
    /// The host hands its services to the plug-in through these before it creates the plug-in.
    /// </summary>
    public static class PluginContext {
        public static IOperationService Operations { get; set; } = null!;
        public static INotificationService Notifications { get; set; } = null!;
        public static ILog Log { get; set; } = null!;
        public static ILicensingService Licensing { get; set; } = null!;
        public static IPluginIntegrationService Integration { get; set; } = null!;
    }
}

namespace Resto.Front.Api.Attributes {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute {
        public PluginLicenseModuleIdAttribute(int moduleId) { }
    }
}

namespace Resto.Front.Api.Data.Organization {
    public interface ITerminal { string Name { get; } }
    public interface ITerminalsGroup { string Name { get; } }
    public interface IRestaurant { string Name { get; } }
    public interface IPointOfSale { }
}

namespace Resto.Front.Api.Data.Security {
    public interface ICredentials { }
    public interface IUser { }
}

namespace Resto.Front.Api.Data.Orders {
    public interface IOrder { }
}

namespace Resto.Front.Api.Data.Payments {
    public interface IPaymentItem { }
    public interface IPaymentDataContext { }
}

namespace Resto.Front.Api.Data.Device {
    public interface ICashRegisterInfo { }
}

namespace Resto.Front.Api.Data.Device.Results {
    public class PostResult { }
    public class BeforeDoCheckActionResult { }
}

namespace Resto.Front.Api.Data.Device.Tasks {
    public class ChequeTask { }
    public class CashRegisterChequeExtensions { }
}

namespace Resto.Front.Api.Devices {
    public interface IChequeTaskProcessor {
        bool IsPrimary { get; }
        void BeforePayIn(ICashRegisterInfo device, decimal sumToPayIn, bool isCloseSession, IUser cashier, IViewManager viewManager);
        void BeforePayOut(ICashRegisterInfo device, decimal availableSum, ref decimal sumToPayOut, bool isCloseSession, IUser cashier, IViewManager viewManager);
        void AfterDoCheckAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device, IViewManager viewManager);
        void AfterPayIn(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager);
        void AfterPayOut(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager);
        void AfterXReport(ICashRegisterInfo device, PostResult result, IViewManager viewManager);
        void AfterZReport(ICashRegisterInfo device, PostResult result, IUser authUser, IViewManager viewManager);
        void BeforeXReport(ICashRegisterInfo device, IUser authUser, IViewManager viewManager);
        void BeforeZReport(ICashRegisterInfo device, decimal cashRest, IUser authUser, IViewManager viewManager);
        BeforeDoCheckActionResult BeforeDoCheckAction(ChequeTask chequeTask, ICashRegisterInfo device, CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager);
    }
}

namespace Resto.Front.Api.UI {
    public interface IViewManager {
        void ShowClosePopup(string title, string message);
    }
}
