/*
 * Carries a request to a WAP gateway and collects the reply using WTP PDUs sent through WDP. Each
 * PDU is a string holding one byte value per char: a header from the PDU_Build_ methods, then
 * payload. postData cuts the data into segments and sends them in groups through sendSegmentGroup,
 * which resends whatever the gateway NACKs. It then hands the last reply to processResponse, which
 * gathers result segments, NACKs gaps and ACKs groups before joining them. The TID field is shared
 * by every builder: it advances once per postData, on the first send of segment 0, and all other
 * PDUs reuse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CyneTra;

namespace quareZo
{
    class WTP
    {
        /// <summary>
        /// Value of the top bit of the first header byte; 1 means TPI elements follow the header,
        /// as in ack with a sequence number.
        /// </summary>
        public const   int    CON_ON_more_tpi_elements    = 1;
        public const   int    CON_OFF_no_more_tpi_elements    = 0;

        // Relieability
        public const   int    GTR_ON    =  1;
        public const   int    GTR_OFF   =  0;
        public const   int    TTR_ON    =  1;
        public const   int    TTR_OFF  =   0;

        // Segmentation and reassembly (SAR)
        public const   int    GTR_TTR_not_last_packet    = 0x00;
        public const   int    GTR_TTR_last_packet_of_message    = 0x01;
        public const   int    GTR_TTR_last_packet_of_group    = 0x02;
        public const   int    GTR_TTR_segmentation_not_supported = 0x03;

        public const   int    PSN_Default  =  0;

        // forst byte, msb
        public const   char    WTP_PDUTYPE_UNKNOWN    = '\u0000';
        public const   char    WTP_PDUTYPE_INVOKE    = '\u0001';
        public const   char    WTP_PDUTYPE_RESULT    = '\u0002';
        public const   char    WTP_PDUTYPE_ACK    = '\u0003';
        public const   char    WTP_PDUTYPE_ABORT    = '\u0004';
        public const   char    WTP_PDUTYPE_SEGMENTINVOKE    = '\u0005';
        public const   char    WTP_PDUTYPE_SEGMENTRESULT    = '\u0006';
        public const   char    WTP_PDUTYPE_NEGATIVEACK    = '\u0007';

        public const   int    RESERVED_BIT    = 0;

        public const   int    RID_RETRANSMISSION_ON    = 0x01;
        public const   int    RID_RETRANSMISSION_OFF    = 0x00;

        private const  int    TID_NEW_ON    = 0x01;
        private const  int    TID_NEW_OFF    = 0x00;

        // invoke message classes
        public const   char    TCL_CLASS0_unreliable_invoke_with_no_result    = '\u0000';
        public const   char    TCL_CLASS1_reliable_invoke_with_no_result    = '\u0001';
        public const   char    TCL_CLASS2_reliable_invoke_with_one_result    = '\u0002';

        // invoke version supported
        public const   int    INVOKE_VERSION0    = 0x00;
    
        public const   int    U_P_ON            = 0x01;
        public const   int    U_P_OFF            = 0x00;

        public const   int    RES_null        = 0x00;

        // TVETOK
        private const  int    TVE_TOK_Outstanding_transaction_OFF    = 0x00;
        private const  int    TVE_TOK_Outstanding_transaction_ON    = 0x01;
    
        private const  int     ABORTTYPE_PROVIDER    = 0x00;
        private const  int   ABORTTYPE_USER        = 0x01;

        private const  int     ABORTREASON_PROTOERR       = 0x01;
        private const  int     ABORTREASON_INVALIDTID     = 0x02;
        private const  int     ABORTREASON_NOTIMPLEMENTEDCL2 = 0x03;
        private const  int     ABORTREASON_NOTIMPLEMENTEDSAR = 0x04;
        private const  int     ABORTREASON_NOTIMPLEMENTEDUACK = 0x05;
        private const  int     ABORTREASON_WTPVERSIONZERO  = 0x06;
        private const  int     ABORTREASON_CAPTEMPEXCEEDED = 0x07;
        private const  int   ABORTREASON_NORESPONSE         = 0x08;
        private const  int   ABORTREASON_MESSAGETOOLARGE    = 0x09;

        public   const int    ELEMENT_PSN_TPI            = 0x03;

        public const   bool       WAIT_NO                    = false;
        public const   bool       WAIT_YES                    = true;

        /// <summary>
        /// Number of extra sends of a group's final segment while no reply arrives.
        /// </summary>
        public const  int  SEND_RETRY_COUNT    = 5;

        public const   bool       LAST_NO                    = false;
        public const   bool       LAST_YES                = true;

        WDP    wdp;
        OzLogger   fLogger;
        
        MMSError error;

        /// <summary>
        /// Current transaction id, written as the two TID bytes of every PDU built here and wrapped
        /// to 0 past 255 by getTransactionIDSupport.
        /// </summary>
        short    TID;

        public WTP(OzLogger logger,string WAPGatewayIP, int WAPGatewayPort)
        {
            // Zero means no port was given; 9201 is passed to WDP instead.
            if (WAPGatewayPort ==0)
                WAPGatewayPort = 9201;

            error = new MMSError(logger);
            init(logger,WAPGatewayIP,WAPGatewayPort);
            Random rnd = new Random();
            // Runs after init, which set TID to -1, so the first transaction starts from a random
            // id of 0 to 99, and the first postData sends 1 to 100.
            TID = (short)rnd.Next(100);
        }

        private  void    init(OzLogger logger,string WAPGatewayIP,int WAPGatewayPort)
        {
            fLogger    = logger;
            wdp        =  new WDP(fLogger, WAPGatewayIP ,WAPGatewayPort);
            
            TID        =  -1;
        }
        
        
        /// <summary>
        /// Four bytes: the first byte from makeFirstByte, the TID high and low bytes, then version
        /// at bit 6, TID-new at bit 5, U/P at bit 4 and the class in the low bits. Example: con 0,
        /// gtr_ttr 1, rid 0, tid 5, version 0, tidnew 0, u_p 1, class 2 give 0x0A 0x00 0x05 0x12.
        /// </summary>
        private string   PDU_Build_Invoke(int con, int gtr_ttr,
            int rid, int tid, int version, int tidnew, int u_p, int tcl)
        {
            string   pdu   = "";
            char     b0    = this.makeFirstByte(con, WTP_PDUTYPE_INVOKE, gtr_ttr, rid);
            // Each char holds one byte value; b1 and b2 carry the TID in big-endian order.
            char     b1    = (char)(tid >> 8);
            char     b2    = (char)(tid & (char)0x00FF);
            char     b3    = (char)((version<<6)|(tidnew<<5)|(u_p<<4)|tcl);
            
            pdu    = b0+""+b1+""+b2+""+b3;

            return   pdu;
        }

        private  string   PDU_Build_Result(int gtr_ttr,int rid,int tid)
        {
            return PDU_Build_Result(0,gtr_ttr,rid,tid);
        }
        
        /// <summary>
        /// Three bytes: the first byte with the Result type, then the TID high and low bytes.
        /// </summary>
        private string   PDU_Build_Result(int con,int gtr_ttr,int rid,int tid)
        {
            string     pdu    = "";
            char     b0    = this.makeFirstByte(con, WTP_PDUTYPE_RESULT, gtr_ttr, rid);
            char    b1    = (char)(tid >> 8);
            char    b2    = (char)(tid &  (char)0x00FF);
            
            pdu        = b0+""+b1+""+b2;
            
            return   pdu;
        }

        private   string    PDU_Build_ACK(int tve_tok, int rid, int tid)
        {
            return PDU_Build_ACK(0,tve_tok,rid,tid);
        }

        /// <summary>
        /// Three bytes. The first holds con at bit 7, type 3 at bits 3 to 6, tve_tok at bit 2 and
        /// rid at bit 0; there is no gtr_ttr field.
        /// </summary>
        private string   PDU_Build_ACK(int con, int tve_tok, int rid, int tid)
        {
            string     pdu    = "";
            char    b0    = (char)((con<<7)|(WTP_PDUTYPE_ACK<<3)|(tve_tok<<2)|rid);
            char    b1    = (char)(tid >> (byte)8);
            char    b2    = (char)(tid &  (char)0x00FF);

            pdu        = b0+""+b1+""+b2;

            return   pdu;
        }
        
        private   string    PDU_Build_Abort(int abortType, int tid, int abortReason)
        {
            return PDU_Build_Abort(0,abortType,tid,abortReason);
        }

        /// <summary>
        /// Four bytes: abortType occupies the low bits of the first byte next to type 4, followed
        /// by the TID bytes and the reason code.
        /// </summary>
        private string   PDU_Build_Abort(int con,int abortType, int tid, int abortReason)
        {
            string     pdu    = "";
            char     b0    = (char)((con<<7)|(WTP_PDUTYPE_ABORT<<3)|abortType);
            char     b1    = (char)(tid >> (byte)8);
            char     b2    = (char)(tid & (char)0x00FF);
            char     b3    = (char)(abortReason);
            
            pdu        = b0+""+b1+""+b2+""+b3;

            return   pdu;
        }

        private   string    PDU_Build_Segment_Invoke(int gtr_ttr,int rid,int tid,int partCount)
        {
            return PDU_Build_Segment(
                    0,WTP_PDUTYPE_SEGMENTINVOKE,
                    gtr_ttr,rid,tid,partCount
                    );
        }
        
        private string   PDU_Build_Segment_Invoke(int con,int gtr_ttr,int rid,int tid,int partCount)
        {
            return PDU_Build_Segment(
                    con,WTP_PDUTYPE_SEGMENTINVOKE,
                    gtr_ttr,rid,tid,partCount
                    );
        }

        private   string    PDU_Build_Segment_Result(int gtr_ttr,int rid,int tid,int partCount)
        {
            return PDU_Build_Segment(
                    0,WTP_PDUTYPE_SEGMENTRESULT,
                    gtr_ttr,rid,tid,partCount
                    );
        }
        
        private string   PDU_Build_Segment_Result(int con,int gtr_ttr,int rid,int tid,int partCount)
        {
            return PDU_Build_Segment(
                    con,WTP_PDUTYPE_SEGMENTRESULT,
                    gtr_ttr,rid,tid,partCount
                    );
        }

        /// <summary>
        /// Shared by Segmented Invoke and Segmented Result: the fourth byte is the packet sequence
        /// number, here the segment's position.
        /// </summary>
        private string   PDU_Build_Segment(int con,int pduType,int gtr_ttr,int rid,int tid,int partCount)
        {
            string     pdu    = "";
            char     b0    = makeFirstByte(con, (char)pduType, gtr_ttr, rid);
            char     b1    = (char)(tid >> 8);
            char     b2    = (char)(tid & (char)0x00FF);
            char     b3    = (char)partCount;
            
            pdu        = b0+""+b1+""+b2+""+b3;
            
            return    pdu;
        }


        /// <summary>
        /// Like the other short overloads, this one sets con to 0.
        /// </summary>
        private string PDU_Build_NACK(int rid, int tid, int[] missingPacketList)
        {
            return PDU_Build_NACK(CON_OFF_no_more_tpi_elements, rid, tid, missingPacketList);
        }

        /// <summary>
        /// Header plus a count byte, then one byte per missing sequence number. Example: rid 0, tid
        /// 5 and list {1, 3} give 0x38 0x00 0x05 0x02 0x01 0x03. An empty list gives just the four
        /// header bytes with a count of 0.
        /// </summary>
        private string  PDU_Build_NACK(int con, int rid, int tid,int[] missingPacketList)
        {
            string     pdu = "";
            char     b0  = (char)((con<<7)|(WTP_PDUTYPE_NEGATIVEACK<<3)|(rid));
            char     b1    = (char)(tid >> (byte)8);
            char     b2    = (char)(tid &  (char)0x00FF);
            char     b3    = (char)(missingPacketList.Length);
            
            pdu        = b0+""+b1+""+b2+""+b3;

            for(int i=0;i<missingPacketList.Length;i++)
            {
                pdu += (char)(missingPacketList[i]);
            }
            
            return   pdu;
        }

        /// <param name="con">1=tpi elements follow </param>
        private string TPI_Build_PSN(int con,char sequenceNumber)
        {
            int     iType    = 1; 
            char    tpi_byte = (char)(con << 7 | 0x18 | iType);
            
            return  tpi_byte + "" + sequenceNumber;
        }

        /// <summary>
        /// Reads the three-byte header common to the replies handled here: con from bit 7, type
        /// from bits 3 to 6, gtr_ttr from bits 1 and 2, rid from bit 0, TID from bytes 1 and 2, and
        /// everything after that as payload. Example: first byte 0x12 gives con 0, type 2, gtr_ttr
        /// 1, rid 0. Under three chars it returns false with every output zero or empty.
        /// </summary>
        private bool PDU_Parse_Result
        (
            string        pdu,
            out int     con,
            out int        pduType,
            out int        gtr_ttr,
            out int        rid,
            out int        tid,
            out string    wspPDU
        )
        {
            if(pdu.Length >=3)
            {
                char b0  =  pdu[0];
                
                con =  b0 >> 7;
                
                pduType        =  ((char)(b0 & (char)0x78)) >> 3;
                gtr_ttr        =  ((char)(b0 & (char)0x06)) >> 1;
                rid            =  ((char)(b0 & (char)0x01));
                
                char b1      =  pdu[1];
                char b2      =  pdu[2];
                
                tid          =   (b1 << 8)+b2;

                if(pdu.Length>3)
                    wspPDU       =   pdu.Substring(3,pdu.Length-3);
                else
                    wspPDU       =   "";
                return true;
            }
            
            con            = 0;
            pduType        = 0;
            rid            = 0;
            tid            = 0;
            gtr_ttr        = 0;
            wspPDU         = "";

            return false;        
        }

        /// <summary>
        /// One slice of outgoing data; position is its index from 0 across the whole message and
        /// becomes its packet sequence number.
        /// </summary>
        struct pduSegment
        {
            public   string   data;
            public   int     position;
        }

        private int getTransactionIDNext(out int TID_New)
        {
            return this.getTransactionIDSupport(true,out TID_New);
        }
        
        private int getTransactionIDCurrent()
        {
            int    tid_outofuse;
            return getTransactionIDSupport(false,out tid_outofuse);
        }
        
        /// <summary>
        /// Increments only when asked. Past 255, TID wraps to 0 and TID_New reports the wrap, so
        /// the next Invoke sets its TID-new bit. The result is TID itself with a zero high byte.
        /// Example: TID 255 with increment becomes 0, with TID_New 1 and result 0.
        /// </summary>
        private int getTransactionIDSupport(bool increment, out int TID_New)
        {
            if(increment)
                TID++;

            if(TID > 0xFF)
            {
                TID        = 0;
                TID_New    = TID_NEW_ON;
            }
            else
                TID_New    = TID_NEW_OFF;

            char b0  = (char)(0x00);
            char b1  = (char)(TID);

            return (b0 << 8)+b1;
        }

        /// <summary>
        /// Segments of 1400 chars go out in groups of three, and the loop stops at the first group
        /// that fails. Example: 5000 chars give segments 0 to 3 (three of 1400, one of 800) in
        /// groups [0,1,2] and [3]. Only the reply to the last group sent reaches processResponse.
        /// An empty pdu sends nothing, so processResponse reports that no response arrived and
        /// false is returned.
        /// </summary>
        public bool postData
            (
                string         pdu,
                out string    wtpResp,
                out string     errorMessage
            )
        {
            errorMessage="";
            
            int packetSize = 1400;
            int sendGroupSize = 3;

            ArrayList   segments            = segmentData(pdu,packetSize);

            int segmentgroupCount = (int)Math.Ceiling(((double)segments.Count) / sendGroupSize);
            int c = 0;
            errorMessage = "";
            bool groupsent = true;
            string respPDU = "";
            for (c = 0; c < segmentgroupCount && groupsent != false; c++)
            {
                ArrayList    groupSegments = getGroup(segments,sendGroupSize, c);
                bool isLastGroup = (c==(segmentgroupCount-1));
                groupsent = sendSegmentGroup(groupSegments,isLastGroup,ref respPDU, out errorMessage);
            }

            // processResponse runs even after a failed group, and its errorMessage replaces the
            // one sendSegmentGroup set.
            wtpResp = processResponse(respPDU, out errorMessage);
            if(errorMessage.Length>0)
                groupsent = false;
            return groupsent;
            
        }

        /// <summary>
        /// Lists the positions from 0 to max, inclusive, that have no stored segment. Example: keys
        /// {0, 2} with max 3 give [1, 3].
        /// </summary>
        private List<int> missing(Hashtable segments, int max)
        {
            List<int>   missingSegments = new List<int>();
            for(int i=0;i<=max;i++)
                if(!segments.ContainsKey(i))
                    missingSegments.Add(i);
            return missingSegments;
        }

        /// <summary>
        /// Loops until both moreData and lastPacket are set, an error is recorded, or no further
        /// PDU arrives. Result PDUs are stored at position 0, and Segmented Result PDUs at the
        /// position taken from their payload; a repeated position keeps its first copy. At the end
        /// of a group or message, gaps are NACKed; otherwise the highest position is ACKed. The
        /// stored parts are joined in position order only when both flags are set and no error
        /// occurred; otherwise an empty string is returned.
        /// </summary>
        private string processResponse(string wtpRespPDU, out string errorMessage)
        {
            errorMessage = "";
            string     pdu                 = "";
                
            if(wtpRespPDU.Length > 0)
            {
                int    c;
                int    con;
                int    pduType;
                int    gtr_ttr;
                int    rid;
                int    tid;
                
                Hashtable segments = new Hashtable();

                int     lastSegment     = 0;
                bool     moreData        = false;
                bool     lastPacket      = false;

                while ((!moreData || !lastPacket) && (errorMessage.Length == 0 && wtpRespPDU.Length > 0))
                {
                    if (PDU_Parse_Result(wtpRespPDU, out con, out pduType, out gtr_ttr, out rid, out tid, out pdu))
                    {
                        // A PDU whose TID equals the current TID exactly is reported as foreign
                        // and dropped; any other TID is accepted.
                        if (tid != getTransactionIDCurrent())
                        {

                            // 6 is the Segmented Result type and 2 the Result type.
                            if (pduType == 6)
                            {
                                int position = CyneTraStrings.ChopChar(ref pdu);

                                if (!segments.ContainsKey(position))
                                    segments.Add(position, pdu);
                                if (position > lastSegment)
                                {
                                    lastSegment = position;
                                    // A new highest position means the set up to it is not yet
                                    // confirmed complete, so moreData must be set again by a later
                                    // ACK.
                                    moreData = false;
                                }
                            }
                            else if (pduType == 2)
                            {
                                int position = 0;
                                if (!segments.ContainsKey(position))
                                    segments.Add(position, pdu);

                            }
                            wtpRespPDU = "";
                            if (gtr_ttr == GTR_TTR_last_packet_of_message)
                                lastPacket = true;
                            if (gtr_ttr == GTR_TTR_last_packet_of_message || gtr_ttr == GTR_TTR_last_packet_of_group)
                            {
                                List<int> missingPackets = missing(segments, lastSegment);

                                if (missingPackets.Count > 0)
                                {
                                    int[] missingPacketArray = new int[missingPackets.Count];
                                    for (c = 0; c < missingPackets.Count; c++)
                                        missingPacketArray[c] = missingPackets[c];

                                    // Each pass sends a NACK and then receives while budget
                                    // remains: passes 1 to 3 receive, and the 4th sends a NACK and
                                    // breaks. With nothing arriving, that makes four listed NACKs
                                    // and three receives, the first NACK with retransmission 0 and
                                    // the rest with 1. A failed NACK ends the loop early.
                                    int repeat = 3;
                                    int retransmission = 0;
                                    wtpRespPDU = "";
                                    while (wtpRespPDU == "" && Nack(missingPacketArray, retransmission, false, out errorMessage))
                                    {
                                        if (repeat-- > 0)
                                        {
                                            wdp.receive(out wtpRespPDU, out errorMessage);
                                            retransmission = 1;
                                        }
                                        else
                                            break;
                                    }
                                    // Runs only once the retry budget is used up and no data has
                                    // arrived. After that an empty NACK is sent and one more receive
                                    // is tried.
                                    if (repeat <= 0 && wtpRespPDU == "")
                                    {

                                        Nack(new int[0], retransmission, false, out errorMessage);
                                        wdp.receive(out wtpRespPDU, out errorMessage);
                                    }
                                }
                                else
                                {
                                    int repeat = 3;
                                    int retransmission = 0;
                                    // With no gaps, moreData marks the parts up to lastSegment as
                                    // complete. The ACK carries lastSegment as its sequence number
                                    // and is sent even for the last packet; a receive follows only
                                    // when more packets are expected.
                                    moreData = true;
                                    wtpRespPDU = "";
                                    if (wtpRespPDU == "" && ack((char)lastSegment, out errorMessage, retransmission) && !lastPacket)
                                    {
                                        if (repeat-- > 0)
                                        {
                                            wdp.receive(out wtpRespPDU, out errorMessage);
                                            retransmission = 1;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The dropped PDU is replaced by a fresh receive further down.
                            error.Report(QuareZoError.FROMWAPGATEWAYISSENDINGMESSAGESFOREIGN, "TID", tid.ToString());
                            wtpRespPDU = "";
                        }
                    }
                    else
                    {
                        // A non-empty errorMessage ends the outer loop at its next check.
                        errorMessage = "Cannot parse WTP PDU received from WAP gateway. Data seems to be invalid: " + CyneTraStrings.ToHexString(wtpRespPDU);

                    }

                    // Up to four receive attempts, as repeat counts from 3 down to 0, stopping at
                    // the first that returns true.
                    if (wtpRespPDU == "")
                    {
                        if (!moreData || !lastPacket)
                        {
                            if (errorMessage.Length == 0)
                            {
                                int repeat = 3;
                                do
                                {
                                    if (wdp.receive(out wtpRespPDU, out errorMessage))
                                        break;

                                } while (repeat-- > 0);
                            }
                        }
                    }
                }
                pdu = "";
                if(moreData)
                {
                    if(lastPacket && (errorMessage.Length==0))
                    {
                        // Joins positions 0 to lastSegment in order; a missing part sets
                        // errorMessage, and a later gap overwrites an earlier message.
                        for(c = 0;c<=lastSegment;c++)
                        {
                            if(segments.ContainsKey(c))
                                pdu += (string)segments[c];
                            else
                                errorMessage = "Not all parts of the message are available. Part "+c.ToString()+". Is missing.";
                        }
                        
                    }
                }

            }
            else
                errorMessage = "No response is received from the WAP gateway. Initial response message has not arrived.";
            return pdu;
        }

        /// <summary>
        /// A bare ACK for the current TID with con, tve_tok and rid at 0, handed to wdp.sendOnly;
        /// no reply is returned to the caller.
        /// </summary>
        public bool ack(out string errorMessage)
        {
            string    PDU_RESULT_ACK   = this.PDU_Build_ACK(
                0,0,0,getTransactionIDCurrent());
            return  wdp.sendOnly(PDU_RESULT_ACK,out errorMessage);
        }

        public bool ack(char PacketSequenceNumber, out string errorMessage)
        {
            return ack(PacketSequenceNumber, out errorMessage, 0);
        }


        /// <summary>
        /// The header sets con to 1 because a sequence-number TPI follows. The arguments fill
        /// PDU_Build_ACK in order, so RID_RETRANSMISSION_OFF becomes tve_tok and retransmission
        /// becomes the rid bit. Example: sequence number 2, retransmission 0 and TID 5 give 0x98
        /// 0x00 0x05 0x19 0x02.
        /// </summary>
        public bool ack(char PacketSequenceNumber, out string errorMessage,int retransmission)
        {
            StringBuilder   WTP_PDU   = new StringBuilder("");
            
            string    PDU_Header   = this.PDU_Build_ACK(
                CON_ON_more_tpi_elements,
                RID_RETRANSMISSION_OFF,retransmission,
                getTransactionIDCurrent());
            WTP_PDU.Append(PDU_Header);
            
            string    PDU_Part   = this.TPI_Build_PSN(CON_OFF_no_more_tpi_elements,
                    PacketSequenceNumber);
            WTP_PDU.Append(PDU_Part);
            
            return  wdp.sendOnly(WTP_PDU.ToString(),out errorMessage);
        }

        /// <summary>
        /// retransmission becomes the rid bit, and waitForAnswer goes to wdp.send; any reply is
        /// discarded.
        /// </summary>
        public bool Nack(
                        int[]        packetSequenceNumbers,
                        int            retransmission,
                        bool        waitForAnswer,
                        out string     errorMessage
                        )
        {
            string    PDU_RESULT_NACK    = this.PDU_Build_NACK(
                                            retransmission,
                                            getTransactionIDCurrent(),
                                            packetSequenceNumbers
                                        );


            string   respPDU;
            return wdp.send(PDU_RESULT_NACK,waitForAnswer,out respPDU ,out errorMessage);
        }

        /// <summary>
        /// Segment 0 goes out as a class 2 Invoke with U/P set, and later positions as a Segmented
        /// Invoke carrying the position as its sequence number. A first send of segment 0 advances
        /// TID and sets the TID-new bit after a wrap; a retransmission of it reuses the current TID
        /// with that bit clear. isRetransmission also becomes the rid bit.
        /// </summary>
        private bool sendSegment(pduSegment segment, bool waitForResult, int gtr_ttr, int isRetransmission, out string resp, out string errorMessage)
        {
            string wtpHeader;
            string wtpPDU;
            int tid;
            if (segment.position == 0)
            {

                int tid_new;
                if (isRetransmission == 0)
                {
                    wtpHeader = PDU_Build_Invoke(CON_OFF_no_more_tpi_elements, gtr_ttr,
                                   isRetransmission, getTransactionIDNext(out tid_new), INVOKE_VERSION0, tid_new, U_P_ON, TCL_CLASS2_reliable_invoke_with_one_result);
                    
                    wtpPDU = wtpHeader + segment.data;
                    return wdp.send(wtpPDU, waitForResult, out resp, out errorMessage);

                    
                }
                else
                    tid = getTransactionIDCurrent();

                wtpHeader = PDU_Build_Invoke(CON_OFF_no_more_tpi_elements, gtr_ttr,
                               isRetransmission, tid, INVOKE_VERSION0, 0, U_P_ON, TCL_CLASS2_reliable_invoke_with_one_result);
                wtpPDU = wtpHeader + segment.data;
                return wdp.send(wtpPDU, waitForResult, out resp, out errorMessage);
            }

            tid = getTransactionIDCurrent();
            wtpHeader = PDU_Build_Segment_Invoke(CON_OFF_no_more_tpi_elements, gtr_ttr,
                    isRetransmission, tid, segment.position);
            wtpPDU = wtpHeader + segment.data;
            return wdp.send(wtpPDU, waitForResult, out resp, out errorMessage);

        }

        /// <summary>
        /// All but the last segment go out without waiting and with gtr_ttr 0. The last waits for a
        /// reply and carries the last-of-message or last-of-group flag; an empty reply leads to
        /// resends with the retransmission bit. The reply then decides: none gives false, Result or
        /// ACK gives true, a NACK with entries resends those segments and loops on the new reply,
        /// and anything else ends with true. resp is passed back to postData.
        /// </summary>
        private bool sendSegmentGroup(ArrayList groupSegments, bool isLastGroup, ref string resp, out string errorMessage)
        {
            pduSegment segment;
            int i;
            for (i = 0; i < groupSegments.Count - 1; i++)
            {
                segment = (pduSegment)groupSegments[i];
                if (!sendSegment(segment, false, 0, 0, out resp, out errorMessage))
                    return false;
            }

            segment = (pduSegment)groupSegments[groupSegments.Count - 1];
            int gtr_ttr;
            if (isLastGroup)
                gtr_ttr = GTR_TTR_last_packet_of_message;
            else
                gtr_ttr = GTR_TTR_last_packet_of_group;
            if (!sendSegment(segment, true, gtr_ttr, 0, out resp, out errorMessage))
                return false;
            int reps = 0;
            // reps counts 0 to 4 before failing the test, so at most five resends follow the first
            // send.
            while (resp == "" && reps++ < SEND_RETRY_COUNT)
            {
                if (!sendSegment(segment, true, gtr_ttr, 1, out resp, out errorMessage))
                    return false;
            }

            while (true)
            {
                int tid;
                int[] retransmissionList;
                if (resp == "")
                    return false;
                else if (isResultPDU(resp))
                    return true;
                else if (isAckPDU(resp))
                    return true;
                else if (isRetransmitPDU(resp, out tid, out retransmissionList) && retransmissionList.Length > 0)
                {
                    int tidOld = getTransactionIDCurrent();

                    tid = tid - 0x8000;

                    // Every listed segment but the last is resent without waiting; only the last
                    // waits for the next reply.
                    for (i = 0; i < retransmissionList.Length - 1; i++)
                    {
                        int item = retransmissionList[i];
                        segment = getSegment(groupSegments, item);
                        if (!sendSegment(segment, false, 0, 1, out resp, out errorMessage))
                            return false;
                    }

                    int item1 = retransmissionList[retransmissionList.Length - 1];
                    segment = getSegment(groupSegments, item1);

                    // The end-of-group or end-of-message flag goes only on the group's final
                    // segment. Example: for group [0,1,2], NACK {1} resends 1 with gtr_ttr 0, and
                    // NACK {1,2} resends 1 without waiting and 2 with the group-end flag.
                    if (segment.position == ((pduSegment)groupSegments[groupSegments.Count - 1]).position)
                    {
                        if (isLastGroup)
                            gtr_ttr = GTR_TTR_last_packet_of_message;
                        else
                            gtr_ttr = GTR_TTR_last_packet_of_group;
                    }
                    else
                        gtr_ttr = GTR_TTR_not_last_packet;


                    if (!sendSegment(segment, true, gtr_ttr, 1, out resp, out errorMessage))
                        return false;
                    reps = 0;
                    while (resp == "" && reps++ < SEND_RETRY_COUNT)
                    {
                        if (!sendSegment(segment, true, gtr_ttr, 1, out resp, out errorMessage))
                            return false;
                    }
                } else
                    break;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Packs con at bit 7, type at bits 3 to 6, gtr_ttr at bits 1 and 2 and rid at bit 0.
        /// Example: con 0, type 1, gtr_ttr 1, rid 0 give 0x0A.
        /// </summary>
        public char   makeFirstByte(int con,char pduType,int gtr_ttr ,int rid)
        {
            char    b   = (char)((con<<7)|(pduType<<3)|(gtr_ttr<<1)|rid);
            return  b;
        }

        /// <summary>
        /// Same layout with GTR and TTR given separately; gtr 1 with ttr 0 equals gtr_ttr 2 in the
        /// overload above.
        /// </summary>
        public char   makeFirstByte(int con,char pduType,int gtr,int ttr,int rid)
        {
            char    b   = (char)((con<<7)|(pduType<<3)|(gtr<<2)|(ttr<<1)|rid);
            return  b;
        }

        /// <summary>
        /// Falls back to the group's first segment when the position is not in the group. Example:
        /// group [3,4,5] asked for 7 returns segment 3.
        /// </summary>
        private pduSegment getSegment(ArrayList groupSegments, int segmentPosition)
        {
            for (int i = 0; i < groupSegments.Count; i++)
            {
                if (((pduSegment)groupSegments[i]).position == segmentPosition)
                    return (pduSegment)groupSegments[i];
            }
            return (pduSegment)groupSegments[0];
        }

        /// <summary>
        /// Returns the segments from groupPos times groupSize up to the next group start or the end
        /// of the list. Example: 4 segments, size 3 and groupPos 1 give only segment 3.
        /// </summary>
        private ArrayList getGroup(
                    ArrayList    segments,
                    int        groupSize,
                    int        groupPos
            )
        {
            int    startPos         = groupPos * groupSize;
            int    endPos             = startPos+groupSize;

            if(endPos > segments.Count)
                endPos     = segments.Count;

            ArrayList     newGroup      = new ArrayList();
            for(int i=startPos;i<endPos;i++)
            {
                newGroup.Add(segments[i]);
            }

            return newGroup;
        }
    
        /// <summary>
        /// Cuts data into consecutive slices of segmentSize chars, the last one shorter when the
        /// length is not a multiple. Example: 3000 chars at 1400 give 1400, 1400 and 200 at
        /// positions 0 to 2; empty data gives no segments.
        /// </summary>
        private ArrayList segmentData(string data,int segmentSize)
        {
            ArrayList    pduSegments     = new ArrayList();

            int         sendDataPartCount     =  (int)Math.Ceiling(((double)data.Length)/segmentSize);
            
            for(int i=0;i<sendDataPartCount;i++)
            {
                int    sendPos            = i*segmentSize;
                int    sendDataPartSize;
                if((sendPos+segmentSize) > data.Length)
                    sendDataPartSize    = data.Length-sendPos;
                else
                    sendDataPartSize    = segmentSize;

                string    sendPart        = data.Substring(sendPos,sendDataPartSize);

                pduSegment     nextSegment;
                nextSegment.position     =  i;
                nextSegment.data        =  sendPart;
                
                pduSegments.Add(nextSegment);
            }
            
            return pduSegments;
        }

        /// <summary>
        /// True only for a NACK. The count byte is clipped to the chars actually present, and the
        /// listed sequence numbers are sorted ascending. Example: count 3 with only two numbers
        /// following, 5 and 2, gives [2, 5]. Any other type, or an unparsable PDU, yields false and
        /// an empty list.
        /// </summary>
        private bool isRetransmitPDU(string resp,out int tid, out int[] retransmissionList)
        {
            int CON;
            int pduType;
            int gtr_ttr;
            int rid;

            string pdu;

            if(PDU_Parse_Result(resp,out CON,out pduType,out gtr_ttr,out rid,out tid,out pdu))
            {
                if(pduType == WTP_PDUTYPE_NEGATIVEACK)
                {
                    ArrayList    retransList     = new ArrayList();
                    int count = 0;
                    if (resp.Length > 3)
                        count = Math.Min((int)resp[3], resp.Length - 4);
                    for(int i=0;i<count;i++)
                    {
                        retransList.Add(resp[i+4]);
                    }
                    retransList.Sort();
                    retransmissionList = new int[retransList.Count];
                    for(int i=0;i<retransList.Count;i++)
                    {
                        retransmissionList[i] = (char)retransList[i];
                    }
                    return true;
                }
                retransmissionList  = new int[0];    
                return false;
            }            
            retransmissionList  = new int[0];    
            return false;
        }

        private bool isAckPDU(string resp)
        {
            int     pdutype = getPDUType(resp);
            return (pdutype == WTP_PDUTYPE_ACK);
        }

        private bool isResultPDU(string resp)
        {
            int     pdutype     = getPDUType(resp);
            return (pdutype == WTP_PDUTYPE_RESULT);
        }

        /// <summary>
        /// Returns 0 for a PDU under three chars, which matches neither the ACK nor the Result
        /// type.
        /// </summary>
        private int getPDUType(string resp)
        {
            int CON;
            int pduType;
            int gtr_ttr;
            int rid;
            int tid;
            string pdu;

            if(PDU_Parse_Result(resp,out CON,out pduType,out gtr_ttr,out rid,out tid,out pdu))
            {
                return (pduType);
            }
            return 0;
        }
    }
}
