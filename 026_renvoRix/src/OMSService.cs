/*
 * Exposes a WCF web service that takes XML requests in the Outlook OMS namespace and forwards text
 * messages to an SMS delivery library. OzOms answers each operation with an XML string built from
 * a format template. It fills the template from the settings table or from the result of a
 * credential check. For delivery, Message parses the incoming xmsData document into credentials,
 * recipients and message texts, User compares those credentials with the configured ones, and
 * OzOms then sends one SMS per recipient and text pair. Each operation catches its own exceptions,
 * logs them and returns an empty string instead of a fault.
 */
using System;
using System.ServiceModel;
using ozApplicationAPI;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

namespace renvoRix
{
    /// <summary>
    /// A single instance serves every call, so the smsServer and settings fields are shared by all
    /// requests. UseSynchronizationContext false keeps calls from being marshalled onto the host's
    /// synchronization context.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.microsoft.com/office/Outlook/2006/OMS")]
    [ServiceBehavior(
        Name = "ozOMS",
        Namespace = "http://schemas.microsoft.com/office/Outlook/2006/OMS",
        InstanceContextMode = InstanceContextMode.Single,
        UseSynchronizationContext = false
        )]
    class OzOms
    {
        private IApplication smsServer;              	// Library we use to deliver SMSs
        /// <summary>
        /// Looked up by string keys. A missing key yields null, which string.Format renders as
        /// empty text but which makes the .ToString() calls in GetUserInfo and DeliverXms throw.
        /// </summary>
        private Hashtable settings;                     // Settings for the different services

        public OzOms(IApplication smsServer, Hashtable settings)
        {
            this.smsServer = smsServer;
            this.settings = settings;
        }

        ~OzOms()
        {
            smsServer = null;
            settings = null;
        }

        /// <summary>
        /// The Microsoft Exchange Server calls the service to requests its capabilities.
        /// </summary>
        [OperationContract(Action = "http://schemas.microsoft.com/office/Outlook/2006/OMS/GetServiceInfo")]
        public string GetServiceInfo()
        {
            // Stays empty if anything below throws, so the caller receives an empty string rather
            // than a SOAP fault.
            string serviceInfo = string.Empty;

            try
            {
                StringBuilder responseXml = new StringBuilder();
                responseXml.Append("<?xml version=\"1.0\" encoding=\"utf-16\"?>");
                responseXml.Append("<serviceInfo xmlns=\"http://schemas.microsoft.com/office/Outlook/2006/OMS\">");
                // Placeholder {0} is the service name and is reused for serviceProvider, localName
                // and englishName. {1} is the service address, used for both serviceUri and
                // signUpPage.
                responseXml.Append(" <serviceProvider>{0}</serviceProvider>");
                responseXml.Append(" <serviceUri>{1}</serviceUri>");
                responseXml.Append(" <signUpPage>{1}</signUpPage>");
                responseXml.Append(" <localName>{0}</localName>");
                responseXml.Append(" <englishName>{0}</englishName>");
                responseXml.Append(" <authenticationType>Other</authenticationType>");
                responseXml.Append(" <supportedService>");
                // Placeholders {2} to {5} take the recipient limit, message limit and single-byte
                // and double-byte length limits, in the order of the Format arguments below.
                responseXml.Append("  <SMS_SENDER maxRecipientsPerMessage=\"{2}\" maxMessagesPerSend=\"{3}\" maxSbcsPerMessage=\"{4}\" maxDbcsPerMessage=\"{5}\" />");
                responseXml.Append(" </supportedService>");
                responseXml.Append("</serviceInfo>\n");

                // Settings values are inserted as they stand, and a missing key becomes an empty
                // element or attribute value.
                serviceInfo = string.Format(responseXml.ToString(), settings["tbServiceName"], settings["tbServiceAddress"],
                                            settings["tbMaxRecipients"], settings["tbMaxMessages"], settings["tbMaxLength"],
                                            settings["tbMaxLength2b"]);

                LogLow(string.Format("GetServiceInfoResponse: {0}", serviceInfo));
            }
            catch (Exception ex)
            {
                Log(string.Format("Exception @ GetServiceInfoResponse: {0}", ex.Message));
                LogLow(string.Format("StackTrace @ GetServiceInfoResponse: {0}", ex.StackTrace));
            }
            return serviceInfo;
        }

