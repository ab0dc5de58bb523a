using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;

namespace cocodori
{
    /// <summary>
    /// Static state machine for one print job at a time. Each Receive_ handler sends the next
    /// command, so a job moves forward one request per printer response.
    /// </summary>
    static class PrintClass
    {
        #region "グローバル定数"

        //printdriver.hから定義を移動
        internal const uint MAX_PRINTWIDTH = (576);         //Maximum printing width
        /// <summary>
        /// 576 / 8 = 72 bytes per print row, at one bit per dot.
        /// </summary>
        internal const uint PRINTWIDTHBYTE = (MAX_PRINTWIDTH / 8);  //printing width (byte)
        internal const uint CUTSPACELINE = (36);            //Distance from cutter to printing center
        /// <summary>
        /// 36 * 3 + 5 = 113 rows of margin fed between copies. This is also the row count of
        /// PageSpace.
        /// </summary>
        internal const uint CUTSPACELINETOTAL = (CUTSPACELINE * 3) + 5; //Distance from cutter to printing center + blank (3mm)

        #endregion
        #region 定義
        //Command Id (port towards printer)
        internal enum SEND_CMDID
        {
            /// <summary>
            /// Written to COMMONHEADER.Id as UInt16. Each request is answered by the RECEIVE_CMDID
            /// with the same low byte, e.g. 0xE102 -&gt; 0xC302.
            /// </summary>
            CMD_MODE_RESET_REQ = (0xE101),      //Mode reset
            CMD_PRINT_START_REQ = (0xE102),     //Print start
            CMD_PRINT_DATATRANSFER_REQ = (0xE103),  //Data transfer
            CMD_PRINT_END_REQ = (0xE104),       //Print end
            CMD_PRINT_ABORT_REQ = (0xE105),     //Print abort
            CMD_STATUS_REQ = (0xE106),          //status get
            CMD_FWDOWNLOAD_START_REQ = (0xE107),    //firmware start
            CMD_FWDOWNLOAD_TRANSFER_REQ = (0xE108), //firmeare transfer
            CMD_FWDOWNLOAD_END_REQ = (0xE109),      //firmware end
        }

        //Command Id (responce from printer)
        internal enum RECEIVE_CMDID
        {
            /// <summary>
            /// Receive_CommonRsp dispatches on these. Any other Id is ignored and yields false.
            /// </summary>
            CMD_MODE_RESET_RSP = (0xC301),      //Mode reset (Responce)
            CMD_PRINT_START_RSP = (0xC302),     //Print start (Responce)
            CMD_PRINT_DATATRANSFER_RSP = (0xC303),  //Data transfer (Responce)
            CMD_PRINT_END_RSP = (0xC304),       //Print end (Responce)
            CMD_PRINT_ABORT_RSP = (0xC305),     //Print abort (Responce)
            CMD_STATUS_RSP = (0xC306),          //Status (Responce)
            CMD_FWDOWNLOAD_START_RSP = (0xC307),//Firmware download (start) (Responce)
            CMD_FWDOWNLOAD_TRANSFER_RSP = (0xC308),//Firmware download (transfer) (Responce)
            CMD_FWDOWNLOAD_END_RSP = (0xC309),//Firmware download (end) (Responce)
        }

        //Acknowledge
        internal enum CMD_RESULT
        {
            /// <summary>
            /// Compared against the UInt32 Result field of the responses.
            /// </summary>
            NORMAL = (0),   //OK
            ERROR = (1),    //NG
        }
        /// <summary>
        /// Passed as UInt32 to Send_ModeResetReq.
        /// </summary>
        internal enum MODE_RESET_REQ_MODE
        {
            NORMAL = (0),      //Reset to normal mode
            FWDOWNLOAD = (1),  //Software download
        }
        #endregion
        #region <構造体>
        //Command default structure header section
        internal struct COMMONHEADER
        {
            /// <summary>
            /// Every request and response starts with these 4 bytes. Size counts only the bytes
            /// after them, so an 8-byte request carries Size 4.
            /// </summary>
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
        }

        //Command common structure to respond from printer
        internal struct COMMON_RSP
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Result;  //result (0:success, 1:error)
        }

        //Mode reset command structure
        internal struct MODE_RESET_REQ
        {
            /// <summary>
            /// 8 bytes on the wire, Size 4.
            /// </summary>
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Mode;   //Mode
        }
        //Mode reset response command structure
        internal struct MODE_RESET_RSP
        {
            /// <summary>
            /// 16 bytes. The version words are copied to Ver only when Result is NORMAL.
            /// </summary>
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Result;  //Command result
            internal UInt16 Major;   //Version
            internal UInt16 Minor;   //Version
            internal UInt16 Revision;   //Version
            internal UInt16 Build;   //Version
        }

        //Print setting structure 
        internal struct PRINTPRAM
        {
            //Print setup command
            internal UInt32 PrintEnergy;    //Printing energy
            internal UInt32 PrintEnergy2;    //Printing energy2
            internal UInt32 Tempfactor;     //Temperature coefficient
            internal UInt32 Tempfactor2;     //Temperature coefficient2
            internal UInt32 MotorCurrent;	//Motor current
            internal UInt16 MaxDot;         //The maximum number of consecutive points in each line
            internal byte Roller;       //Paper feed roller control
            internal UInt16 Width;          //Printing width
            /// <summary>
            /// Height of one copy. PrintStart multiplies it by Copies and adds the margins.
            /// </summary>
            internal UInt32 Height;         //Printing height
            internal UInt32 Copies;         //Number of copies
            internal UInt32 Stride;         //Width of image
            /// <summary>
            /// Largest chunk in rows per data transfer request; must be at least 1.
            /// </summary>
            internal UInt32 Lines;          //Image height

