/*
 * Receives SMS and delivery-receipt notifications as a service: each operation passes the
 * request's inner payload to the static dispatch methods of TDCServiceHostManager and returns an
 * empty response.
 */
using System.Web.Services;
using elroDex.CPS.SmsNotificationService;

namespace elroDex.CPS.ReceiveSmsAndDeliveryInfoHost
{
  public class ReceiveSmsAndDeliveryInfoHost : SmsNotification
  {
    public notifySmsReceptionResponse1 notifySmsReception(notifySmsReceptionRequest request) {
      // The dispatch reads the manager's singleton, so CreateInstance must have run before
      // notifications arrive.
      TDCServiceHostManager.notifySmsReceptionFromTDC(request.notifySmsReception);
      notifySmsReceptionResponse1 response = new notifySmsReceptionResponse1();
      return response;
    }

    public notifySmsDeliveryReceiptResponse1 notifySmsDeliveryReceipt(notifySmsDeliveryReceiptRequest request) {
      TDCServiceHostManager.notifyDeliveryReportFromTDC(request.notifySmsDeliveryReceipt);
      notifySmsDeliveryReceiptResponse1 response = new notifySmsDeliveryReceiptResponse1();
      return response;
    }

  }
}