        /// <summary>
        /// The Microsoft Exchange Server calls GetUserInfo once to refer to the user information in the message sender's profile.
        /// </summary>
        [OperationContract(Action = "http://schemas.microsoft.com/office/Outlook/2006/OMS/GetUserInfo")]
        public string GetUserInfo(string xmsUser)
        {
            string userInfo = string.Empty;

            try
            {
                StringBuilder responseXml = new StringBuilder();
                responseXml.Append("<?xml version=\"1.0\" encoding=\"utf-16\"?>");
                responseXml.Append("<userInfo xmlns=\"http://schemas.microsoft.com/office/Outlook/2006/OMS\">");
                responseXml.Append(" <replyPhone></replyPhone>");
                responseXml.Append(" <smtpAddress></smtpAddress>");
                // {1} is either empty or a severity attribute with a leading space, giving <error
                // code="ok"/> or <error code="invalidUser" severity="failure"/>.
                responseXml.Append(" <error code=\"{0}\"{1}/>");
                responseXml.Append("</userInfo>");

                // The three-argument constructor parses xmsUser itself. Malformed XML throws here,
                // so neither log line below is written and the response is empty.
                User user = new User(xmsUser, settings["tbUsername"].ToString(), settings["tbPassword"].ToString());
                userInfo = (user.IsValidUser()) ? string.Format(responseXml.ToString(), "ok", "") : string.Format(responseXml.ToString(), "invalidUser", " severity=\"failure\"");

                // The password element is masked before the request is written to the
                // communication log.
                LogLow(string.Format("GetUserInfoReceived: {0}", MaskPassword(xmsUser)));
                LogLow(string.Format("GetUserInfoResponse: {0}", userInfo));
            }
            catch (Exception ex)
            {
                Log(string.Format("Exception @ GetUserInfo: {0}", ex.Message));
                LogLow(string.Format("StackTrace @ GetUserInfo: {0}", ex.StackTrace));
            }
            return userInfo;
        }

        [OperationContract(Action = "http://schemas.microsoft.com/office/Outlook/2006/OMS/DeliverXms")]
        public string DeliverXms(string xmsData)
        {
            string responseXms = string.Empty;

            try
            {
                // Parsing comes first, so malformed XML or a missing required attribute aborts the
                // whole call before any SMS is sent.
                Message message = new Message(xmsData);

                StringBuilder responseXml = new StringBuilder();
                responseXml.Append("<?xml version=\"1.0\" encoding=\"utf-16\"?> ");
                responseXml.Append("<xmsResponse xmlns=\"http://schemas.microsoft.com/office/Outlook/2006/OMS\">");
                responseXml.Append(" <error code=\"{0}\"{1}/>");
                responseXml.Append("</xmsResponse>");

                // Credentials come from the parsed user element, so this four-argument constructor
                // does no parsing. A request without userId leaves UserId null, which never equals
                // the configured name.
                User user = new User(message.UserId, message.Password, settings["tbUsername"].ToString(),settings["tbPassword"].ToString());
                if(user.IsValidUser())
                {
                    // Every recipient gets every content text, ordered by recipient first. For
                    // example, two recipients and three content elements give six SendMessage
                    // calls, and a duplicated recipient is sent to twice.
                    foreach(string recipient in message.Recipients)
                    {
                        foreach (string msg in message.Messages)
                        {

                            // Sender is the request's replyPhone and stays null when that element
                            // is absent.
                            OzApplicationSMS sms = new OzApplicationSMS()
                            {
                                Receiver = recipient,
                                Sender = message.ReplyPhone,
                                MessageData = msg
                            };
                            // If this throws partway through, messages already handed over stay
                            // sent, and the catch below returns an empty response instead of ok.
                            smsServer.SendMessage(sms);
                        }
                    }

                    responseXms = string.Format(responseXml.ToString(), "ok", "");
                }
                else
                {
                    responseXms = string.Format(responseXml.ToString(), "invalidUser", " severity=\"failure\"");
                }

                // Logged after delivery, so a request whose processing throws is not written to
                // the communication log, only the exception.
                LogLow(string.Format("DeliverXmsReceived: {0}", MaskPassword(xmsData)));
                LogLow(string.Format("DeliverXmsResponse: {0}", responseXms));

            }
            catch (Exception ex)
            {
                Log(string.Format("Exception @ DeliverXms: {0}", ex.Message));
                LogLow(string.Format("StackTrace @ DeliverXms: {0}", ex.StackTrace));
            }

            return responseXms;
        }

