/*
 * Parses binary MMS PDUs into objects and turns a parsed message into XML. DecodeMessage reads an
 * m-send.req header by header with one shared cursor. When it reaches Content-Type, it hands that
 * cursor to one of two multipart body readers, which write each part to disk and register the file
 * on the message. DecodeReport reads an m-delivery.ind into a delivery report with a status code
 * and a readable status text. Mms2MessageData serialises a decoded message's subject, flags and
 * attachment list to XML, and it also changes the message's subject while doing so. All the
 * low-level readers take the byte array plus an index passed by ref, and they leave that index
 * just past whatever they consumed, so the order of calls decides which bytes each one sees.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using CyneTra;

namespace torneLioEAIF
{
    /// <summary>
    /// Static helpers only, with no instance state; every method passes the buffer and cursor
    /// explicitly.
    /// </summary>
    class EaifDecoder
    {
        #region Decoder

        /// <summary>
        /// Walks the header fields of an m-send.req one byte code at a time, filling a new
        /// MMSMessage whose attachments are saved under attachmentPath; the Content-Type field also
        /// triggers reading of the whole multipart body, so that field is expected to be the last
        /// header.
        /// </summary>
        internal static quareZo.MMSMessage DecodeMessage(byte[] newbuff, String attachmentPath)
        {
            // The message is created with the attachment directory, and the body readers later
            // write files there and add them to this object through the ref parameter.
            quareZo.MMSMessage mms = new quareZo.MMSMessage(attachmentPath);

            // Scratch strings for address headers; from is assigned to hFrom even when no address
            // was found, leaving it as "".
            String from = "";
            String to = "";
            String cc = "";
            String bcc = "";
            byte m_type = 0x00;

            // Single read cursor shared by every helper through ref; each case below must leave it
            // on the next header code byte.
            int idx = 0;

            // 1 - MESSAGE TYPE
            if ((newbuff[idx++] - 0x80) == 0x0C)
            {
                // A first byte of 0x8C marks the message-type header; the byte after it is the
                // type value, and any other first byte leaves m_type at 0 and ends in the
                // exception below.
                m_type = newbuff[idx++];
                mms.hMessageType = m_type;
            }

            // Only the m-send.req type (0x80) is parsed; every other type value throws, unlike
            // DecodeReport, which returns an empty report instead.
            if (m_type == 0x80 /*MM type m-send.req*/)
            {
                // The loop runs until the cursor reaches the end of the buffer; normally the body
                // readers consume the rest, so the loop ends right after Content-Type.
                while (idx < newbuff.Length)
                {

                    byte code = newbuff[idx++];

                    // Header codes have their top bit set, so subtracting 0x80 gives the small
                    // field number; a code not listed here matches no case, so only that code byte
                    // is consumed and its value bytes are read as the next codes.
                    switch (code - 0x80)
                    {
                        case 0x18: //Transaction ID
                            {
                                // Text values end with a 0x00 byte; ReadField returns the bytes
                                // before it and moves idx past the terminator, and ASCII decoding
                                // turns any byte above 0x7F into '?'.
                                byte[] transactionId = ReadField(newbuff, ref idx, 0x00);
                                String transId = System.Text.ASCIIEncoding.ASCII.GetString(transactionId);
                                mms.hTransactionId = transId;
                            }
                            break;

                        case 0x0D: //MMS Version
                            // The version byte is consumed so the cursor stays aligned, but its
                            // value is not kept.
                            byte mmsVersion = newbuff[idx++];
                            break;

                        case 0x05: //Date -multiple-byte long integer
                            // The first byte gives how many big-endian bytes the seconds value
                            // uses, for example 0x04 followed by four bytes.
                            byte iSize = newbuff[idx++];
                            long date = ReadMultipleByteInt(newbuff, ref idx, iSize);
                            //Convert Date to DateTime
                            DateTime startUnixTime = new DateTime(1970, 1, 1);
                            // The value counts seconds since 1970, so multiplying by 1000 feeds
                            // AddMilliseconds; the base DateTime has unspecified kind, which
                            // ToLocalTime treats as UTC.
                            DateTime mmsFrom = startUnixTime.AddMilliseconds(date * 1000);
                            DateTime aux2 = mmsFrom.ToLocalTime();
                            String DataEnvio = aux2.ToString();
                            break;

                        case 0x09:  //From
                            // The first byte is the length of the From value and is skipped; the
                            // next byte is a token, and only 0x80 means a null-terminated address
                            // follows, otherwise just these two bytes are consumed.
                            byte aux8 = newbuff[idx++];
                            if (newbuff[idx++] == 0x80)
                            {     // 80 indica que possui numero
                                byte[] phone = ReadField(newbuff, ref idx, 0x00);
                                from = System.Text.ASCIIEncoding.ASCII.GetString(phone);
                            }
                            mms.hFrom = from;
                            break;

                        case 0x17: //To
                            {
                                // Each To header adds one entry, so repeated To fields yield one
                                // list item per recipient.
                                byte[] phone = ReadField(newbuff, ref idx, 0x00);
                                to = System.Text.ASCIIEncoding.ASCII.GetString(phone);
                                mms.hTo.Add(to);
                            }
                            break;

                        case 0x02: //CC
                            {
                                // Same null-terminated layout as To, appended to the CC list.
                                byte[] phone = ReadField(newbuff, ref idx, 0x00);
                                cc = System.Text.ASCIIEncoding.ASCII.GetString(phone);
                                mms.hCc.Add(cc);
                            }
                            break;

                        case 0x01: //BCC
                            {
                                byte[] phone = ReadField(newbuff, ref idx, 0x00);
                                bcc = bcc + (System.Text.ASCIIEncoding.ASCII.GetString(phone) + ", ");
                                mms.hBcc.Add(bcc);
                            }
                            break;

                        case 0x16: //Subject               
                            {
                                // The subject is read as a plain null-terminated ASCII string; no
                                // charset prefix is handled here.
                                byte[] subject = ReadField(newbuff, ref idx, 0x00);
                                String sub = (System.Text.ASCIIEncoding.ASCII.GetString(subject)).ToString();
                                mms.subject = sub;
                            }
                            break;

                        case 0x06: //Delivery-Report
                            byte deliverReport = newbuff[idx++];
                            // Only the byte 0x80 sets the flag; any other value, such as 0x81,
                            // leaves it false.
                            mms.hDeliveryReport = (deliverReport == 0x80);
                            break;

                        case 0x10: //Read-Reply
                            byte readReply = newbuff[idx++];
                            mms.hReadReply = (readReply == 0x80);
                            break;

                        case 0x14: //Sender-Visibility
                            byte senderVisibility = newbuff[idx++];
                            // The flag is true for every value except 0x80, the reverse of the two
                            // yes/no fields above.
                            mms.hSenderVisibility = (senderVisibility != 0x80);
                            break;

                        case 0x0A:

                            // The byte after code 0x8A is stored as the message type, replacing
                            // the value read at the start; the loop no longer checks m_type, so
                            // parsing continues either way.
                            m_type = newbuff[idx++];
                            mms.hMessageType = m_type;

                            break;

                        case 0x08: //Expiry              
                            byte expiryOption;

                            // Three bytes precede the number: the value length, a token kept in
                            // expiryOption1, and the integer length; expiryOption is overwritten
                            // so it ends up holding the third byte.
                            expiryOption = newbuff[idx++];
                            byte expiryOption1 = newbuff[idx++];
                            expiryOption = newbuff[idx++];
                            #region converterTimestamp
                            long expiry = ReadMultipleByteInt(newbuff, ref idx, expiryOption);
                            //Convert Timestamp to DateTime                 
                            DateTime startUnixTime2 = new DateTime(1970, 1, 1);
                            DateTime mmsExpiry = startUnixTime2.AddMilliseconds(expiry * 1000);
                            DateTime aux = mmsExpiry.ToLocalTime();
                            String ExpirItoString = aux.ToString();

                            // The raw number is stored without regard to the token, so hExpiry
                            // holds either a date in seconds or a relative count of seconds as
                            // sent.
                            mms.hExpiry = expiry;
                            #endregion   
                            break;

                        case 0x07: //Delivery-Time
                            byte deliveryOption;
                            byte deliveryOption1;

                            // Same three-byte prefix as Expiry: the value length and the token are
                            // discarded, and the third byte gives the integer length used below.
                            deliveryOption = newbuff[idx++];
                            deliveryOption1 = newbuff[idx++];
                            deliveryOption = newbuff[idx++];

                            #region converterTimestamp
                            long returnDeliverTimestamp = ReadMultipleByteInt(newbuff, ref idx, deliveryOption);
                            //Convert Timestamp to DateTime                 
                            DateTime startUnixTime3 = new DateTime(1970, 1, 1);
                            DateTime mmsDeliveryTime = startUnixTime3.AddMilliseconds(returnDeliverTimestamp * 1000);
                            DateTime deliveryLocalTime = mmsDeliveryTime.ToLocalTime();
                            deliveryLocalTime.ToString();
                            // As with Expiry, the raw seconds value is stored, not the converted
                            // local time.
                            mms.hDeliveryTime = returnDeliverTimestamp;
                            #endregion   
                            break;

                        case 0x0F: //Priority
                            byte pri = newbuff[idx++];
                            // Convert.ToChar keeps the byte's numeric value, so 0x81 becomes the
                            // character U+0081 rather than a digit.
                            mms.hPriority = Convert.ToChar(pri);

                            break;

                        case 0x04: //Content-Type
                            {
                                // The Content-Type value takes one of two forms: a single
                                // well-known byte, or a length prefix below 0x20 followed by the
                                // media type and its parameters.
                                byte contentTypeCode = newbuff[idx++];
                                int contentTypeEnd = 0;
                                // A first byte below 0x20 is a length; stepping back lets
                                // ReadValueLength reread it, including the 0x1F form that is
                                // followed by a uintvar.
                                if (contentTypeCode < 0x20)
                                {
                                    //Value-length form (media type with parameters)
                                    idx--;
                                    contentTypeEnd = ReadValueLength(newbuff, ref idx);
                                    // contentTypeEnd becomes an absolute index: for bytes 0x1B
                                    // 0xB3 …, the length 27 plus the index of 0xB3 marks where the
                                    // body starts.
                                    contentTypeEnd += idx;
                                    contentTypeCode = newbuff[idx++];
                                }
                                String contentType = ReadWellKnownMedia(contentTypeCode);

                                // 0xB3 is the well-known code for
                                // application/vnd.wap.multipart.related, the only type whose
                                // parameters are inspected here.
                                if ((contentTypeCode - 0x80) == 0x33)
                                {
                                    //Type parameter
                                    if (newbuff[idx] == 0x89)
                                    {
                                        // Parameter 0x89 carries a null-terminated type string; it
                                        // is read only to move the cursor, and the decoded text is
                                        // discarded.
                                        idx++;
                                        byte[] typeParam = ReadField(newbuff, ref idx, 0x00);
                                        System.Text.ASCIIEncoding.ASCII.GetString(typeParam);
                                    }
                                    //Start parameter
                                    if (newbuff[idx] == 0x8A)
                                    {
                                        idx++;
                                        byte[] startParam = ReadField(newbuff, ref idx, 0x00);
                                        System.Text.ASCIIEncoding.ASCII.GetString(startParam);
                                    }
                                }
                                else if ((contentTypeCode - 0x80) > 0)
                                {
                                    // Adding 0x80 wraps the byte, so 0xA3 becomes 0x23;
                                    // ReadWellKnownMedia masks off the top bit anyway, so
                                    // contentType keeps the same name.
                                    contentTypeCode += 0x80;
                                    contentType = ReadWellKnownMedia(contentTypeCode);
                                }
                                else
                                {
                                    // A byte of 0x80 or lower here is taken as the start of a
                                    // null-terminated text media type, so the cursor steps back to
                                    // include that first character.
                                    idx--;
                                    byte[] contentTypeText = ReadField(newbuff, ref idx, 0x00);
                                    System.Text.ASCIIEncoding.ASCII.GetString(contentTypeText);
                                }
                                // When a length prefix was present, the cursor jumps to its end,
                                // which skips any parameters not parsed above and lands on the
                                // body.
                                if (contentTypeEnd > 0)
                                {
                                    //skip the parameters not read above
                                    idx = contentTypeEnd;
                                }

                                // read content 
                                if (contentType.Equals("application/vnd.wap.multipart.related"))
                                {
                                    // Only the exact related media name selects the related
                                    // reader; every other result, including "" for unknown codes,
                                    // uses the mixed reader.
                                    ReadMmBodyMultiPartRelated(newbuff, ref idx, ref mms, attachmentPath);
                                }
                                else
                                {
                                    ReadMmBodyMultiPartMixed(newbuff, ref idx, ref mms, attachmentPath);
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // Raised when the first header is not the message type or its value is not
                // m-send.req.
                throw new Exception("Invalid message format");
            }




            // Headers absent from the buffer leave their MMSMessage properties at whatever the
            // constructor set.
            return mms;
        }

        /// <summary>
        /// Copies count bytes starting at index without moving any cursor; callers advance their
        /// own index by count afterwards.
        /// </summary>
        private static byte[] ReadField(byte[] data, int index, int count)
        {
            // Rejects negative values and any range beyond the array: for length 10, index 8 and
            // count 3, 3 > 10 - 8 throws, while count 2 copies the last two bytes.
            if (count < 0 || index < 0 || index > data.Length || count > data.Length - index)
            {
                throw new IndexOutOfRangeException("Field length exceeds message data");
            }

            byte[] buff = new byte[count];

            for (int i = 0; i < count; i++)
            {
                buff[i] = data[index + i];
            }

            return buff;
        }

        /// <summary>
        /// Collects bytes up to, but not including, the delimiter and leaves index just past it;
        /// "123" followed by 0x00 yields three bytes and moves index by four.
        /// </summary>
        private static byte[] ReadField(byte[] data, ref int index, byte delimiter)
        {
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();

            int ini = index;
            // With no delimiter before the end of the array, the scan indexes past the last
            // element and throws IndexOutOfRangeException.
            while (data[index] != delimiter)
            {
                index++;
            }

            buffer.Write(data, ini, index - ini);
            // Steps over the delimiter itself so the caller's next read starts at the following
            // field.
            index++;
            return buffer.ToArray();
        }

        /// <summary>
        /// Returns the byte as an int in the range 0 to 255, so comparisons such as &gt;= 0x80 work
        /// on the unsigned value.
        /// </summary>
        private static int UnsignedByte(byte byte0)
        {
            if (byte0 < 0)
                return byte0 + 256;
            return byte0;
        }

        /// <summary>
        /// Clears the top bit, leaving the low seven bits: 0xB3 becomes 0x33 and 0x0E stays 0x0E.
        /// </summary>
        private static byte DecodeByte(byte byte0)
        {
            return (byte)(byte0 & 0x7F);
        }

        /// <summary>
        /// Decodes a variable-length unsigned integer in which each byte carries seven bits, most
        /// significant first, and a set top bit means another byte follows.
        /// </summary>
        private static int ReadUintvar(byte[] data, ref int idx)
        {
            int decoded = 0;

            int octet = UnsignedByte(data[idx]);

            // Any byte below 0x80 is a complete one-byte value and is returned as is.
            if (octet < 0x80)
            {
                decoded = (octet);
                idx++;

            }
            else
            {
                bool next = true;
                short i = 0;

                while (next)
                {
                    // Counts the bytes up to and including the first one whose top bit is clear;
                    // that byte is the last of the number.
                    next = (data[idx + i] & 0x80) == 0x80;
                    i++;
                }

                int octets = i;

                i--;
                int coeff = 1;

                // Sums the bytes from last to first with weights 1, 128, 16384 and so on: 0x81
                // 0x00 gives 0 + 1·128 = 128, and 0x82 0x05 gives 5 + 2·128 = 261.
                while (i >= 0)
                {
                    int temp = (DecodeByte(data[idx + i]) * coeff);
                    coeff *= 0x80;

                    decoded = decoded + temp;

                    i--;
                }

                // Advances past every byte of the number, two in both examples above.
                idx = (idx + octets);
            }
            return decoded;
        }

        /// <summary>
        /// Maps a well-known media code to its MIME name after masking off the top bit, so 0x83 and
        /// 0x03 both give text/plain; codes above 0x4B fall through and return "".
        /// </summary>
        private static String ReadWellKnownMedia(byte ctype)
        {
            //from mc33list.pdf: Appendix E
            //WSP Well Known Media Encoding - Content Type Assignments
            //07/07/2000 - Version 27

            //from file: Appendix A
            //Assigned Number Media Type
            //0x00 * / *
            //0x01 text / *
            //0x02 text/html
            //0x03 text/plain
            //0x04 text/x-hdml
            //0x05 text/x-ttml
            //0x06 text/x-vCalendar
            //0x07 text/x-vCard
            //0x08 text/vnd.wap.wml
            //0x09 text/vnd.wap.wmlscript
            //0x0A text/vnd.wap.channel
            //0x0B multipart / *
            //0x0C multipart/mixed
            //0x0D multipart/form-data
            //0x0E multipart/byteranges
            //0x0F multipart/alternative
            //0x10 application / *
            //0x11 application/java-vm
            //0x12 application/x-www-form-urlencoded
            //0x13 application/x-hdmlc
            //0x14 application/vnd.wap.wmlc
            //0x15 application/vnd.wap.wmlscriptc
            //0x16 application/vnd.wap.channelc
            //0x17 application/vnd.wap.uaprof
            //0x18 application/vnd.wap.wtls-ca-certificate
            //0x19 application/vnd.wap.wtls-user-certificate
            //0x1A application/x-x509-ca-cert
            //0x1B application/x-x509-user-cert
            //0x1C image / *
            //0x1D image/gif
            //0x1E image / jpeg
            //0x1F image / tiff
            //0x20 image / png
            //0x21 image/vnd.wap.wbmp
            //0x22 application/vnd.wap.multipart.*
            //0x23 application/vnd.wap.multipart.mixed
            //0x24 application/vnd.wap.multipart.form - data
            //0x25 application/vnd.wap.multipart.byteranges
            //0x26 application/vnd.wap.multipart.alternative
            //0x27 application/xml
            //0x28 text/xml
            //0x29 application/vnd.wap.wbxml
            //0x2A application/x-x968-cross-cert
            //0x2B application/x-x968-ca-cert
            //0x2C application/x-x968-user-cert
            //0x2D text/vnd.wap.si
            //0x2E application/vnd.wap.sic
            //0x2F text/vnd.wap.sl
            //0x30 application/vnd.wap.slc
            //0x31 text/vnd.wap.co
            //0x32 application/vnd.wap.coc
            //0x33 application/vnd.wap.multipart.related
            //0x34 application/vnd.wap.sia
            //0x35 text/vnd.wap.connectivity-xml
            //0x36 application/vnd.wap.connectivity-wbxml
            //0x37 application/pkcs7-mime
            //0x38 application/vnd.wap.hashed-certificate
            //0x39 application/vnd.wap.signed-certificate
            //0x3A application/vnd.wap.cert-response
            //0x3B application/xhtml+xml
            //0x3C application/wml+xml
            //0x3D text/css
            //0x3E application/vnd.wap.mms-message
            //0x3F application/vnd.wap.rollover-certificate
            //0x40 application/vnd.wap.locc+wbxml
            //0x41 application/vnd.wap.loc+xml
            //0x42 application/vnd.syncml.dm+wbxml
            //0x43 application/vnd.syncml.dm+xml
            //0x44 application/vnd.syncml.notification
            //0x45 application/vnd.wap.xhtml+xml
            //0x46 application/vnd.wv.csp.cir
            //0x47 application/vnd.oma.dd+xml
            //0x48 application/vnd.oma.drm.message
            //0x49 application/vnd.oma.drm.content
            //0x4A application/vnd.oma.drm.rights+xml
            //0x4B application/vnd.oma.drm.rights+wbxml


            String media = "";

            switch (DecodeByte(ctype))
            {
                case 0x00:
                    media = "*/*";
                    break;
                case 0x01:
                    media = "text/*";
                    break;
                case 0x02:
                    media = "text/html";
                    break;
                case 0x03:
                    media = "text/plain";
                    break;
                case 0x04:
                    media = "text/x-hdml";
                    break;
                case 0x05:
                    media = "text/x-ttml";
                    break;
                case 0x06:
                    media = "text/x-vCalendar";
                    break;
                case 0x07:
                    media = "text/x-vCard";
                    break;
                case 0x08:
                    media = "text/vnd.wap.wml";
                    break;
                case 0x09:
                    media = "text/vnd.wap.wmlscript";
                    break;
                case 0x0a:
                    media = "text/vnd.wap.channel";
                    break;
                case 0x0b:
                    media = "multipart/*";
                    break;
                case 0x0c:
                    media = "multipart/mixed";
                    break;
                case 0x0d:
                    media = "multipart/form-data";
                    break;
                case 0x0e:
                    media = "multipart/byteranges";
                    break;
                case 0x0f:
                    media = "multipart/alternative";
                    break;
                case 0x10:
                    media = "application/*";
                    break;
                case 0x11:
                    media = "application/java-vm";
                    break;
                case 0x12:
                    media = "application/x-www-form-urlencoded";
                    break;
                case 0x13:
                    media = "application/x-hdmlc";
                    break;
                case 0x14:
                    media = "application/vnd.wap.wmlc";
                    break;
                case 0x15:
                    media = "application/vnd.wap.wmlscriptc";
                    break;
                case 0x16:
                    media = "application/vnd.wap.channelc";
                    break;
                case 0x17:
                    media = "application/vnd.wap.uaprof";
                    break;
                case 0x18:
                    media = "application/vnd.wap.wtls-ca-certificate";
                    break;
                case 0x19:
                    media = "application/vnd.wap.wtls-user-certificate";
                    break;
                case 0x1a:
                    media = "application/x-x509-ca-cert";
                    break;
                case 0x1b:
                    media = "application/x-x509-user-cert";
                    break;
                case 0x1c:
                    media = "image/*";
                    break;
                case 0x1d:
                    media = "image/gif";
                    break;
                case 0x1e:
                    media = "image/jpeg";
                    break;
                case 0x1f:
                    media = "image/tiff";
                    break;
                case 0x20:
                    media = "image/png";
                    break;
                case 0x21:
                    media = "image/vnd.wap.wbmp";
                    break;


                case 0x22:
                    media = "application/vnd.wap.multipart.*";
                    break;
                case 0x23:
                    media = "application/vnd.wap.multipart.mixed";
                    break;
                case 0x24:
                    media = "application/vnd.wap.multipart.form-data";
                    break;
                case 0x25:
                    media = "application/vnd.wap.multipart.byteranges";
                    break;
                case 0x26:
                    media = "application/vnd.wap.multipart.alternative";
                    break;
                case 0x27:
                    media = "application/xml";
                    break;
                case 0x28:
                    media = "text/xml";
                    break;
                case 0x29:
                    media = "application/vnd.wap.wbxml";
                    break;
                case 0x2a:
                    media = "application/x-x968-cross-cert";
                    break;
                case 0x2b:
                    media = "application/x-x968-ca-cert";
                    break;
                case 0x2c:
                    media = "application/x-x968-user-cert";
                    break;
                case 0x2d:
                    media = "text/vnd.wap.si";
                    break;
                case 0x2e:
                    media = "application/vnd.wap.sic";
                    break;
                case 0x2f:
                    media = "text/vnd.wap.sl";
                    break;
                case 0x30:
                    media = "application/vnd.wap.slc";
                    break;
                case 0x31:
                    media = "text/vnd.wap.co";
                    break;
                case 0x32:
                    media = "application/vnd.wap.coc";
                    break;
                case 0x33:
                    media = "application/vnd.wap.multipart.related";
                    break;
                case 0x34:
                    media = "application/vnd.wap.sia";
                    break;
                case 0x35:
                    media = "text/vnd.wap.connectivity-xml";
                    break;
                case 0x36:
                    media = "application/vnd.wap.connectivity-wbxml";
                    break;
                case 0x37:
                    media = "application/pkcs7-mime";
                    break;
                case 0x38:
                    media = "application/vnd.wap.hashed-certificate";
                    break;
                case 0x39:
                    media = "application/vnd.wap.signed-certificate";
                    break;
                case 0x3a:
                    media = "application/vnd.wap.cert-response";
                    break;
                case 0x3b:
                    media = "application/xhtml+xml";
                    break;
                case 0x3c:
                    media = "application/wml+xml";
                    break;
                case 0x3d:
                    media = "text/css";
                    break;
                case 0x3e:
                    media = "application/vnd.wap.mms-message";
                    break;
                case 0x3f:
                    media = "application/vnd.wap.rollover-certificate";
                    break;
                case 0x40:
                    media = "application/vnd.wap.locc+wbxml";
                    break;
                case 0x41:
                    media = "application/vnd.wap.loc+xml";
                    break;
                case 0x42:
                    media = "application/vnd.syncml.dm+wbxml";
                    break;
                case 0x43:
                    media = "application/vnd.syncml.dm+xml";
                    break;
                case 0x44:
                    media = "application/vnd.syncml.notification";
                    break;
                case 0x45:
                    media = "application/vnd.wap.xhtml+xml";
                    break;
                case 0x46:
                    media = "application/vnd.wv.csp.cir";
                    break;
                case 0x47:
                    media = "application/vnd.oma.dd+xml";
                    break;
                case 0x48:
                    media = "application/vnd.oma.drm.message";
                    break;
                case 0x49:
                    media = "application/vnd.oma.drm.content";
                    break;
                case 0x4a:
                    media = "application/vnd.oma.drm.rights+xml";
                    break;
                case 0x4b:
                    media = "application/vnd.oma.drm.rights+wbxml";
                    break;
            }

            return media;
        }

        /// <summary>
        /// Reads a null-terminated string, building one char per byte, so each byte value becomes
        /// the character with that code point.
        /// </summary>
        private static String ReadTextString(byte[] data, ref int idx)
        {
            // read until terminating zero
            String result = "";

            //charset may start with a \" (quote) so, eat it!
            if (data[idx] == 0x22)
            {
                // A leading 0x22 quote byte is skipped and never appears in the result.
                idx++;
            }

            // The loop stops only at a 0x00 byte; the terminator must exist inside the array or
            // indexing fails at the end.
            while (data[idx] > 0)
            {
                result = result + (char)data[idx++];
            }

            // Consumes the terminator so idx points at the byte after the string.
            idx++;

            return result;
        }

        /// <summary>
        /// Reads a length prefix and leaves idx after it; bytes 0x00–0x1E are the length
        /// themselves, and 0x1F means a uintvar length follows.
        /// </summary>
        private static int ReadValueLength(byte[] data, ref int idx)
        {
            int size = 0;

            //get value length
            byte sizer = data[idx++];
            // Example: 0x05 returns 5 and moves idx by one; 0x1F 0x81 0x00 returns 128 and moves
            // idx by three.
            if (sizer < 0x1F)
            {
                size = sizer;
            }
            else if (sizer == 0x1F)
            {
                size = ReadUintvar(data, ref idx);
            }

            // A first byte above 0x1F still moves idx by one but returns 0.
            return size;
        }

        /// <summary>
        /// Reads a part's Content-Type in any of its three encodings and returns the media name,
        /// leaving idx after the whole value, parameters included.
        /// </summary>
        private static String ReadContentTypeValue(byte[] data, ref int idx)
        {
            // The first byte picks the form: 0x80 and above is a well-known code, 0x20–0x7F starts
            // a text name, and below 0x20 is a length prefix.
            int first = UnsignedByte(data[idx]);
            String result = "";
            if (first >= 0x80)
            {
                //Short-integer
                result = ReadWellKnownMedia(data[idx++]);
            }
            else if ((first >= 0x20) && (first < 0x80))
            {
                //Text-string
                result = ReadTextString(data, ref idx);
            }
            else if (first < 0x20)
            {
                //Value-length (Constrained-media | No-Content-Type)
                int size = ReadValueLength(data, ref idx);


                //Well-known Media (Constrained-media guessed)
                first = UnsignedByte(data[idx]);

                // Inside a length-prefixed value, a byte of 128 or above is a well-known code; any
                // other byte starts a text name.
                if (first >= 128)
                {
                    int pos = idx;
                    result = ReadWellKnownMedia(data[idx++]);

                    if (result.Equals("application/vnd.wap.multipart.related"))
                    {
                        byte start = DecodeByte(data[idx]);
                    }
                    // pos is the index just after the length prefix, so pos + size skips the media
                    // byte and all parameters; for 0x03 0x83 0x81 0xEA, size is 3 and the cursor
                    // ends after 0xEA with text/plain returned.
                    idx = pos + size;
                }
                else
                {
                    //Text-string
                    int pos = idx;
                    result = ReadTextString(data, ref idx);

                    // The same skip applies after a text name, discarding any parameters that
                    // follow its terminator.
                    idx = pos + size;
                }
            }


            return result;
        }

        /// <summary>
        /// Reads every part of a multipart.related body: each part is a header length, a data
        /// length, the headers starting with Content-Type, and then the raw data, which is saved as
        /// a numbered attachment.
        /// </summary>
        private static void ReadMmBodyMultiPartRelated(byte[] data, ref int idx, ref quareZo.MMSMessage mms, String path)
        {
            int i = 0;
            // The part count is read as one plain byte, not as a uintvar.
            int entries = data[idx++];
            while (i < entries)
            {
                // Both lengths are uintvars, and headersLen covers the content-type bytes as well
                // as any further part headers.
                int headersLen = ReadUintvar(data, ref idx);
                int datalen = ReadUintvar(data, ref idx);

                int before = idx;
                String dataType = ReadContentTypeValue(data, ref idx);
                // size is the number of bytes the content type used, so headersLen - size is what
                // remains of this part's headers.
                int size = idx - before;

                String attNr = "A" + i;
                if (headersLen - size > 0)
                {
                    // If headers remain and the next one, after masking, is 0x0E or 0x40, its
                    // null-terminated text is read and discarded.
                    if (DecodeByte(data[idx]) == 0x0E ||
                        DecodeByte(data[idx]) == 0x40)
                    {

                        idx++;

                        ReadTextString(data, ref idx);
                    }
                }
                // The cursor is reset from before plus headersLen, so the data is found correctly
                // whatever the header parsing above consumed.
                idx = before + headersLen;

                // ReadField throws if the stated data length runs past the buffer, which stops the
                // whole decode.
                byte[] buffer = ReadField(data, idx, datalen);
                SaveAttachment(buffer, dataType, i, ref mms, path);

                // The next part starts right after this part's data, since ReadField with a count
                // does not move idx.
                idx = idx + datalen;
                i++;
            }
        }

        /// <summary>
        /// Same part layout as the related reader, with a different check for the extra header.
        /// </summary>
        private static void ReadMmBodyMultiPartMixed(byte[] data, ref int idx, ref quareZo.MMSMessage mms, String path)
        {

            int i = 0;
            // The part count is again a single byte, so an empty body with count 0 saves nothing.
            byte entries = data[idx++];
            while (i < entries)
            {
                int headersLen = ReadUintvar(data, ref idx);
                int datalen = ReadUintvar(data, ref idx);
                int before = idx;
                String dataType = ReadContentTypeValue(data, ref idx);

                String attNr = "A" + i;
                // Only the raw byte 0x8E is checked here, with no masking and no check that header
                // bytes remain.
                if (UnsignedByte(data[idx]) == 0x8E)
                {
                    idx++;

                    ReadTextString(data, ref idx);
                }
                // As in the related reader, before plus headersLen locates the data regardless of
                // the header parse.
                idx = before + headersLen;

                byte[] buffer = ReadField(data, idx, datalen);
                SaveAttachment(buffer, dataType, i, ref mms, path);

                idx = idx + datalen;
                i++;
            }
        }

        /// <summary>
        /// Picks a file extension from the media name by case-insensitive exact match; a name not
        /// listed, including the "" for unknown well-known codes, gives no extension.
        /// </summary>
        private static String MakeExtension(String contentType)
        {
            String extension = "";
             
            // Lowercasing lets text names such as "IMAGE/GIF" match the lowercase cases below.
            switch (contentType.ToLowerInvariant())
            {
                case "application/smil":
                    extension = ".smil";
                    break;
                case "video/mp4":
                    extension = ".mp4";
                    break;
	            case "video/mov":
                    extension = ".mov";
                    break;
	            case "video/avi":
                    extension = ".avi";
                    break;
	            case "video/mpg":
                    extension = ".mpg";
                    break;
	            case "video/mpeg":
                    extension = ".mpeg";
                    break;
	            case "video/x-flv":
                    extension = ".flv";
                    break;
	            case "video/divx":
                    extension = ".divx";
                    break;
	            case "video/movie":
                    extension = ".movie";
                    break;
	            case "video/qti":
                    extension = ".qti";
                    break;
	            case "video/qtif":
                    extension = ".qtif";
                    break;
	            case "video/rlm":
                    extension = ".rlm";
                    break;
	            case "video/r3t":
                    extension = ".r3t";
                    break;
	            case "video/rec":
                    extension = ".rec";
                    break;
	            case "video/rpm":
                    extension = ".rpm";
                    break;
	            case "video/x-ogm":
                    extension = ".ogm";
                    break;
	            case "audio/3gp":
                    extension = ".3gp";
                    break;
	            case "audio/wav":
                    extension = ".wav";
                    break;
	            case "audio/aac":
                    extension = ".aac";
                    break;
	            case "image/gif":
                    extension = ".gif";
                    break;
	            case "image/jpg":
                    extension = ".jpg";
                    break;
	            case "image/png":
                    extension = ".png";
                    break;
	            case "image/tif":
                    extension = ".tif";
                    break;
	            case "image/bmp":
                    extension = ".bmp";
                    break;
	            case "image/tiff":
                    extension = ".tiff";
                    break;
	            case "image/vnd.wap.wbmp":
                    extension = ".wbmp";
                    break;
	            case "image/jpeg":
                    extension = ".jpeg";
                    break;
	            case "image/wav":
                    extension = ".wav";
                    break;
	            case "audio/mp3":
                    extension = ".mp3";
                    break;
	            case "audio/amr":
                    extension = ".amr";
                    break;
	            case "audio/mid":
                    extension = ".mid";
                    break;
	            case "text/plain":
		        case "text/*":
                    extension = ".txt";
                    break;
                case "text/html":
                    extension = ".html";
                    break;
	            case "text/vnd.wap.wml":               
                    extension = ".wml";
                    break;
            }


            return extension;
        }


        /// <summary>
        /// Reads i bytes as a big-endian unsigned integer and moves idx past them; bytes 0x01 0x00
        /// give 256.
        /// </summary>
        private static long ReadMultipleByteInt(byte[] data, ref int idx, int i)
        {
            long count = 0;
            int start = idx;
            // end is the index of the last byte, which carries weight 1; with i = 0, end is before
            // start, the loop does not run, and 0 is returned with idx unchanged.
            int end = idx + i - 1;
            int cur = end;
            int mult = 1;

            while (cur >= start)
            {
                // Each byte to the left is worth 256 times the one to its right, so 0x5F 0x00 0x00
                // 0x00 gives 0x5F·256³.
                int val = UnsignedByte(data[cur]);
                count = count + (val * mult);

                cur--;
                mult *= 256;
            }

            // idx becomes the old idx plus i.
            idx = end + 1;

            return count;
        }

        /// <summary>
        /// Writes one part's bytes to a file named from its index and media type, then records that
        /// file on the message.
        /// </summary>
        private static void SaveAttachment(byte[] data, String contentType, int i, ref quareZo.MMSMessage mms, String path)
        {
            // For index 2 and image/gif, the name is the attachment path, the separator, and
            // "attachment_2.gif"; unknown types get no extension.
            String filename = path + CyneTraStrings.FileSep + "attachment_" + i + MakeExtension(contentType);

            // FileMode.Create replaces any existing file of the same name, so decoding two
            // messages into the same path overwrites earlier parts.
            using (BinaryWriter binWriter = new BinaryWriter(new System.IO.FileStream(filename, System.IO.FileMode.Create)))
            {
                binWriter.Write(data, 0, data.Length);
            }

            // The full file name is registered, so the message's attachment list follows the order
            // in which the parts appear in the body.
            mms.addAttachment(filename);

        }
        #endregion


        /// <summary>
        /// Builds an XML string with an MMS root that holds the subject, text, optional flags and
        /// the attachment list; no XML declaration is written before the root.
        /// </summary>
        internal static String Mms2MessageData(quareZo.MMSMessage mms)
        {
            StringWriter stringWriter = new StringWriter();
            // XmlTextWriter escapes text written through WriteString, so subject and text may
            // contain characters such as < and &.
            XmlTextWriter xmlDelWriter = new XmlTextWriter(stringWriter);

            xmlDelWriter.WriteStartElement("MMS");

            // The subject element is written before the attachment loop changes mms.subject, so
            // the XML keeps the original subject.
            if (!String.IsNullOrEmpty(mms.subject))
            {
                xmlDelWriter.WriteStartElement("subject");
                xmlDelWriter.WriteString(mms.subject);
                xmlDelWriter.WriteEndElement();
            }

            // The result's Length is read directly, so getMessageText must return a string, not
            // null.
            String messageText = (mms.getMessageText());

            if (messageText.Length > 0)
            {
                xmlDelWriter.WriteStartElement("messagetext");
                xmlDelWriter.WriteString(messageText);
                xmlDelWriter.WriteEndElement();
            }

            // Each optional element is written only when its availability flag is set, and its
            // value is ON or OFF.
            if (mms.flagDeliveryReportAvailable)
            {
                xmlDelWriter.WriteStartElement("deliveryreport");
                xmlDelWriter.WriteString(mms.deliveryReport ? "ON" : "OFF");
                xmlDelWriter.WriteEndElement();
            }

            if (mms.flagReadReplyAvailable)
            {
                xmlDelWriter.WriteStartElement("readreport");
                xmlDelWriter.WriteString(mms.readReply ? "ON" : "OFF");
                xmlDelWriter.WriteEndElement();
            }

            if (mms.flagPriorityAvailable)
            {
                xmlDelWriter.WriteStartElement("priority");
                xmlDelWriter.WriteString(mms.messagePriority.ToString());
                xmlDelWriter.WriteEndElement();
            }

            if (mms.flagMessageClassAvailable)
            {
                xmlDelWriter.WriteStartElement("messageclass");
                xmlDelWriter.WriteString(mms.messageClass.ToString());
                xmlDelWriter.WriteEndElement();
            }

            // The attachments element is always written, and it stays empty when there are no
            // attachments.
            xmlDelWriter.WriteStartElement("attachments");
            foreach (quareZo.MMSMessageAttachment attachment in mms.attachments)
            {
                // The full path goes into filename, while the loop below uses only the file name.
                String path = attachment.getFullPath();

                xmlDelWriter.WriteStartElement("attachment");
                xmlDelWriter.WriteStartElement("filename");
                xmlDelWriter.WriteString(path);
                xmlDelWriter.WriteEndElement();

                String attContentType = attachment.contentType;
                // The content type element is omitted when the attachment has none.
                if (attContentType != null && attContentType != null)
                {
                    xmlDelWriter.WriteStartElement("contenttype");
                    xmlDelWriter.WriteString(attContentType);
                    xmlDelWriter.WriteEndElement();
                }

                xmlDelWriter.WriteEndElement(); // attachment

                // Appends each attachment's file name to mms.subject, separated by ";", so the
                // caller's message object leaves this method with a changed subject.
                if (mms.subject == null)
                {
                    mms.subject = "";
                }

                if (mms.subject.Length > 0)
                {
                    mms.subject += ";";
                }
                mms.subject += (attachment.getFileName());
            }

            xmlDelWriter.WriteEndElement(); // attachments

            xmlDelWriter.WriteEndElement();
            // Returns the text from the StringWriter, which holds the complete document once every
            // element has been closed.
            return stringWriter.ToString();
        }


        /// <summary>
        /// Parses an m-delivery.ind into a delivery report holding the referenced message ID, send
        /// time, recipient and status; any other message type returns a report with default values
        /// and does not throw.
        /// </summary>
        internal static ozConnectionAPI.OzConnectionDeliveryReport DecodeReport(byte[] newbuff)
        {
            int idx = 0;
            byte m_type = 0x00;
            String to = "", dateTime = "";
            ozConnectionAPI.OzConnectionDeliveryReport deliveryReport = new ozConnectionAPI.OzConnectionDeliveryReport();

            // 1 - MESSAGE TYPE
            if ((newbuff[idx++] - 0x80) == 0x0C)
            {
                // The layout is the same as in DecodeMessage: a first byte of 0x8C is followed by
                // the type value.
                m_type = newbuff[idx++];
            }

            // 0x86 is the delivery indication type; for any other value the loop is skipped
            // entirely.
            if (m_type == 0x86)
            {

                while (idx < newbuff.Length)
                {

                    byte code = newbuff[idx++];

                    switch (code - 0x80)
                    {

                        //MMS Message-ID:
                        case 0x0B:
                            // The referenced Message-ID is a null-terminated ASCII string.
                            byte[] refMessageId = ReadField(newbuff, ref idx, 0x00);
                            String refMessageIdStr = System.Text.ASCIIEncoding.ASCII.GetString(refMessageId);
                            deliveryReport.ReferenceMessageId = refMessageIdStr;
                            break;


                        case 0x0D: //MMS Version
                            // Consumed only to keep the cursor aligned.
                            byte mmsVersion = newbuff[idx++];
                            break;

                        //Date:
                        //  - from 3GPP TS 23.140:
                        //      Simple: positive, absolute, value.
                        //      Unit:   Seconds since 1970-01-01 00:00:00 GMT
                        //  - from OMA-MMS-ENC-V1_2-20050301-C.pdf:
                        //      Long -Integer
                        case 0x05:
                            // The length byte gives the integer size, for example 0x04 followed by
                            // four bytes of seconds.
                            byte dateLength = newbuff[idx++];
                            long date = ReadMultipleByteInt(newbuff, ref idx, dateLength);

                            DateTime startUnixTime = new DateTime(1970, 1, 1);
                            DateTime mmsDate = startUnixTime.AddMilliseconds(date * 1000);
                            var sendDateLocalTime = mmsDate.ToLocalTime();

                            dateTime = sendDateLocalTime.ToString();
                            // The same seconds value is also stored as a DateTime; dateTime keeps
                            // its text for the status messages below.
                            deliveryReport.SentTime = (new DateTime(1970, 1, 1).AddMilliseconds(date * 1000)).ToLocalTime();
                            break;

                        //To: TO-Value:
                        //  - from 3GPP TS 23.140:
                        //      Coded-String
                        //      User name string (ASCII format).
                        case 0x17:
                            byte[] phone = ReadField(newbuff, ref idx, 0x00);
                            to = System.Text.ASCIIEncoding.ASCII.GetString(phone);

                            // The recipient is lowercased and its "/type=plmn" suffix is removed,
                            // so "+123/TYPE=PLMN" becomes "+123".
                            deliveryReport.Receiver = to.ToLowerInvariant().Replace("/type=plmn", "");
                            break;

                        //Status:
                        //  - from 3GPP TS 23.140:
                        //      Simple, value.
                        //      *Describes the status of the transmission.
                        case 0x15:

                            // The status text includes dateTime, which is "" unless the Date
                            // header came before Status in the buffer.
                            byte status = newbuff[idx++];
                            switch (Convert.ToChar(status))
                            {
                                // Each listed status byte maps to Failed or Unknown, while 0x81
                                // and every unlisted value fall to the default branch, which
                                // reports the message as delivered.
                                case '\x80':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                                    deliveryReport.StatusMessage = "Message delivery was impossible, because the deliverty time expired. Timestamp: " + dateTime;
                                    //MessageStatus: DELIVERY_TIME_ERROR
                                    break;
                                case '\x82':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                                    deliveryReport.StatusMessage = "Message delivery was impossible, because the network rejected this message. Timestamp: " + dateTime;
                                    break;
                                case '\x83':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                                    deliveryReport.StatusMessage = "Deferred message. Timestamp: " + dateTime;
                                    break;
                                case '\x84':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                                    deliveryReport.StatusMessage = "Unrecognized message. Timestamp: " + dateTime;
                                    break;
                                case '\x85':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Unknown;
                                    deliveryReport.StatusMessage = "Indeterminate message status. Timestamp: " + dateTime;
                                    break;
                                case '\x86':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                                    deliveryReport.StatusMessage = "Message forwarded without being retrieved. Timestamp: " + dateTime;
                                    break;
                                case '\x87':
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Failed;
                                    deliveryReport.StatusMessage = "Message delivery was impossible, because the recipient is unreachable. Timestamp: " + dateTime;
                                    break;
                                default:
                                    deliveryReport.StatusCode = ozConnectionAPI.DeliveryStatus.Sended;
                                    deliveryReport.StatusMessage = "Message delivered to destination. Timestamp: " + dateTime;
                                    break;

                            }
                            break;

                        // Codes 0x8C and 0x96 match a case, but only their code byte is consumed
                        // and none of their value bytes.
                        case 0x0C:  //DELIVERY-REPORT (able 8.8 - Field definitions M-Delivery.conf)
                            break;

                        case 0x16:
                            break;
                    }

                }
            }
            // Fields missing from the buffer keep the defaults of a newly created report.
            return deliveryReport;
        }


    }
}