            /// <summary>
            /// Holds Stride * Height bytes of one copy. Every copy is sent again from this same
            /// buffer.
            /// </summary>
            internal byte[] Buffer;		//buffer
        }

        //Print setup command structure
        internal struct PRINT_START_REQ
        {
            /// <summary>
            /// Field order and widths are the wire layout, copied raw from memory: 36 bytes with no
            /// padding, Size 32. Reordering or resizing a field changes what the printer reads.
            /// </summary>
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 PrintEnergy;	//Printing energy
            internal UInt32 Tempfactor;	//Temperature coefficient
            internal UInt16 MaxDot;		//The maximum number of consecutive points in each line
            internal UInt16 Width;		//Printing width
            internal UInt32 Height;		//Printing height
            internal UInt32 MotorCurrent;	//Motor current
            internal byte Roller;	//Paper feed roller control
            /// <summary>
            /// Reserve bytes stay 0 because the request struct is created with new().
            /// </summary>
            internal byte Reserve1;	//Reserve
            internal byte Reserve2;	//Reserve
            internal byte Reserve3;	//Reserve
            internal UInt32 PrintEnergy2;	//Printing energy
            internal UInt32 Tempfactor2;	//Temperature coefficient
        }
        //Print setup response command structure
        internal struct PRINT_START_RSP
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Result;  //Command result
        }

        //Print data transfer command structure
        internal struct PRINT_DATATRANSFER_REQ
        {
            /// <summary>
            /// 8-byte header. NumLines * stride bytes of image data follow in separate writes and
            /// are counted in Size.
            /// </summary>
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt16 NumLines;   //Number of data lines
            /// <summary>
            /// 1 tells the printer more data follows. It is 0 only on the last chunk of the last
            /// copy.
            /// </summary>
            internal UInt16 bNextLine;   //Continuation of print data flag
        }
        //Print data transfer response command structure
        internal struct PRINT_DATATRANSFER_RSP
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Result;  //Command result
        }

        //Print end command structure
        internal struct PRINT_END_REQ
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
        }
        //Print end response command structure
        internal struct PRINT_END_RSP
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Result;  //Command result
        }

        //Print abort command structure
        internal struct PRINT_ABORT_REQ
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
        }
        //Print abort response command structure
        internal struct PRINT_ABORT_RSP
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Result;  //Command result
        }

        //Status command structure
        internal struct STATUS_REQ
        {
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
        }

        //Status response command structure
        internal struct STATUS_RSP
        {
            /// <summary>
            /// 16 bytes: 4 header, 4 Status, four flag bytes, 4 TempInfo.
            /// </summary>
            internal UInt16 Id;      //Command ID
            internal UInt16 Size;    //Size after this element
            internal UInt32 Status;  //Printer status
            internal byte Cover;    //Cover closed?(1:close, 0:open)
            internal byte Paper;     //Paper empty?(0:no paper, 1:paper set)
            internal byte Overheat;  //Overheat?(0:unheat, 1:heat)
            internal byte PowerSupply;	//Power? (0:unsupply, 1:supply)
            internal UInt32 TempInfo;	//Thermistor measurement temperature
        }
        /// <summary>
        /// Transfer cursor of the running job. TransferedLines counts rows of the current copy,
        /// TransferedSpaceLines rows of the current margin, TransferedCopies finished copies.
        /// </summary>
        internal struct IMGTRANSINFO
        {
            internal Byte[] TransBuff;          //Send buffer
            internal uint Lines;    //1Send Lines
            internal uint Stride;   //Print data Stride
            internal uint Height;   //Printing height
            internal uint Copies;   //Print copies
            internal uint TransferedLines;  //Transfered lines
            internal uint TransferedCopies;  //Transfered copies
            internal uint TransferedSpaceLines;//Inflow lines
        }
        //Information on printing status within software
        internal struct INTERNALSTATUS
        {
            /// <summary>
            /// Snapshot for the UI. TotalLines includes margins and TransferedLines rises only when
            /// a chunk is acknowledged, so their ratio gives progress.
            /// </summary>
            internal bool bEnabele; //Printer operational?(true:status acquired p, false:untested)
            internal UInt32 Status;  //Printer status
            internal byte Cover;    //Cover closed?(1:close, 0:open)
            internal byte Paper;     //Paper empty?(0:no paper, 1:paper set)
            internal byte Overheat;  //Overheat?(0:unheat, 1:heat)
            internal byte PowerSupply;  //Power? (0:unsupply, 1:supply)
            internal UInt32 TempInfo;//Thermistor measurement temperature
            internal bool bPrinting;    //Printing?(true:printing, false:not printing)

            /// <summary>
            /// Rows of the last chunk sent. Added to TransferedLines when its acknowledgement
            /// arrives.
            /// </summary>
            internal UInt32 Lines;  //1Send Lines

            internal UInt64 TotalLines;   //Total lines

            internal UInt64 TransferedLines;  //Transfered lines

        }


        //Media management structure
        internal struct PRINT_MEDIA
        {
            /// <summary>
            /// One row of the Media resource, in column order MediaType, PrintEnergy, Tempfactor,
            /// PrintEnergy2, Tempfactor2, Roller, Preview.
            /// </summary>
            internal String MediaType;
            internal UInt32 PrintEnergy;
            internal UInt32 Tempfactor;
            internal UInt32 PrintEnergy2;
            internal UInt32 Tempfactor2;
            internal byte Roller;
            internal byte Preview;
        }
        #endregion
        #region <変数>
        /// <summary>
        /// Set by DeviceClassSet. Every Send_ method and FreeDriver dereference it, so it must be
        /// set before any command is sent.
        /// </summary>
        private static DeviceManagement printdev;                //Device class for operation control

        /// <summary>
        /// When true, each acknowledged chunk is followed by a status request, and the status
        /// response sends the next chunk.
        /// </summary>
        private static bool bWatchStatus = false;    //Flag for whether status is executed during print data transfer
        /// <summary>
        /// When true, image data goes out in writes of at most 64 bytes.
        /// </summary>
        private static bool b64ByteWriteflg = true;		//Flag to write 64byte command formats

        /// <summary>
        /// While false, the next status response sends the print start request. It is set true as
        /// that request is sent.
        /// </summary>
        private static bool bStartPrintflg = false;	//Flag started print
        /// <summary>
        /// Checked at the start of PrintDataTransfer. When set, that call sends an abort instead of
        /// data.
        /// </summary>
        private static bool bStopPrintflg = false;	//Flag stop transfer 

        private static IMGTRANSINFO ImgTransInfo;
        //blank data
        static readonly Byte[] PageSpace = new byte[PRINTWIDTHBYTE * CUTSPACELINETOTAL];

        private static INTERNALSTATUS InternalStatus = new INTERNALSTATUS();//Information about internal printing status
        private static MODE_RESET_RSP Ver;                    //Firmware version
        /// <summary>
        /// Filled by PrintStart and sent later from Receive_StatustRsp. Its Height is the job total
        /// including margins.
        /// </summary>
        private static PRINT_START_REQ startreq;

        /// <summary>
        /// Field initializers run before the static constructor body, so this list and PageSpace
        /// exist when the constructor fills them.
        /// </summary>
        internal static readonly List<PRINT_MEDIA> MediaList = new List<PRINT_MEDIA>();          //メディア情報セット
        #endregion

        /// <summary>
        /// A parse error in the Media resource throws here, and every later use of PrintClass then
        /// fails with TypeInitializationException.
        /// </summary>
        static PrintClass()
        {
            CreateMediaList();      //メディアリスト作成

            //空白データ作成（紙排出用)
            PageSpace[(PRINTWIDTHBYTE * CUTSPACELINE) + 0] = 0xFF;
            // Print rows 36 and 37 of the margin get their first 4 bytes set, dots 0 to 31, at
            // offsets 36 * 72 = 2592 and 37 * 72 = 2664. All other margin bytes stay 0.
            PageSpace[(PRINTWIDTHBYTE * CUTSPACELINE) + 1] = 0xFF;
            PageSpace[(PRINTWIDTHBYTE * CUTSPACELINE) + 2] = 0xFF;
            PageSpace[(PRINTWIDTHBYTE * CUTSPACELINE) + 3] = 0xFF;
            PageSpace[(PRINTWIDTHBYTE * (CUTSPACELINE + 1)) + 0] = 0xFF;
            PageSpace[(PRINTWIDTHBYTE * (CUTSPACELINE + 1)) + 1] = 0xFF;
            PageSpace[(PRINTWIDTHBYTE * (CUTSPACELINE + 1)) + 2] = 0xFF;
            PageSpace[(PRINTWIDTHBYTE * (CUTSPACELINE + 1)) + 3] = 0xFF;

            //内部プリンタステータス情報初期化
            InternalStatus.bPrinting = false;
            // Starts at 1 so IsPaper is true before any status has arrived.
            InternalStatus.Paper = 0x01;
            // Stays false until a status response has been parsed.
            InternalStatus.bEnabele = false;
        }

        /// <summary>
        /// The first line is a header and is skipped. Every later line needs at least 7
        /// comma-separated fields, and a blank line throws. An empty resource leaves the list
        /// empty.
        /// </summary>
        private static void CreateMediaList()
        {
            String text;
            String[] fields;
            PRINT_MEDIA media;

            var stream = new MemoryStream(global::cocodori.Properties.Resources.Media);    //メディア設定情報ファイル
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);

            text = sr.ReadLine();
            while (sr.EndOfStream == false)
            {
                text = sr.ReadLine();
                fields = text.Split(',');

                // media is a struct, so Add stores a copy and reusing the variable does not alter
                // rows already added.
                media.MediaType = fields[0];
                media.PrintEnergy = UInt32.Parse(fields[1]);
                media.Tempfactor = UInt32.Parse(fields[2]);
                media.PrintEnergy2 = UInt32.Parse(fields[3]);
                media.Tempfactor2 = UInt32.Parse(fields[4]);
                media.Roller = Byte.Parse(fields[5]);
                media.Preview = Byte.Parse(fields[6]);

                MediaList.Add(media);
            }

            sr.Dispose();
            stream.Dispose();



        }

        /// <summary>
        /// Must be called before any command is sent or received.
        /// </summary>
        internal static void DeviceClassSet(DeviceManagement orgdev)
        {
            printdev = orgdev;
        }

        /// <summary>
        /// True once a status response has been parsed. PrintStart clears it until the job's first
        /// status arrives.
        /// </summary>
        public static bool IsStatusEnable
        {
            get { return InternalStatus.bEnabele; }
            set { InternalStatus.bEnabele = value; }
        }
        public static bool IsPrinting
        {
            get { return InternalStatus.bPrinting; }
        }
        public static bool IsPaper
        {
            get { return (InternalStatus.Paper == 0 ? false : true); }
        }
        public static bool IsOverHeat
        {
            get { return (InternalStatus.Overheat == 0 ? false : true); }
        }
        public static bool IsCoverOpen
        {
            // Cover is 1 when closed and 0 when open.
            get { return (InternalStatus.Cover == 0 ? true : false); }
        }
        public static string FWVersionString
        {
            //firmware version info display 
            get
            {
                // Major.Minor.Revision.Build, e.g. 1.2.0.15.
                return Ver.Major.ToString() + "." + Ver.Minor.ToString() + "." + Ver.Revision.ToString() + "." + Ver.Build.ToString();
            }
        }

        /// <summary>
        /// Does not send print start directly. It stores the parameters in startreq and sends a
        /// status request, and Receive_StatustRsp sends the start request when the status arrives.
        /// Returns only whether the status request was written.
        /// </summary>
        internal static bool PrintStart(ref PRINTPRAM start)
        {
            //Setting value according Image info receive from UI
            ImgTransInfo.Height = start.Height;
            ImgTransInfo.Copies = start.Copies;
            ImgTransInfo.Lines = start.Lines;
            ImgTransInfo.TransBuff = start.Buffer;
            ImgTransInfo.Stride = start.Stride;
            ImgTransInfo.TransferedCopies = 0;
            ImgTransInfo.TransferedLines = 0;
            ImgTransInfo.TransferedSpaceLines = 0;
            // Copies are separated by Copies - 1 margins; e.g. Height 400, Copies 3 gives 1200 + 2
            // * 113 = 1426. Copies must be at least 1, since the subtraction is unsigned.
            UInt32 TotalHeight = (start.Height * start.Copies) + (CUTSPACELINETOTAL * (start.Copies - 1));

            //Sets the printing status
            InternalStatus.bPrinting = true;
            InternalStatus.TotalLines = TotalHeight;
            InternalStatus.TransferedLines = 0;

            //Print start command sent when printer printing state is "ready"
            startreq.PrintEnergy = start.PrintEnergy;
            startreq.Tempfactor = start.Tempfactor;
            startreq.MaxDot = start.MaxDot;
            startreq.Width = start.Width;
            startreq.Height = TotalHeight;
            startreq.MotorCurrent = start.MotorCurrent;
            startreq.PrintEnergy2 = start.PrintEnergy2;
            startreq.Tempfactor2 = start.Tempfactor2;
            startreq.Roller = start.Roller;

            // Cleared so that the coming status response sends the start request.
            bStartPrintflg = false;

            InternalStatus.bEnabele = false;
            return Send_StatusReq();
        }


        /// <summary>
        /// Restarts from the first row of copy 0 with a new buffer. Height, Lines and Copies must
        /// already be set by PrintStart.
        /// </summary>
        internal static bool PrintDataTransStart(byte[] buffer, UInt16 BufferSize, uint Stride)
        {
            bool ret = false;

            ImgTransInfo.TransBuff = buffer;
            ImgTransInfo.Stride = Stride;
            ImgTransInfo.TransferedCopies = 0;
            ImgTransInfo.TransferedLines = 0;

            ret = PrintDataTransfer();

            return ret;
        }

        /// <summary>
        /// Sends one chunk and returns; the next chunk is sent from the response handler. A call
        /// that finds the current copy fully sent moves on to the margin, the next copy or the end
        /// request.
        /// </summary>
        internal static bool PrintDataTransfer()
        {
            bool ret = false;
            UInt16 Lines = 0;
            UInt16 bNextLine = 0;
            UInt16 BufferSize = 0;

            //Print stop request state judgment
            if (!bStopPrintflg)
            {
                /*
                 Data transfer section
                */

                //Data transfer is executed in chunks of one page printing
                if (ImgTransInfo.Lines < (ImgTransInfo.Height - ImgTransInfo.TransferedLines))
                {
                    bNextLine = 0x01;       //Following lines are remaining
                    Lines = (UInt16)ImgTransInfo.Lines;
                }
                else
                {
                    // Last chunk of this copy. More data still follows when another copy, with its
                    // margin, comes after it.
                    if (ImgTransInfo.TransferedCopies < (ImgTransInfo.Copies - 1))
                    {
                        bNextLine = 0x01;       //Following lines are remaining
                    }
                    else
                    {
                        bNextLine = 0x00;		//Clear because subsequent lines are not needed
                    }
                    // Once TransferedLines reaches Height this yields 0, which routes the next
                    // call to JudgeAndTrans_NextPage.
                    Lines = (UInt16)(ImgTransInfo.Height - ImgTransInfo.TransferedLines);
                }

                //Number of lines times the stride is the buffer size 
                BufferSize = (UInt16)(ImgTransInfo.Stride * Lines);

                // BufferSize is UInt16, so Stride * Lines must stay at or below 65535, e.g. 72 *
                // 910 = 65520. Larger products wrap.
                if (BufferSize > 0)
                {
                    //Print data transfer to printer (reqest to send)
                    ret = Send_PrintDataTransferReq(ImgTransInfo.TransBuff.Skip((int)(ImgTransInfo.Stride * ImgTransInfo.TransferedLines)).ToArray(), BufferSize, Lines, bNextLine);

                    //Count up transferedlines
                    ImgTransInfo.TransferedLines += Lines;

                    // Kept so the acknowledgement adds this chunk to progress.
                    // ImgTransInfo.TransferedLines has already advanced before the reply arrives.
                    InternalStatus.Lines = Lines;
                }
                else
                {
                    //Change Page and send Data
                    ret = JudgeAndTrans_NextPage();
                }
            }
            else
            {
                // Stop requested: the cursor is cleared and an abort goes out in place of the next
                // chunk. bPrinting is cleared when the abort response arrives.
                ImgTransInfo.Height = 0;
                ImgTransInfo.Copies = 0;
                ImgTransInfo.Lines = 0;
                ImgTransInfo.TransBuff = null;
                ImgTransInfo.Stride = 0;
                ImgTransInfo.TransferedCopies = 0;
                ImgTransInfo.TransferedLines = 0;
                ImgTransInfo.TransferedSpaceLines = 0;
                //Clear for next print transfer

                bStopPrintflg = false;

                //send abort request (Send print stop request command to printer)
                ret = Send_PrintAbortReq();
            }


            return ret;
        }

        /// <summary>
        /// Margins go only between copies. While copies remain after the current one, the margin is
        /// sent in chunks before TransferedCopies advances. The last copy goes straight to the end
        /// request.
        /// </summary>
        internal static bool JudgeAndTrans_NextPage()
        {
            bool ret = false;
            if ((ImgTransInfo.Copies - 1 > ImgTransInfo.TransferedCopies)
                && (ImgTransInfo.TransferedSpaceLines < CUTSPACELINETOTAL))
            {
                //Next page process (perform partition transfer until blank section has been transferred)
                ret = SpaceDataTransfer();
            }
            else
            {
                // Reached only with the margin complete or on the last copy.
                ImgTransInfo.TransferedCopies++;    //Increment the count of sent

                //Next page print or end print
                if (ImgTransInfo.TransferedCopies < ImgTransInfo.Copies)
                {
                    //Next page print process (reset transferred line count / blank space line count setting value / execute print)
                    ImgTransInfo.TransferedLines = 0;
                    ImgTransInfo.TransferedSpaceLines = 0;

                    // Sends the first chunk of the next copy from the start of the same buffer.
                    ret = PrintDataTransfer();
                }
                else
                {
                    //end print (reset transferred line count / blank space line count setting value / finish print)
                    ImgTransInfo.TransBuff = null;
                    // Drops the image buffer reference before the end request. The end response
                    // closes the device.
                    GC.Collect();
                    ret = Send_PrintEndReq();
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends the next part of the 113-row margin, at most ImgTransInfo.Lines rows per call;
        /// e.g. Lines 50 gives chunks of 50, 50 and 13. With Lines 0 nothing is sent and false is
        /// returned.
        /// </summary>
        internal static bool SpaceDataTransfer()
        {
            bool ret = false;
            UInt16 Lines = 0;
            UInt16 bNextLine = 0;
            UInt16 BufferSize = 0;

            // Always 1, because a margin is only sent when another copy follows it.
            bNextLine = 1;
            if (ImgTransInfo.Lines < (CUTSPACELINETOTAL - ImgTransInfo.TransferedSpaceLines))
            {
                Lines = (UInt16)ImgTransInfo.Lines;
            }
            else
            {
                Lines = (UInt16)(CUTSPACELINETOTAL - ImgTransInfo.TransferedSpaceLines);
            }

            // PageSpace.Length / CUTSPACELINETOTAL is 72 bytes per row, whatever the image Stride;
            // 50 rows give 3600 bytes.
            BufferSize = (UInt16)((PageSpace.Length / CUTSPACELINETOTAL) * Lines);

            if (BufferSize > 0)
            {
                //空白部分のBuffを転送済みLine分SKIPして渡す
                ret = Send_PrintDataTransferReq(PageSpace.Skip((int)((PageSpace.Length / CUTSPACELINETOTAL) * ImgTransInfo.TransferedSpaceLines)).ToArray(), BufferSize, Lines, bNextLine);

                ImgTransInfo.TransferedSpaceLines += Lines; //Count up Space line count
                InternalStatus.Lines = Lines;

            }

            return ret;
        }

        /// <summary>
        /// Its response stores the firmware version and closes the USB device.
        /// </summary>
        internal static bool Send_ModeResetReq(UInt32 Mode)
        {
            MODE_RESET_REQ preq;
            preq = new MODE_RESET_REQ();
            int inBufSize = System.Runtime.InteropServices.Marshal.SizeOf(preq);
            Byte[] sendbuf = new Byte[inBufSize];

            //set send data
            preq.Id = (ushort)SEND_CMDID.CMD_MODE_RESET_REQ;   //setting mode reset command ID
            // 8 - 4 = 4.
            preq.Size = (ushort)(inBufSize - Marshal.SizeOf(typeof(COMMONHEADER)));   //Size excluding itself
            preq.Mode = Mode;                               //Changing Modes

            unsafe
            {
                // The struct is copied byte for byte, so fields go out in declaration order and
                // host byte order, little-endian on Windows x86/x64.
                fixed (byte* pSend = sendbuf)
                {
                    *(MODE_RESET_REQ*)pSend = preq;
                }
            }

            return printdev.SendData(ref sendbuf, (uint)inBufSize);
        }

        /// <summary>
        /// Height is the job total including margins, as computed by PrintStart.
        /// </summary>
        internal static bool Send_PrintStartReq(UInt32 PrintEnergy, UInt32 Tempfactor, UInt16 MaxDot, UInt16 Width, uint Height, UInt32 MotorCurrent, UInt32 PrintEnergy2, UInt32 Tempfactor2, byte Roller)
        {
            PRINT_START_REQ preq;
            preq = new PRINT_START_REQ();
            int inBufSize = System.Runtime.InteropServices.Marshal.SizeOf(preq);
            Byte[] sendbuf = new Byte[inBufSize];

            //set send data
            preq.Id = (ushort)SEND_CMDID.CMD_PRINT_START_REQ;	//setting print start command ID
            preq.Size = (ushort)(inBufSize - Marshal.SizeOf(typeof(COMMONHEADER)));    //Size excluding itself
            preq.PrintEnergy = PrintEnergy;                  //Printing energy 
            preq.Tempfactor = Tempfactor;                    //Temperature coefficient
            preq.MaxDot = MaxDot;                        //The maximum number of consecutive points in each line
            preq.Width = Width;                          //Printing width
            preq.Height = Height;                        //Printing height
            preq.MotorCurrent = MotorCurrent;                //Motor current
            preq.Roller = Roller;                      //Paper feed roller control
            preq.PrintEnergy2 = PrintEnergy2;                  //Printing energy
            preq.Tempfactor2 = Tempfactor2;                  //Temperature coefficient

            unsafe
            {
                fixed (byte* pSend = sendbuf)
                {
                    *(PRINT_START_REQ*)pSend = preq;
                }
            } //Request to send

            return printdev.SendData(ref sendbuf, (uint)inBufSize);
        }

        /// <summary>
        /// Writes the 8-byte header, then BufferSize bytes from the start of buffer. Data is
        /// written only if the header write succeeded.
        /// </summary>
        internal static bool Send_PrintDataTransferReq(byte[] buffer, UInt16 BufferSize, UInt16 NumLines, UInt16 bNextLine)
        {
            PRINT_DATATRANSFER_REQ preq;
            preq = new PRINT_DATATRANSFER_REQ();
            int inBufSize;
            bool ret = false;

            inBufSize = Marshal.SizeOf(preq);
            Byte[] sendbuf = new Byte[inBufSize];

            //send data sets
            preq.Id = (ushort)SEND_CMDID.CMD_PRINT_DATATRANSFER_REQ;	//Setting print data transfer command ID
            // Size covers NumLines and bNextLine (4) plus the data, e.g. 4 + 3600 = 3604. The sum
            // must fit in UInt16.
            preq.Size = (ushort)(inBufSize - Marshal.SizeOf(typeof(COMMONHEADER)) + BufferSize);    //Print data length added
            preq.NumLines = NumLines;									//Set Bufsize(line) 
            preq.bNextLine = bNextLine;                                  //Continuation of print data flag

            unsafe
            {
                fixed (byte* pSend = sendbuf)
                {
                    *(PRINT_DATATRANSFER_REQ*)pSend = preq;
                }
            }     //Print data transfer request

            ret = printdev.SendData(ref sendbuf, (uint)inBufSize);

            if (ret)
            {
                if (b64ByteWriteflg)
                {
                    byte[] buf = new byte[64];
                    // 3600 bytes go out as 56 writes of 64 bytes and one of 16. The counter is an int, so a
                    // 65520-byte chunk (910 rows) ends instead of wrapping past 65535. A failed write
                    // ends the chunk and is returned.
                    for (int i = 0; i < BufferSize && ret; i += 64)
                    {
                        buf = buffer.Skip(i).Take(Math.Min(64,BufferSize - i)).ToArray();
                        ret = printdev.SendData(ref buf, (uint)Math.Min(64, BufferSize - i));
                    }
                }
                else
                {
                    ret = printdev.SendData(ref buffer, BufferSize);
                }
            }

            return ret;
        }

        /// <summary>
        /// Sent after the last copy. The request is the bare header, so Size is 0.
        /// </summary>
        internal static bool Send_PrintEndReq()
        {
            PRINT_END_REQ preq;
            preq = new PRINT_END_REQ();
            int inBufSize = System.Runtime.InteropServices.Marshal.SizeOf(preq);
            Byte[] sendbuf = new Byte[inBufSize];

            //create send data
            preq.Id = (ushort)SEND_CMDID.CMD_PRINT_END_REQ;	//Setting print end command ID
            preq.Size = (ushort)(inBufSize - Marshal.SizeOf(typeof(COMMONHEADER)));    //Size excluding itself

            unsafe
            {
                fixed (byte* pSend = sendbuf)
                {
                    *(PRINT_END_REQ*)pSend = preq;
                }
            }                                                   //Print end request

            return printdev.SendData(ref sendbuf, (UInt32)inBufSize);
        }

        /// <summary>
        /// Bare header, Size 0.
        /// </summary>
        internal static bool Send_PrintAbortReq()
        {
            PRINT_ABORT_REQ preq;
            preq = new PRINT_ABORT_REQ();
            int inBufSize = System.Runtime.InteropServices.Marshal.SizeOf(preq);
            Byte[] sendbuf = new Byte[inBufSize];

            //create send data
            preq.Id = (ushort)SEND_CMDID.CMD_PRINT_ABORT_REQ;	//Setting print abort command ID
            preq.Size = (ushort)(inBufSize - Marshal.SizeOf(typeof(COMMONHEADER)));    //Size excluding itself

            unsafe
            {
                fixed (byte* pSend = sendbuf)
                {
                    *(PRINT_ABORT_REQ*)pSend = preq;
                }
            }                                                   //print abort request

            return printdev.SendData(ref sendbuf, (uint)inBufSize);
        }

        /// <summary>
        /// Bare header, Size 0. Its response may also send the print start request or the next
        /// chunk; see Receive_StatustRsp.
        /// </summary>
        internal static bool Send_StatusReq()
        {
            STATUS_REQ preq;
            preq = new STATUS_REQ();
            int inBufSize = System.Runtime.InteropServices.Marshal.SizeOf(preq);
            Byte[] sendbuf = new Byte[inBufSize];

            //create send data
            preq.Id = (ushort)SEND_CMDID.CMD_STATUS_REQ;	//Setting status command ID
            preq.Size = (ushort)(inBufSize - Marshal.SizeOf(typeof(COMMONHEADER)));    //Size excluding itself

            unsafe
            {
                fixed (byte* pSend = sendbuf)
                {
                    *(STATUS_REQ*)pSend = preq;
                }
            }                                                   //status request

            return printdev.SendData(ref sendbuf, (uint)inBufSize);
        }




        internal static void FreeDriver()
        {
            printdev.CloseUSBDevice();
        }

        /// <summary>
        /// Stores the version only on NORMAL, closes the USB device in either case, and always
        /// returns false.
        /// </summary>
        internal static bool Receive_ModeRestRsp(Byte[] buffer, uint bytesRead)
        {
            bool ret = false;

            IntPtr ipBuf;
            MODE_RESET_RSP resp;

            unsafe
            {
                fixed (byte* pRecieve = buffer)
                {
                    ipBuf = new IntPtr(pRecieve);
                    resp = (MODE_RESET_RSP)Marshal.PtrToStructure(ipBuf, typeof(MODE_RESET_RSP));
                }
            }

            if (resp.Result == (uint)CMD_RESULT.NORMAL)
            {
                Ver = resp;
            }

            printdev.CloseUSBDevice();

            return ret;
        }

        /// <summary>
        /// On NORMAL the first chunk is sent at once. Otherwise the job ends and the device is
        /// closed.
        /// </summary>
        internal static bool Receive_PrintStartRsp(byte[] buffer, uint bytesRead)
        {
            bool ret = false;

            IntPtr ipBuf;
            PRINT_START_RSP resp;

            unsafe
            {
                fixed (byte* pRecieve = buffer)
                {
                    ipBuf = new IntPtr(pRecieve);
                    resp = (PRINT_START_RSP)Marshal.PtrToStructure(ipBuf, typeof(PRINT_START_RSP));
                }
            }

            if (resp.Result == (uint)CMD_RESULT.NORMAL)
            {
                InternalStatus.bPrinting = true;   //Print Start
                ret = PrintDataTransfer();          //Starting data transfer from the first
            }
            else
            {
                InternalStatus.bPrinting = false;  //Print Abort

                FreeDriver();
            }

            return ret;
        }

        /// <summary>
        /// Progress counts only acknowledged chunks. On error the stop flag is set and a status
        /// request sent. The abort goes out from the PrintDataTransfer call that the status
        /// response makes for a stop, with or without bWatchStatus.
        /// </summary>
        internal static bool Receive_PrintDataTransferRsp(byte[] buffer, uint bytesRead)
        {
            bool ret = false;

            IntPtr ipBuf;
            PRINT_DATATRANSFER_RSP resp;

            unsafe
            {
                fixed (byte* pRecieve = buffer)
                {
                    ipBuf = new IntPtr(pRecieve);
                    resp = (PRINT_DATATRANSFER_RSP)Marshal.PtrToStructure(ipBuf, typeof(PRINT_DATATRANSFER_RSP));
                }
            }

            if (resp.Result == (uint)CMD_RESULT.NORMAL)
            {
                InternalStatus.TransferedLines += InternalStatus.Lines;

                if(bWatchStatus)
                {
                    //status check
                    ret = Send_StatusReq();
                }
                else
                {
                    ret = PrintDataTransfer();		//Print data transfer continues
                }

            }
            else
            {
                bStopPrintflg = true;               //request transfer stop process

                //status check
                ret = Send_StatusReq();
            }

            return ret;
        }

        /// <summary>
        /// Ends the job and closes the device whatever Result holds.
        /// </summary>
        internal static bool Receive_PrintEndRsp(byte[] buffer, uint bytesRead)
        {
            bool ret = false;

            IntPtr ipBuf;
            PRINT_END_RSP resp;

            unsafe
            {
                fixed (byte* pRecieve = buffer)
                {
                    ipBuf = new IntPtr(pRecieve);
                    resp = (PRINT_END_RSP)Marshal.PtrToStructure(ipBuf, typeof(PRINT_END_RSP));
                }
            }

            InternalStatus.bPrinting = false;

            FreeDriver();

            return ret;
        }

        /// <summary>
        /// Clears bPrinting whatever Result holds. The device is left open here.
        /// </summary>
        internal static bool Receive_PrintAbortRsp(byte[] buffer, uint bytesRead)
        {
            bool ret = false;

            IntPtr ipBuf;
            PRINT_ABORT_RSP resp;

            unsafe
            {
                fixed (byte* pRecieve = buffer)
                {
                    ipBuf = new IntPtr(pRecieve);
                    resp = (PRINT_ABORT_RSP)Marshal.PtrToStructure(ipBuf, typeof(PRINT_ABORT_RSP));
                }
            }

            InternalStatus.bPrinting = false;

            return ret;
        }

        /// <summary>
        /// Any status response while bStartPrintflg is false sends the start request from startreq.
        /// With a job running, in watch mode or once a stop is requested, it calls PrintDataTransfer
        /// instead: the next chunk or the abort.
        /// </summary>
        internal static bool Receive_StatustRsp(byte[] buffer, uint bytesRead)
        {
            bool ret = false;

            IntPtr ipBuf;
            STATUS_RSP resp;

            unsafe
            {
                fixed (byte* pRecieve = buffer)
                {
                    ipBuf = new IntPtr(pRecieve);
                    resp = (STATUS_RSP)Marshal.PtrToStructure(ipBuf, typeof(STATUS_RSP));
                }
            }

            InternalStatus.bEnabele = true;
            SetInternalStatus(resp);


            if (!(bStartPrintflg))
            {
                // Set before sending, so a failed start request is not repeated by later status
                // responses.
                bStartPrintflg = true;
                //Print start command sent when printer printing state is "ready"
                ret = Send_PrintStartReq(startreq.PrintEnergy, startreq.Tempfactor, startreq.MaxDot, startreq.Width, startreq.Height, startreq.MotorCurrent, startreq.PrintEnergy2, startreq.Tempfactor2, startreq.Roller);
            }
            else if ((bWatchStatus != false || bStopPrintflg)
             && InternalStatus.bPrinting == true)
            {
                ret = PrintDataTransfer();      //Continuing Data transfer
            }
            return ret;
        }

        private static void SetInternalStatus(STATUS_RSP rsp)
        {
            InternalStatus.Status = rsp.Status;
            InternalStatus.Cover = rsp.Cover;
            InternalStatus.Paper = rsp.Paper;
            InternalStatus.Overheat = rsp.Overheat;
            InternalStatus.PowerSupply = rsp.PowerSupply;
            InternalStatus.TempInfo = rsp.TempInfo;


        }

        /// <summary>
        /// Returns a copy of the struct; changes made to it do not reach PrintClass.
        /// </summary>
        internal static INTERNALSTATUS GetInternalStatus
        {
            get { return InternalStatus; }
        }

        /// <summary>
        /// Entry point for every packet read from the printer. The first 4 bytes choose the
        /// handler, and each handler returns whether it sent a follow-up command.
        /// </summary>
        internal static bool Receive_CommonRsp(byte[] buffer, uint bytesRead)
        {
            bool ret = false;
            IntPtr ipBuf;
            COMMONHEADER resp;

            unsafe
            {
                fixed (byte* pReceive = buffer)
                {
                    ipBuf = new IntPtr(pReceive);
                    // Read while the buffer is pinned, as in every Receive_ handler.
                    resp = (COMMONHEADER)Marshal.PtrToStructure(ipBuf, typeof(COMMONHEADER));
                }
            }

            switch (resp.Id)
            {
                case (UInt16)RECEIVE_CMDID.CMD_MODE_RESET_RSP:
                    ret = Receive_ModeRestRsp(buffer, bytesRead);
                    break;
                case (UInt16)RECEIVE_CMDID.CMD_PRINT_START_RSP:
                    ret = Receive_PrintStartRsp(buffer, bytesRead);
                    break;
                case (UInt16)RECEIVE_CMDID.CMD_PRINT_DATATRANSFER_RSP:
                    ret = Receive_PrintDataTransferRsp(buffer, bytesRead);
                    break;
                case (UInt16)RECEIVE_CMDID.CMD_PRINT_END_RSP:
                    ret = Receive_PrintEndRsp(buffer, bytesRead);
                    break;
                case (UInt16)RECEIVE_CMDID.CMD_PRINT_ABORT_RSP:
                    ret = Receive_PrintAbortRsp(buffer, bytesRead);
                    break;
                case (UInt16)RECEIVE_CMDID.CMD_STATUS_RSP:
                    ret = Receive_StatustRsp(buffer, bytesRead);
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Only sets the flag. The abort goes out from the next PrintDataTransfer call, so a chunk
        /// already sent still gets its response first.
        /// </summary>
        internal static void PrintStop()
        {
            bStopPrintflg = true;
        }

        /// <summary>
        /// Clears the job state without sending anything to the printer. With bStartPrintflg
        /// cleared, the next status response sends the start request from startreq.
        /// </summary>
        internal static void PrintAbortReset()
        {
            //UI側での印刷停止用にクリアを行う
            //Send Image info reset
            ImgTransInfo.Height = 0;
            ImgTransInfo.Copies = 0;
            ImgTransInfo.Lines = 0;
            ImgTransInfo.TransBuff = null;
            ImgTransInfo.Stride = 0;
            ImgTransInfo.TransferedCopies = 0;
            ImgTransInfo.TransferedLines = 0;
            ImgTransInfo.TransferedSpaceLines = 0;

            //Internal info rest
            InternalStatus.bPrinting = false;
            InternalStatus.TotalLines = 0;
            InternalStatus.TransferedLines = 0;

            bStartPrintflg = false;
            bStopPrintflg = false;
        }

        internal static bool SetWatchStatus
        {
            set { bWatchStatus = value; }
        }

        /// <summary>
        /// False sends each chunk in one write instead of 64-byte pieces.
        /// </summary>
        internal static bool Debug_SetWriteMode
        {
            set { b64ByteWriteflg = value; }
        }
    }
}