        [OperationContract(Action = "http://schemas.microsoft.com/office/Outlook/2006/OMS/SendXms")]
        public string SendXms(string xmsData)
        {
            // Handles the SendXms action exactly like DeliverXms, including validation, sending
            // and the DeliverXms log labels.
            return DeliverXms(xmsData);
        }

        /// <summary>
        /// Replaces the text of each password element with ***, so
        /// &lt;password&gt;abc&lt;/password&gt; becomes &lt;password&gt;***&lt;/password&gt;. The
        /// lazy .*? stops at the first closing tag, so two password elements are masked separately
        /// rather than as one span. Singleline lets the match cross line breaks. Null or empty
        /// input is returned unchanged.
        /// </summary>
        private static string MaskPassword(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return xml;
            return Regex.Replace(xml, "<password>.*?</password>", "<password>***</password>", RegexOptions.Singleline);
        }

        /// <summary>
        /// Errors are written only when the library allows message logging through CanLogMsgs.
        /// </summary>
        private void Log(string message)
        {
            if (smsServer != null && smsServer.CanLogMsgs)
            {
                smsServer.Log(message);
            }
        }

        /// <summary>
        /// Request and response traffic is logged only when CanLogComm is set. It goes through the
        /// same Log call that errors use.
        /// </summary>
        private void LogLow(string message)
        {
            if (smsServer != null && smsServer.CanLogComm)
            {
                smsServer.Log(message);
            }
        }
    }

    /// <summary>
    /// Holds the configured username and password next to the credentials taken from a request, and
    /// compares the two pairs.
    /// </summary>
    class User
    {
        private readonly string username;
        private readonly string password;
        private readonly string xmsUser;
        /// <summary>
        /// These initial values remain only when the three-argument constructor finds no matching
        /// child. The four-argument constructor overwrites them, possibly with null.
        /// </summary>
        private readonly string xmsUsername = "";
        private readonly string xmsPassword = "";

