/*
 * Defines the callback contract a hosted application implements. The host hands itself to DoInit
 * and then calls the lifecycle, message-status, menu, form-post and web-request hooks. Each
 * message hook returns a bool, and the response hook returns its reply through an out parameter.
 */
using System;
using System.Collections;

namespace ozApplicationAPI
{
    public interface IApplicationEvents
    {
        void DoInit(IApplication myServer);
        void OnShutdown(); 

        void OnEnable();
        void OnDisable();

        // retrieves service description for the Configuration Form
        OzApplicationDescription OnGetDescription();
        
        bool OnMessageReceived(OzApplicationSMS sms) ;
        bool OnMessageDeliveredToNetwork(OzApplicationSMS sms) ;
        bool OnMessageDeliveredToHandset(OzApplicationSMS sms) ;
        bool OnMessageDeliveryFailed(OzApplicationSMS sms) ;
        /// <summary>
        /// The out parameter carries the reply message, and the bool reports whether a reply was
        /// produced.
        /// </summary>
        bool OnMessageReceviedSendResponse(OzApplicationSMS sms,out OzApplicationSMS responseSms);

        object OnMenuItemClick(string menuItemName);
        object OnFormPost(Hashtable postData, string menuItemName);
        bool OnWebRequest(System.Net.HttpListenerContext context);

        bool OnGetConfigFormTabVisibility(String tabName);
        bool AllowedByAll { get; }
        bool AllowedInTrial { get; }
    }
}
