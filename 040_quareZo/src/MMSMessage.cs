/*
 * Models an MMS message as header fields plus a set of attachment files, and converts it between
 * three forms: a small XML document, a binary PDU held in a string with one byte per char, and
 * files under an attachment directory. Both constructors run init first so the attachment
 * collection exists; one then fills the message from XML through fromOzXML. decode walks a PDU:
 * readMMHeader consumes header fields up to the content-type field, readMMBodyMultiPartRelated
 * saves each body part as a file and adds it to attachments, and addSubjectToBody writes the
 * subject out as text. encode adds a SMIL presentation part if none exists, then encodeMessage
 * writes the headers with content type last, which is where the decoder stops, followed by the
 * parts. Static helpers convert numbers, lengths and field codes to and from this byte-per-char
 * form.
 */
namespace quareZo
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Security;
    using CyneTra;
    using System.Text;
    using System.Xml;

    public class MMSMessage
    {
        /// <summary>
        /// MMS version as decoded; readMMHeader stores the low seven bits of the version byte, so
        /// 0x90 becomes 16. encodeMessage writes a literal 0x90 and does not read this field.
        /// </summary>
        private int hVersion = 10;
        /// <summary>
        /// Created by init and null before it runs, so every method that touches attachments relies
        /// on init having run, which both constructors do first.
        /// </summary>
        public MMSMessageAttachmentCollection attachments;
        private OzLogger logger;
        /// <summary>
        /// Directory for attachment files. addSubjectToBody and readMMBodyMultiPartRelated prepend
        /// it by plain string concatenation while getMessageText uses Path.Combine, so it should
        /// end with a directory separator for files to land inside it.
        /// </summary>
        private string attachmentPath = "";
        /// <summary>
        /// Written as 0x80 when true and 0x81 when false; decoding maps 0x80 to true and any other
        /// byte to false.
        /// </summary>
        public bool hDeliveryReport = true;
        /// <summary>
        /// Raw message class code: 0x80 personal, 0x81 advertisment, 0x82 informational, 0x83 auto;
        /// defaults to personal.
        /// </summary>
        public char hMessageClass = '\x0080';
        /// <summary>
        /// The coding is inverted here: false is written and read as 0x80 and true as 0x81, and
        /// decoding treats any byte other than 0x80 as true.
        /// </summary>
        public bool hSenderVisibility = true;
        /// <summary>
        /// Raw priority code: 0x80 low, 0x81 normal, 0x82 high; defaults to normal.
        /// </summary>
        public char hPriority = '\x0081';
        /// <summary>
        /// Taken from CyneTraDate.UnixNow when the object is built and written as the date header
        /// by encodeMessage, which substitutes the current time if this is zero.
        /// </summary>
        private long hReceivedDate = (long) CyneTraDate.UnixNow();
        /// <summary>
        /// Recipient strings, possibly suffixed with /TYPE=PLMN, /TYPE=IPv4 or /TYPE=IPv6 by the
        /// addRecipient methods; decodeAddress splits them again and encodeMessage writes them
        /// verbatim.
        /// </summary>
        public ArrayList hTo = new ArrayList();
        public ArrayList hCc = new ArrayList();
        public ArrayList hBcc = new ArrayList();
        /// <summary>
        /// Presence flags. Within this class setSenderTel sets flagFromAvailable and encodeMessage
        /// tests it, and decodeTime fills the Absolute flags for expiry, delivery time and reply
        /// charging deadline.
        /// </summary>
        public bool flagBccAvailable;
        public bool flagCcAvailable;
        public bool flagContentTypeAvailable;
        public bool flagDateAvailable;
        public bool flagDeliveryReportAvailable;
        public bool flagDeliveryTimeAvailable;
        public bool flagDeliveryTimeAbsolute;
        public bool flagExpiryAvailable;
        public bool flagExpiryAbsolute;
        public bool flagFromAvailable;
        public bool flagMessageClassAvailable;
        public bool flagMessageIdAvailable;
        public bool flagMessageTypeAvailable;
        public bool flagMMSVersionAvailable;
        public bool flagMultipartRelated;
        public bool flagPriorityAvailable;
        public bool flagReadReplyAvailable;
        public bool flagSenderVisibilityAvailable;
        public bool flagStatusAvailable;
        public bool flagSubjectAvailable;
        public bool flagToAvailable;
        public bool flagTransactionIdAvailable;
        public bool flagReplyChargingDeadlinAbsolute;
        /// <summary>
        /// Raw message type byte as read from the PDU; encodeMessage writes its own fixed value
        /// 0x80 instead of this one.
        /// </summary>
        public int hMessageType;
        public string hTransactionId;
        public string hMessageId;
        public string hFrom;
        /// <summary>
        /// Filled from header codes 0x12 and 0x13 when a PDU carrying them is decoded.
        /// </summary>
        public int responseStatus;
        public string responseText;
        /// <summary>
        /// Expiry and delivery time as decodeTime returns them, the decoded count times 1000;
        /// whether each is absolute or relative is held in flagExpiryAbsolute and
        /// flagDeliveryTimeAbsolute.
        /// </summary>
        public long hExpiry;
        public bool hReadReply;
        public long hDeliveryTime;
        private long hReplyChargingDeadline;
        /// <summary>
        /// Top-level content type from readContentTypeValue; readMMHeader stops reading headers
        /// once it has read this field.
        /// </summary>
        public string hContentType;
        private int hStatus;
        /// <summary>
        /// Type and start parameters of a multipart related content type. readContentTypeValue
        /// resets them to defaults on each call, which happens once for the header and once per
        /// body part.
        /// </summary>
        private string multipartRelatedType;
        public string presentationId;
        private string hSubject;

        /// <summary>
        /// init must run before fromOzXML because parsing adds text and file attachments to the
        /// collection that init creates. Originator and recipient become telephone addresses with
        /// the /TYPE=PLMN suffix.
        /// </summary>
        public MMSMessage(string AttachmentPath, string originator, string recipient, string ozMMSXML)
        {
            this.init(AttachmentPath);
            this.fromOzXML(originator, recipient, ozMMSXML);
        }

        /// <summary>
        /// Builds a message with default header values and an empty attachment collection, ready
        /// for the setters and add methods or for decode.
        /// </summary>
        public MMSMessage(string AttachmentPath)
        {
            this.init(AttachmentPath);
        }

        /// <summary>
        /// Passes an empty content type, leaving the attachment object to handle it.
        /// </summary>
        public void addAttachment(string fileName)
        {
            this.addAttachment(fileName, "");
        }

        public void addAttachment(string fileNameWithFullPath, string contentType)
        {
            MMSMessageAttachment value = new MMSMessageAttachment(fileNameWithFullPath, contentType);
            this.attachments.Add(value);
        }

        /// <summary>
        /// Writes a non-empty subject to subject.txt under attachmentPath. The attachment is saved
        /// to disk but not added to attachments, so encodeMessage does not send it; decode calls
        /// this last.
        /// </summary>
        private void addSubjectToBody()
        {
            if ((this.hSubject != null) && (this.hSubject.Length > 0))
            {
                MMSMessageAttachment attachment = new MMSMessageAttachment(this.attachmentPath + @"subject.txt", "text/plain");
                attachment.content = this.hSubject;
                attachment.save();
            }
        }

        /// <summary>
        /// Adds the address with no type suffix, so decodeAddress reports it as type 4 when it
        /// holds an @ after the first char, and 0 otherwise.
        /// </summary>
        public void addRecipientEMail(string email)
        {
            this.hTo.Add(email);
        }

        /// <summary>
        /// The suffix marks the address kind; getRecipient strips only /TYPE=PLMN, so IPv4 and IPv6
        /// suffixes stay visible there.
        /// </summary>
        public void addRecipientIP4(string ip)
        {
            this.hTo.Add(ip + "/TYPE=IPv4");
        }

        public void addRecipientIP6(string ip)
        {
            this.hTo.Add(ip + "/TYPE=IPv6");
        }

        public void addRecipientTel(string telNum)
        {
            this.hTo.Add(telNum + "/TYPE=PLMN");
        }

        public void decodeAddress(string value, out string address, out int typ)
        {
            typ = 0;
            address = value;
            int num = value.IndexOf('/');
            if (num > 0)
            {
                address = value.Substring(0, num);
                if (value.EndsWith("PLMN"))
                {
                    typ = 1;
                }
                else if (value.EndsWith("IPv4"))
                {
                    typ = 2;
                }
                else if (value.EndsWith("IPv6"))
                {
                    typ = 3;
                }
            }
            else
            {
                int num2 = value.IndexOf('@');
                if (num2 > 0)
                {
                    typ = 4;
                }
            }
        }

        /// <summary>
        /// Reads len chars from the front of pdu as a big-endian unsigned number, one byte per
        /// char: "\x01\x2C" with len 2 gives 1*256+44 = 300. A len of 0 or less consumes nothing
        /// and returns 0.
        /// </summary>
        public static int decodeMultipleByteInt(int len, ref string pdu)
        {
            int num = 0;
            char ch = '\0';
            for (int i = 0; i < len; i++)
            {
                ch = CyneTraStrings.ChopChar(ref pdu);
                num = (num * 0x100) + ch;
            }
            return num;
        }

        /// <summary>
        /// The order matters: readMMHeader consumes the headers and leaves pdu at the body,
        /// readMMBodyMultiPartRelated then consumes the body part by part, and the subject file is
        /// written last.
        /// </summary>
        public void decode(string mmspdu)
        {
            this.readMMHeader(ref mmspdu);
            this.readMMBodyMultiPartRelated(ref mmspdu);
            this.addSubjectToBody();
        }

        /// <summary>
        /// A first char below 0x1F is the length itself, so "\x05" gives 5. 0x1F means a
        /// variable-length number follows, read by SplitUIntVal, which is where encodeValueLength
        /// puts its encodeUintVarNumber form. Any char above 0x1F is consumed and 0 returned.
        /// </summary>
        public static long decodeValueLength(ref string pdu)
        {
            long num = 0L;
            char ch = CyneTraStrings.ChopChar(ref pdu);
            if (ch < '\x001f')
            {
                num = ch;
            }
            else if (ch == '\x001f')
            {
                num = CyneTraStrings.SplitUIntVal(ref pdu);
            }
            return num;
        }

        /// <summary>
        /// Reads a value length and then a token: 0x80 marks an absolute time, 0x81 a relative one.
        /// Absolute values, and relative ones with length over 3, carry a count char and that many
        /// big-endian bytes; shorter relative values are one byte with the high bit masked off. The
        /// result is multiplied by 1000: "\x04\x81\x02\x0E\x10" gives 3600*1000 = 3600000,
        /// "\x02\x81\x85" gives 5000. Any other token returns 0 and leaves flagAbsolute unchanged.
        /// </summary>
        public static long decodeTime(ref string pdu, ref bool flagAbsolute)
        {
            int num = (int) decodeValueLength(ref pdu);
            char ch = CyneTraStrings.ChopChar(ref pdu);
            long num2 = 0L;
            if (ch == '\x0080')
            {
                num = CyneTraStrings.ChopChar(ref pdu);
                num2 = decodeMultipleByteInt(num, ref pdu) * 0x3e8L;
                flagAbsolute = true;
            }
            if (ch == '\x0081')
            {
                flagAbsolute = false;
                if (num > 3)
                {
                    num = CyneTraStrings.ChopChar(ref pdu);
                    num2 = decodeMultipleByteInt(num, ref pdu) * 0x3e8L;
                }
                else
                {
                    int num3 = CyneTraStrings.ChopChar(ref pdu) & 0x7f;
                    num2 = num3 * 0x3e8;
                }
            }
            return num2;
        }

        /// <summary>
        /// A message without a SMIL part gets one built from its own fields and attachments before
        /// encoding, so a presentation part exists when encodeMessage writes the content type's
        /// presentation id.
        /// </summary>
        public bool encode(out string encodedMMS, out string errorMessage)
        {
            if (!this.attachments.hasSMIL())
            {
                SMIL smil = new SMIL();
                string contents = smil.buildFromMMS(this);
                this.attachments.addSMIL(contents);
            }
            return this.encodeMessage(out encodedMMS, out errorMessage);
        }

        /// <summary>
        /// Produces the PDU as a string whose chars are bytes. Each field starts with its code
        /// shifted up by 0x80 through encode1, so encode1('\f') is 0x8C, followed by its value.
        /// Fields go in a fixed order with content type last, because readMMHeader stops there and
        /// treats what follows as the body. Returns false with an error message when hTo is empty.
        /// </summary>
        private bool encodeMessage(out string resp, out string errorMessage)
        {
            // Transaction id: a random string ending in NUL, the terminator every text value in
            // this format carries.
            string str = CyneTraStrings.RandomString() + '\0';
            StringBuilder builder = new StringBuilder();
            // Message type field with value 0x80.
            builder.Append(encode1('\f'));
            builder.Append('\x0080');
            builder.Append(encode1('\x0018'));
            builder.Append(str);
            // Version field with the fixed value 0x90; hVersion plays no part here.
            builder.Append(encode1('\r'));
            builder.Append('\x0090');
            double lData = this.hReceivedDate;
            if (lData == 0.0)
            {
                lData = CyneTraDate.UnixNow();
            }
            // Date: the number goes out as big-endian bytes with leading zero bytes dropped,
            // preceded by their count as one char; 300 would give 0x85 0x02 0x01 0x2C.
            string str2 = encodeMultiByteNumber(lData);
            builder.Append(encode1('\x0005'));
            builder.Append((char) str2.Length);
            builder.Append(str2);
            // The From length covers the 0x80 token, the address and its NUL, hence Length+2:
            // "12345/TYPE=PLMN" has 15 chars, so the length is 17, which encodeValueLength writes
            // as one char since it is at most 30. Without a sender only length 1 and token 0x81
            // are written, with no address.
            if (this.flagFromAvailable && (this.hFrom != null))
            {
                builder.Append(encode1('\t'));
                builder.Append(encodeValueLength((long) (this.hFrom.Length + 2)));
                builder.Append('\x0080');
                builder.Append(this.hFrom + '\0');
            }
            else
            {
                builder.Append(encode1('\t'));
                builder.Append('\x0001');
                builder.Append('\x0081');
            }
            // This check runs after the earlier fields were appended; on failure the builder is
            // discarded and resp set to empty.
            if (this.hTo.Count < 1)
            {
                resp = "";
                errorMessage = "No recipient address is specified.";
                return false;
            }
            // Each recipient is a separate field, repeated with code 0x97 (0x82 for Cc, 0x81 for
            // Bcc) and written verbatim with any /TYPE suffix and a NUL.
            for (int i = 0; i < this.hTo.Count; i++)
            {
                builder.Append(encode1('\x0017'));
                builder.Append(((string) this.hTo[i]) + '\0');
            }
            for (int j = 0; j < this.hCc.Count; j++)
            {
                builder.Append(encode1('\x0002'));
                builder.Append(((string) this.hCc[j]) + '\0');
            }
            for (int k = 0; k < this.hBcc.Count; k++)
            {
                builder.Append(encode1('\x0001'));
                builder.Append(((string) this.hBcc[k]) + '\0');
            }
            // Only a null subject omits the field; an empty subject still writes the code and a
            // NUL.
            if (this.hSubject != null)
            {
                builder.Append(encode1('\x0016'));
                builder.Append(this.hSubject + '\0');
            }
            // Yes/no fields use 0x80 and 0x81; sender visibility follows the inverted mapping
            // noted on hSenderVisibility.
            builder.Append(encode1('\x0006'));
            if (this.hDeliveryReport)
            {
                builder.Append('\x0080');
            }
            else
            {
                builder.Append('\x0081');
            }
            builder.Append(encode1('\x0014'));
            if (!this.hSenderVisibility)
            {
                builder.Append('\x0080');
            }
            else
            {
                builder.Append('\x0081');
            }
            builder.Append(encode1('\x0010'));
            if (this.hReadReply)
            {
                builder.Append('\x0080');
            }
            else
            {
                builder.Append('\x0081');
            }
            // Class and priority are written as their raw codes, so whatever the setters or
            // properties stored goes out unchanged.
            builder.Append(encode1('\n'));
            builder.Append(this.hMessageClass);
            builder.Append(encode1('\x000f'));
            builder.Append(this.hPriority);
            // builder2 holds the media byte 0xB3 and two parameters, type (0x89) application/smil
            // and start (0x8A) the presentation id, each NUL-terminated. Its length is written
            // first so the decoder can split off the whole value: for a presentation id of "<p>"
            // that is 1+1+17+1+4 = 24 chars, written as one length char.
            builder.Append(encode1('\x0004'));
            StringBuilder builder2 = new StringBuilder();
            builder2.Append('³');
            builder2.Append(encode1('\t'));
            builder2.Append("application/smil" + '\0');
            builder2.Append(encode1('\n'));
            builder2.Append(this.attachments.presentationID + '\0');
            builder.Append(encodeValueLength((long) builder2.Length));
            builder.Append(builder2.ToString());
            // The part count is a single char, which readMMBodyMultiPartRelated reads back with
            // ChopChar.
            builder.Append((char) this.attachments.Count);
            // Each part is written as its header length and body length, both through
            // CyneTraStrings.LittleEndianEncode, then the header and body the attachment itself
            // builds.
            for (int m = 0; m < this.attachments.Count; m++)
            {
                MMSMessageAttachment attachment = (MMSMessageAttachment) this.attachments[m];
                string s = attachment.makeHeader();
                string str4 = attachment.makeBody();
                builder.Append(CyneTraStrings.LittleEndianEncode(s.Length));
                builder.Append(CyneTraStrings.LittleEndianEncode(str4.Length));
                builder.Append(s);
                builder.Append(str4);
            }
            resp = builder.ToString();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Shifts each char up by 0x80, turning a field code into its high-bit form: 0x0C becomes
        /// 0x8C. The byte and char overloads wrap the value in a one-char string; inputs are
        /// expected below 0x80 so the result still fits one byte.
        /// </summary>
        public static string encode1(byte bytec)
        {
            return encode1(((char) bytec).ToString());
        }

        public static string encode1(char bytec)
        {
            return encode1(bytec.ToString());
        }

        public static string encode1(string bytes)
        {
            string str = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                str = str + ((char) (bytes[i] + '\x0080'));
            }
            return str;
        }

        /// <summary>
        /// Writes the integer part of lData as big-endian bytes with leading zero bytes dropped,
        /// checking the five places 256^4 down to 256^0. For 300, places 4 to 2 are zero and
        /// skipped, place 1 gives 1 with remainder 44, place 0 gives 44, so the result is
        /// "\x01\x2C". Zero gives an empty string.
        /// </summary>
        public static string encodeMultiByteNumber(double lData)
        {
            string str = "";
            long num = 1L;
            long num2 = (long) lData;
            long num3 = 0L;
            int index = 0;
            char[] chArray = new char[0x20];
            for (int i = 0; i <= 0x1f; i++)
            {
                chArray[i] = '\0';
            }
            for (int j = 4; j >= 0; j--)
            {
                num = 1L;
                for (int k = 0; k < j; k++)
                {
                    num *= 0x100L;
                }
                num3 = num2 / num;
                // Once the first non-zero byte is written index is non-zero, so later zero bytes
                // are kept: 256 becomes "\x01\x00".
                if ((num3 != 0L) || (index != 0))
                {
                    int num7 = (int) (num2 % num);
                    chArray[index] = (char) ((int) num3);
                    num2 = num7;
                    index++;
                }
            }
            int num4 = index;
            str = "";
            for (int m = 0; m < num4; m++)
            {
                str = str + chArray[m];
            }
            return str;
        }

        /// <summary>
        /// Splits ldata into 7-bit groups from 128^4 down to 128^0, drops leading zero groups and
        /// sets the high bit on every group except the last. For 300, 300/128 is 2, written as
        /// 0x82, and the remainder 44 as 0x2C, giving "\x82\x2C". Zero gives an empty string. The
        /// array is filled from position 1, and the final loop reads positions 1 to index.
        /// </summary>
        public static string encodeUintVarNumber(long ldata)
        {
            int num = 1;
            int index = 0;
            long num2 = ldata;
            char[] chArray = new char[0x20];
            for (int i = 0; i <= 0x1f; i++)
            {
                chArray[i] = '\0';
            }
            for (int j = 4; j >= 0; j--)
            {
                num = 1;
                for (int k = 0; k < j; k++)
                {
                    num *= 0x80;
                }
                int num3 = (int) (num2 / ((long) num));
                if ((num3 != 0) || (index != 0))
                {
                    int num5 = (int) (num2 % ((long) num));
                    if (j != 0)
                    {
                        chArray[index + 1] = (char) (num3 + 0x80);
                    }
                    else
                    {
                        chArray[index + 1] = (char) num3;
                    }
                    num2 = num5;
                    index++;
                }
            }
            string str = "";
            for (int m = 1; m <= index; m++)
            {
                str = str + chArray[m];
            }
            return str;
        }

        /// <summary>
        /// Lengths up to 30 are one char; larger ones are 0x1F followed by encodeUintVarNumber, so
        /// 40 gives "\x1F\x28". decodeValueLength reads both forms back.
        /// </summary>
        public static string encodeValueLength(long value)
        {
            if (value <= 30L)
            {
                return ((char) value).ToString();
            }
            return ('\x001f' + encodeUintVarNumber(value));
        }

        /// <summary>
        /// Sets the sender and recipient as telephone addresses, then reads the XML node by node
        /// and maps each known element name to a header setter or an attachment; unknown elements
        /// are ignored and parse errors reach the caller.
        /// </summary>
        private void fromOzXML(string originator, string recipient, string ozMMSXML)
        {
            string str = "";
            string str2 = "";
            ozHashtable ht = null;
            this.setSenderTel(originator);
            this.addRecipientTel(recipient);
            // Text that does not start with '<' is wrapped in an XML document using it as both
            // subject and message text, with delivery and read reports on, high priority and
            // personal class. SecurityElement.Escape keeps chars such as < and & in the text from
            // breaking that document.
            if (!ozMMSXML.Trim().StartsWith("<"))
            {
                ozMMSXML = "<MMS>\r\n                <subject>" + SecurityElement.Escape(ozMMSXML) + "</subject>\r\n                <messagetext>" + SecurityElement.Escape(ozMMSXML) + "</messagetext>\r\n                <deliveryreport>on</deliveryreport>\r\n                <readreport>on</readreport>\r\n                <priority>high</priority>\r\n                <messageclass>personal</messageclass>\r\n                </MMS>";
            }
            try
            {
                StringReader input = new StringReader(ozMMSXML);
                XmlTextReader reader = new XmlTextReader(input);
                // DTD processing is prohibited, so a document with a DTD fails to parse, and
                // whitespace-only nodes are skipped.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            CyneTraXml.ParseNodeElement(reader, ref str, ref str2, ref ht);
                            // Dispatch uses the name that CyneTraXml.ParseNodeElement leaves in
                            // str2.
                            switch (str2)
                            {
                                case "subject":
                                    this.subject = CyneTraXml.ReadTextValue(reader);
                                    break;

                                case "messagetext":
                                {
                                    string val = CyneTraXml.ReadTextValue(reader);
                                    // Message text becomes a text attachment through addText
                                    // rather than a header.
                                    this.attachments.addText(val);
                                    break;
                                }
                                case "deliveryreport":
                                {
                                    string str3 = CyneTraXml.ReadTextValue(reader);
                                    // Only "on", in any letter case, turns the report on; any
                                    // other value turns it off.
                                    if (str3.ToLowerInvariant() == "on")
                                    {
                                        this.deliveryReport = true;
                                        break;
                                    }
                                    this.deliveryReport = false;
                                    break;
                                }
                                case "readreport":
                                {
                                    string str4 = CyneTraXml.ReadTextValue(reader);
                                    if (str4.ToLowerInvariant() == "on")
                                    {
                                        this.readReply = true;
                                        break;
                                    }
                                    this.readReply = false;
                                    break;
                                }
                                case "priority":
                                {
                                    string priorityString = CyneTraXml.ReadTextValue(reader);
                                    // Unknown priority or class names are ignored and the current
                                    // value kept, since the setters return false without changing
                                    // anything.
                                    this.setMessagePriorityString(priorityString);
                                    break;
                                }
                                case "messageclass":
                                {
                                    string messageClassString = CyneTraXml.ReadTextValue(reader);
                                    this.setMessageClassString(messageClassString);
                                    break;
                                }
                                // Expects the filename element and then the content-type element
                                // (spelled content-type or contenttype) as the nodes that follow;
                                // another layout leaves one or both empty. Without a filename
                                // nothing is added, and a missing content type falls back to the
                                // one-argument addAttachment.
                                case "attachment":
                                {
                                    string b = "";
                                    string contentType = "";
                                    reader.Read();
                                    if (reader.NodeType == XmlNodeType.Element)
                                    {
                                        CyneTraXml.ParseNodeElement(reader, ref str, ref str2, ref ht);
                                        if (str2 == "filename")
                                        {
                                            b = CyneTraXml.ReadTextValue(reader);
                                        }
                                    }
                                    reader.Read();
                                    if (reader.NodeType == XmlNodeType.Element)
                                    {
                                        CyneTraXml.ParseNodeElement(reader, ref str, ref str2, ref ht);
                                        if ((str2 == "content-type") || (str2 == "contenttype"))
                                        {
                                            contentType = CyneTraXml.ReadTextValue(reader);
                                        }
                                    }
                                    if (b != "")
                                    {
                                        if (contentType != "")
                                        {
                                            this.addAttachment(b, contentType);
                                        }
                                        else
                                        {
                                            this.addAttachment(b);
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reverse of setMessageClassString; any code outside 0x80 to 0x83 gives "unknown".
        /// </summary>
        public string getMessageClassString()
        {
            switch (this.hMessageClass)
            {
                case '\x0080':
                    return "personal";

                case '\x0081':
                    return "advertisment";

                case '\x0082':
                    return "informational";

                case '\x0083':
                    return "auto";
            }
            return "unknown";
        }

        /// <summary>
        /// Reverse of setMessagePriorityString; any code outside 0x80 to 0x82 gives "unknown".
        /// </summary>
        public string getMessagePriorityString()
        {
            switch (this.hPriority)
            {
                case '\x0080':
                    return "low";

                case '\x0081':
                    return "normal";

                case '\x0082':
                    return "high";
            }
            return "unknown";
        }

        /// <summary>
        /// Collects the text of plain-text attachments, reading the attachment file under
        /// attachmentPath when the in-memory content is empty, and falls back to the subject when
        /// nothing was found. Pieces are joined with CRLF: "Hi" then "there" gives "Hi\r\nthere".
        /// File errors are caught, and nothing is added from that file.
        /// </summary>
        public string getMessageText()
        {
            string path = "";
            for (int i = 0; i < this.attachments.Count; i++)
            {
                MMSMessageAttachment attachment = (MMSMessageAttachment) this.attachments[i];
                if (attachment.isPlainText)
                {
                    try
                    {
                        if ((attachment.content == null) || (attachment.content.Length == 0))
                        {
                            string fileName = Path.Combine(this.attachmentPath, attachment.getFileName());
                            if (File.Exists(fileName))
                            {
                                path = File.ReadAllText(fileName);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if ((path.Length > 0) && !path.EndsWith("\r\n"))
                    {
                        path = path + "\r\n";
                    }
                    if (!string.IsNullOrEmpty(attachment.content))
                    {
                        path = path + attachment.content;
                    }
                }
            }
            // The subject is used only when no attachment text was found; with a null subject the
            // result stays "".
            if ((path == "") && (this.hSubject != null))
            {
                path = this.hSubject;
            }
            return path;
        }

        public string getRecipient()
        {
            string str = "";
            for (int i = 0; i < this.hTo.Count; i++)
            {
                // The separator goes in only when something is already present, so the result has
                // no leading ';'.
                if (str.Length > 0)
                {
                    str = str + ';';
                }
                str = str + ((string) this.hTo[i]).Replace("/TYPE=PLMN", "");
            }
            for (int j = 0; j < this.hCc.Count; j++)
            {
                if (str.Length > 0)
                {
                    str = str + ';';
                }
                str = str + ((string) this.hCc[j]).Replace("/TYPE=PLMN", "");
            }
            return str;
        }

        /// <summary>
        /// Both constructors call this first; the collection is given the same directory as the
        /// message.
        /// </summary>
        private void init(string AttachmentPath)
        {
            this.attachmentPath = AttachmentPath;
            this.attachments = new MMSMessageAttachmentCollection(this.attachmentPath);
        }

        /// <summary>
        /// Reads one content-type value in one of three forms chosen by its first char. At 0x80 or
        /// above it is a well-known type, looked up in MMSConstants.contentTypeRev by its low seven
        /// bits. From 0x20 to 0x7F it is a NUL-terminated type name. Below 0x20 it is a
        /// length-prefixed block holding the media type and, for the multipart related type, its
        /// type and start parameters. The out values keep their defaults except in the block form.
        /// </summary>
        public static string readContentTypeValue(ref string pdu, out string multipartRelatedType, out string presentationID)
        {
            char ch = CyneTraStrings.ChopChar(ref pdu);
            string str = "";
            multipartRelatedType = "application/vnd.wap.multipart.related";
            presentationID = "";
            if (ch >= '\x0080')
            {
                char ch2 = (char) (ch & '\x007f');
                str = (string) MMSConstants.contentTypeRev[ch2.ToString()];
                return str;
            }
            if ((ch >= ' ') && (ch < '\x0080'))
            {
                // The char belongs to the name, so it is put back before reading up to the NUL.
                pdu = ch + pdu;
                str = CyneTraStrings.Splithead('\0', ref pdu);
                return str;
            }
            if (ch < ' ')
            {
                // Putting the char back lets decodeValueLength read it as the length; only that
                // many chars are split off into str2, so parameters not handled here are dropped
                // with the block instead of being left in pdu.
                pdu = ch + pdu;
                int length = (int) decodeValueLength(ref pdu);
                string str2 = CyneTraStrings.Splitnum(length, ref pdu);
                ch = CyneTraStrings.ChopChar(ref str2);
                if (ch >= '\x0080')
                {
                    char ch3 = (char) (ch & '\x007f');
                    str = (string) MMSConstants.contentTypeRev[ch3.ToString()];
                }
                else if ((ch >= ' ') && (ch < '\x0080'))
                {
                    str2 = ch + str2;
                    str = CyneTraStrings.Splithead('\0', ref str2);
                }
                else
                {
                    // Neither a table code nor text: the rest of the block, with the char
                    // restored, is used as the type.
                    str = ch + str2;
                }
                if (str == "application/vnd.wap.multipart.related")
                {
                    // Parameter codes have their high bit masked off, and the start parameter is
                    // read only right after the type parameter. A block ending 0x89
                    // "application/smil" NUL 0x8A "<p>" NUL gives multipartRelatedType
                    // application/smil and presentationID <p>.
                    char ch2 = (char) (CyneTraStrings.ChopChar(ref str2) & '\x007f');
                    if (ch2 == '\t')
                    {
                        multipartRelatedType = CyneTraStrings.Splithead('\0', ref str2);
                        ch2 = (char) (CyneTraStrings.ChopChar(ref str2) & '\x007f');
                        if (ch2 == '\n')
                        {
                            presentationID = CyneTraStrings.Splithead('\0', ref str2);
                        }
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// The body starts with a one-char part count; each part then gives its header length and
        /// data length through SplitUIntVal, followed by the header and the data. Each part's
        /// content type comes from the start of its header, and whatever header remains is checked
        /// for a file name. Every part is saved under attachmentPath with its data as content and
        /// added to attachments.
        /// </summary>
        private void readMMBodyMultiPartRelated(ref string pdu)
        {
            int num = CyneTraStrings.ChopChar(ref pdu);
            for (int i = 0; i < num; i++)
            {
                uint num3 = CyneTraStrings.SplitUIntVal(ref pdu);
                uint num4 = CyneTraStrings.SplitUIntVal(ref pdu);
                string tmp = CyneTraStrings.Splitnum((int) num3, ref pdu);
                string str2 = CyneTraStrings.Splitnum((int) num4, ref pdu);
                // The instance fields are the out targets, so each part overwrites
                // multipartRelatedType and presentationId; after decoding they hold what the last
                // part yielded.
                string str3 = readContentTypeValue(ref tmp, out this.multipartRelatedType, out this.presentationId);
                // Default names are A0, A1 and so on by part index, used when no acceptable name
                // is found.
                string fileName = "A" + i;
                if (tmp.Length > 0)
                {
                    // After masking the high bit, code 0x40 is followed by one char that is
                    // skipped and then the NUL-terminated name, and code 0x0E is followed by the
                    // name directly; any other code keeps the default name.
                    char ch = (char) (CyneTraStrings.ChopChar(ref tmp) & '\x007f');
                    if ((ch == '@') || (ch == '\x000e'))
                    {
                        if (ch == '@')
                        {
                            CyneTraStrings.ChopChar(ref tmp);
                        }
                        // The name from the PDU is used only if attachmentFileName accepts it.
                        fileName = attachmentFileName(CyneTraStrings.Splithead('\0', ref tmp), fileName);
                    }
                }
                MMSMessageAttachment attachment = new MMSMessageAttachment(this.attachmentPath + fileName, str3);
                attachment.content = str2;
                attachment.save();
                this.attachments.Add(attachment);
            }
        }

        /// <summary>
        /// Returns fallback for a name that is null or empty, holds any char from
        /// Path.GetInvalidFileNameChars, which include '/', or is empty after trimming dots and
        /// then whitespace from both ends. So ".." and "x/y" give the fallback, while "pic.jpg" is
        /// kept.
        /// </summary>
        private static string attachmentFileName(string name, string fallback)
        {
            if (string.IsNullOrEmpty(name) || (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) || (name.Trim('.').Trim().Length == 0))
            {
                return fallback;
            }
            return name;
        }

        /// <summary>
        /// Reads header fields until the content-type field or the end of pdu. Each field code has
        /// its high bit masked off, so 0x8C and 0x0C both select message type. Known fields are
        /// stored; the other listed codes are consumed by their value shape, so the next field
        /// starts at the right char. Codes with no case, and 0x37 to 0x3F, consume nothing beyond
        /// the code itself.
        /// </summary>
        private void readMMHeader(ref string pdu)
        {
            bool flag = true;
            while (flag && (pdu.Length > 0))
            {
                char ch;
                char ch2;
                int num2;
                bool flag2 = false;
                char ch3 = (char) (CyneTraStrings.ChopChar(ref pdu) & '\x007f');
                switch (ch3)
                {
                    case '\f':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_MESSAGE_TYPE (0C)");
                            }
                        }
                        // Message type, status and response status are kept as raw bytes.
                        this.hMessageType = CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\x0018':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_TRANSACTION_ID (18)");
                            }
                        }
                        this.hTransactionId = CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '\v':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_MESSAGE_ID (0B)");
                            }
                        }
                        this.hMessageId = CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '\x0012':
                        this.responseStatus = CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\x0013':
                        this.responseText = CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '\x0015':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_STATUS (15)");
                            }
                        }
                        this.hStatus = CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\r':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_MMS_VERSION (0D)");
                            }
                        }
                        this.hVersion = (ushort) (CyneTraStrings.ChopChar(ref pdu) & '\x007f');
                        break;

                    case '\x0017':
                    {
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_TO (17)");
                            }
                        }
                        // For To, Cc and Bcc, when the first char of the NUL-terminated text
                        // equals its length, the first two chars are treated as a prefix and
                        // removed, so "\x05\x83abc" becomes "abc". Otherwise the text is stored as
                        // it comes, including any /TYPE suffix.
                        string item = CyneTraStrings.Splithead('\0', ref pdu);
                        if (item.Length == item[0])
                        {
                            CyneTraStrings.ChopChar(ref item);
                            CyneTraStrings.ChopChar(ref item);
                        }
                        this.hTo.Add(item);
                        break;
                    }
                    case '\x0002':
                    {
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_CC (02)");
                            }
                        }
                        string str2 = CyneTraStrings.Splithead('\0', ref pdu);
                        if (str2.Length == str2[0])
                        {
                            CyneTraStrings.ChopChar(ref str2);
                            CyneTraStrings.ChopChar(ref str2);
                        }
                        this.hCc.Add(str2);
                        break;
                    }
                    case '\x0001':
                    {
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_BCC (01)");
                            }
                        }
                        string str3 = CyneTraStrings.Splithead('\0', ref pdu);
                        if (str3.Length == str3[0])
                        {
                            CyneTraStrings.ChopChar(ref str3);
                            CyneTraStrings.ChopChar(ref str3);
                        }
                        this.hBcc.Add(str3);
                        break;
                    }
                    case '\x0005':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_DATE (05)");
                            }
                        }
                        // Date: a length char and that many bytes, skipped rather than stored, so
                        // hReceivedDate keeps its construction time.
                        num2 = CyneTraStrings.ChopChar(ref pdu);
                        CyneTraStrings.Splitnum(num2, ref pdu);
                        break;

                    case '\x0006':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_DELIVERY_REPORT (06)");
                            }
                        }
                        // Only 0x80 counts as yes; any other byte turns the delivery report off.
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        if (ch == '\x0080')
                        {
                            this.deliveryReport = true;
                            break;
                        }
                        this.deliveryReport = false;
                        break;

                    case '\x0014':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_STATUS (14)");
                            }
                        }
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        if (ch == '\x0080')
                        {
                            this.hSenderVisibility = false;
                        }
                        else
                        {
                            this.hSenderVisibility = true;
                        }
                        break;

                    case '\x0010':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_READ_REPLY (10)");
                            }
                        }
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        if (ch == '\x0080')
                        {
                            this.hReadReply = true;
                            break;
                        }
                        this.hReadReply = false;
                        break;

                    case '\t':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_FROM (09)");
                            }
                        }
                        // ch2 is the From value length and goes unused. With token 0x80 the
                        // NUL-terminated address follows; any other token reads nothing more and
                        // leaves hFrom unchanged.
                        ch2 = CyneTraStrings.ChopChar(ref pdu);
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        if (ch == '\x0080')
                        {
                            this.hFrom = CyneTraStrings.Splithead('\0', ref pdu);
                        }
                        break;

                    case '\x0016':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_SUBJECT (16)");
                            }
                        }
                        // When the char after next is 0xEA, the subject starts with a two-char
                        // prefix, which is dropped, and the rest is decoded from UTF-8 bytes;
                        // otherwise it is read as plain NUL-terminated text. For "\x07\xEAhi\0"
                        // the first two chars go and "hi" is decoded.
                        if ((pdu.Length <= 2) || (pdu[1] != '\x00ea'))
                        {
                            this.hSubject = CyneTraStrings.Splithead('\0', ref pdu);
                        }
                        else
                        {
                            CyneTraStrings.ChopChar(ref pdu);
                            CyneTraStrings.ChopChar(ref pdu);
                            this.hSubject = CyneTraStrings.Splithead('\0', ref pdu);
                            this.hSubject = Encoding.UTF8.GetString(CyneTraStrings.StringToByteArray(this.hSubject));
                        }
                        break;

                    case '\n':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_MESSAGE_CLASS (0A)");
                            }
                        }
                        this.messageClass = CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\b':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_EXPIRY (08)");
                            }
                        }
                        // Expiry, delivery time and reply charging deadline all go through
                        // decodeTime, which also sets the matching Absolute flag.
                        this.hExpiry = (long) decodeTime(ref pdu, ref this.flagExpiryAbsolute);
                        break;

                    case '\a':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_DELIVERY_TIME (07)");
                            }
                        }
                        this.hDeliveryTime = (long) decodeTime(ref pdu, ref this.flagDeliveryTimeAbsolute);
                        break;

                    case '\x000f':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_PRIORITY (0F)");
                            }
                        }
                        this.hPriority = CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\x0004':
                        if (this.logger != null)
                        {
                            if (flag2)
                            {
                                this.logger.Log("FN_CONTENT_TYPE (04)");
                            }
                        }
                        // Content type ends the header: flag turns false and pdu is left at the
                        // body for readMMBodyMultiPartRelated.
                        this.hContentType = readContentTypeValue(ref pdu, out this.multipartRelatedType, out this.presentationId);
                        flag = false;
                        break;

                    // From here the cases cover fields this class does not store and only consume
                    // their values: single chars, NUL-terminated text, a count char followed by
                    // that many bytes, or a value length followed by that many chars.
                    case '\x0019':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\x001a':
                        CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '\x001b':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\x001c':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '\x001d':
                        this.hReplyChargingDeadline = (long) decodeTime(ref pdu, ref this.flagReplyChargingDeadlinAbsolute);
                        break;

                    case '\x001e':
                        CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    // A count char and then that many bytes, read and discarded; codes 0x2D, 0x2F
                    // and 0x33 use the same shape.
                    case '\x001f':
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        decodeMultipleByteInt(ch, ref pdu);
                        break;

                    // Two single chars and then NUL-terminated text.
                    case ' ':
                        CyneTraStrings.ChopChar(ref pdu);
                        CyneTraStrings.ChopChar(ref pdu);
                        CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '!':
                    {
                        // A value length and then exactly that many chars split off; code 0x32
                        // uses the same shape.
                        int length = (int) decodeValueLength(ref pdu);
                        CyneTraStrings.Splitnum(length, ref pdu);
                        break;
                    }
                    case '"':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '#':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    // A value length, one char and then NUL-terminated text; the length does not
                    // bound the text read.
                    case '$':
                        decodeValueLength(ref pdu);
                        CyneTraStrings.ChopChar(ref pdu);
                        CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '%':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '&':
                        CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '\'':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case ')':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    // A value length, one char, and then the rest of the value read as a number of
                    // length minus one bytes; code 0x2C does the same.
                    case '*':
                    {
                        int num4 = (int) decodeValueLength(ref pdu);
                        CyneTraStrings.ChopChar(ref pdu);
                        decodeMultipleByteInt(num4 - 1, ref pdu);
                        break;
                    }
                    case '+':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case ',':
                    {
                        int num5 = (int) decodeValueLength(ref pdu);
                        CyneTraStrings.ChopChar(ref pdu);
                        decodeMultipleByteInt(num5 - 1, ref pdu);
                        break;
                    }
                    case '-':
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        decodeMultipleByteInt(ch, ref pdu);
                        break;

                    case '/':
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        decodeMultipleByteInt(ch, ref pdu);
                        break;

                    case '1':
                        CyneTraStrings.ChopChar(ref pdu);
                        break;

                    case '2':
                    {
                        int num6 = (int) decodeValueLength(ref pdu);
                        CyneTraStrings.Splitnum(num6, ref pdu);
                        break;
                    }
                    case '3':
                        ch = CyneTraStrings.ChopChar(ref pdu);
                        decodeMultipleByteInt(ch, ref pdu);
                        break;

                    case '6':
                        CyneTraStrings.Splithead('\0', ref pdu);
                        break;

                    case '7':
                    case '8':
                    case '9':
                    case ':':
                    case ';':
                    case '<':
                    case '=':
                    case '>':
                    case '?':
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a class name to its code and returns true; null or any other string, including the
        /// names in another letter case, returns false and keeps the current code.
        /// </summary>
        public bool setMessageClassString(string value)
        {
            if (value != null)
            {
                switch (value)
                {
                    case "personal":
                        this.hMessageClass = '\x0080';
                        return true;

                    case "advertisment":
                        this.hMessageClass = '\x0081';
                        return true;

                    case "informational":
                        this.hMessageClass = '\x0082';
                        return true;

                    case "auto":
                        this.hMessageClass = '\x0083';
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a priority name to its code and returns true; null or any other string returns
        /// false and keeps the current code.
        /// </summary>
        public bool setMessagePriorityString(string value)
        {
            if (value != null)
            {
                switch (value)
                {
                    case "normal":
                        this.hPriority = '\x0081';
                        return true;

                    case "low":
                        this.hPriority = '\x0080';
                        return true;

                    case "high":
                        this.hPriority = '\x0082';
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the sender as present so encodeMessage writes this address rather than the empty
        /// From form; "12345" is stored as "12345/TYPE=PLMN".
        /// </summary>
        public void setSenderTel(string telNum)
        {
            this.flagFromAvailable = true;
            this.hFrom = telNum + "/TYPE=PLMN";
        }

        /// <summary>
        /// Each property reads and writes the matching h-prefixed field with no checks; fromOzXML
        /// and readMMHeader set some values through them and others directly, with the same effect.
        /// </summary>
        public bool readReply
        {
            get
            {
                return this.hReadReply;
            }
            set
            {
                this.hReadReply = value;
            }
        }

        public bool deliveryReport
        {
            get
            {
                return this.hDeliveryReport;
            }
            set
            {
                this.hDeliveryReport = value;
            }
        }

        public char messageClass
        {
            get
            {
                return this.hMessageClass;
            }
            set
            {
                this.hMessageClass = value;
            }
        }

        public char messagePriority
        {
            get
            {
                return this.hPriority;
            }
            set
            {
                this.hPriority = value;
            }
        }

        /// <summary>
        /// Reads as "" when no subject is set, while hSubject stays null. encodeMessage checks
        /// hSubject, so an unset subject writes no field, but setting "" here writes an empty one.
        /// </summary>
        public string subject
        {
            get
            {
                if (this.hSubject == null)
                {
                    return "";
                }
                return this.hSubject;
            }
            set
            {
                this.hSubject = value;
            }
        }
    }
}