        /// <summary>
        /// Used when the request's credentials have already been extracted, as Message does.
        /// </summary>
        public User(string xmsUsername, string xmsPassword, string username, string password)
        {
            this.xmsUsername = xmsUsername;
            this.xmsPassword = xmsPassword;
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Parses an xmsUser document and takes userId and password from the direct children of its
        /// root. Other children are ignored, and a later duplicate overwrites an earlier one.
        /// </summary>
        public User(string xmsUser, string username, string password)
        {
            this.xmsUser = xmsUser;
            this.username = username;
            this.password = password;

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities referenced by
                // the request.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(this.xmsUser);

                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                nsManager.AddNamespace("xu", "http://schemas.microsoft.com/office/Outlook/2006/OMS");

                // Matches only a root named xmsUser in the OMS namespace. Any other root leaves
                // both credentials at their initial values.
                XmlNodeList xmlNodes = xmlDocument.SelectNodes("/xu:xmsUser", nsManager);
                if (xmlNodes != null)
                    foreach (XmlNode node in xmlNodes)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // Name is the qualified name, so a prefixed element such as x:userId
                            // would not match either case.
                            switch (childNode.Name)
                            {
                                case "userId":
                                    xmsUsername = childNode.InnerText;
                                    break;
                                case "password":
                                    xmsPassword = childNode.InnerText;
                                    break;
                            }
                        }
                    }
            }
            catch (Exception)
            {
                // Rethrown unchanged, so the calling service operation logs it and returns an
                // empty response.
                throw;
            }
        }

        public bool IsValidUser()
        {
            // Ordinal, case-sensitive comparison, and both the name and the password must match.
            // username comes from a settings ToString call, so a null xmsUsername only yields
            // false.
            return username.Equals(xmsUsername) && password.Equals(xmsPassword);
        }
    }

    /// <summary>
    /// Parses an xmsData request into the sender's credentials and reply phone, the recipient list
    /// and the message texts. DeliverXms reads all of these through the public fields.
    /// </summary>
    class Message
    {
        /// <summary>
        /// Both lists keep document order and duplicates. LoadBody fills Messages, and LoadHeader
        /// fills Recipients.
        /// </summary>
        public LinkedList<string> Messages = new LinkedList<string>();
        public LinkedList<string> Recipients = new LinkedList<string>();
        private string client;
        public string UserId;
        public string Password;
        public string ReplyPhone;
        private string requiredService;
        private string sourceType;
        private string msgContent;

        /// <summary>
        /// Each user, xmsHead or xmsBody child is serialised with OuterXml and reparsed by its own
        /// loader, which selects that element as the root in the OMS namespace. Repeated sections
        /// accumulate: recipients and texts are appended, while the user fields take the values of
        /// the last user element.
        /// </summary>
        public Message(string xmsData)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmsData);

                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                nsManager.AddNamespace("xu", "http://schemas.microsoft.com/office/Outlook/2006/OMS");

                XmlNodeList xmlNodes = xmlDocument.SelectNodes("/xu:xmsData", nsManager);
                if (xmlNodes != null)
                    foreach (XmlNode node in xmlNodes)
                    {
                        // The root must carry a client attribute. Without it GetNamedItem returns
                        // null, reading Value throws, and the whole parse fails.
                        if(node.Attributes != null)
                            client = node.Attributes.GetNamedItem("client").Value;

                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "user":
                                    LoadUser(childNode.OuterXml);
                                    break;
                                case "xmsHead":
                                    LoadHeader(childNode.OuterXml);
                                    break;
                                case "xmsBody":
                                    LoadBody(childNode.OuterXml);
                                    break;
                            }
                        }
                    }
            }
            catch (Exception)
            {
                // Propagates to DeliverXms, whose catch logs the message and stack trace.
                throw;
            }
        }

        /// <summary>
        /// Reads userId, password and replyPhone from the direct children of the user element. Any
        /// of them stays null when its element is absent.
        /// </summary>
        private void LoadUser(string xmsUser)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmsUser);

                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                nsManager.AddNamespace("xu", "http://schemas.microsoft.com/office/Outlook/2006/OMS");

                XmlNodeList xmlNodes = xmlDocument.SelectNodes("/xu:user", nsManager);
                if (xmlNodes != null)
                    foreach (XmlNode node in xmlNodes)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "userId":
                                    UserId = childNode.InnerText;
                                    break;
                                case "password":
                                    Password = childNode.InnerText;
                                    break;
                                case "replyPhone":
                                    ReplyPhone = childNode.InnerText;
                                    break;
                            }
                        }
                    }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stores requiredService and sourceType as text. For each to element, it appends the
        /// InnerText of every child to Recipients, whatever that child is named.
        /// </summary>
        private void LoadHeader(string xmsHead)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmsHead);

                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                nsManager.AddNamespace("xu", "http://schemas.microsoft.com/office/Outlook/2006/OMS");

                XmlNodeList xmlNodes = xmlDocument.SelectNodes("/xu:xmsHead", nsManager);
                if (xmlNodes != null)
                    foreach (XmlNode node in xmlNodes)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "requiredService":
                                    requiredService = childNode.InnerText;
                                    break;
                                case "sourceType":
                                    sourceType = childNode.InnerText;
                                    break;
                                case "to":
                                    foreach (XmlNode addressNode in childNode.ChildNodes)
                                    {
                                        Recipients.AddLast(addressNode.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only the first xmsBody root is read, through SelectSingleNode. Its format attribute is
        /// required, because a missing one throws. Each content child adds one entry to Messages,
        /// and other children are skipped.
        /// </summary>
        private void LoadBody(string xmsBody)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmsBody);

                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                nsManager.AddNamespace("xu", "http://schemas.microsoft.com/office/Outlook/2006/OMS");

                XmlNode node = xmlDocument.SelectSingleNode("/xu:xmsBody", nsManager);
                if (node != null)
                {
                    if(node.Attributes != null)
                        msgContent = node.Attributes.GetNamedItem("format").Value;

                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "content")
                        {
                            Messages.AddLast(childNode.InnerText);
                        }
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
