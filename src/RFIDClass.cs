using System;
using System.Runtime.InteropServices;


namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>
    /// Wraps the reader driver's exported functions and keeps the last driver state in public
    /// fields. Every method stores the driver's return code in Result, where 0 means success and
    /// 0xFF is returned when the port is not open.
    /// </summary>
    public class RFIDClass
    {        
        #region Constants

        /// <summary>
        /// Name of the driver DLL containing all relevant functions called
        /// within this HF RFID demo
        /// </summary>
        private const string DLL_NAME = "IIDDRV30_PRO.DLL";

        /// <summary>
        /// This enumartion type contains thbe relevant IndID-8 driver's
        /// RFID system masks
        /// </summary>
        public enum DriverRFIDSystems
        {
            GROUP_ISO15693           = 0x00000001,   // ISO 15693
            GROUP_IIDL               = 0x00000002,   // my-d(tm) RO64 / my-d(tm) RO256
            GROUP_IIDD               = 0x00000004,   // my-d(tm) move / my-d(tm) VCD
            GROUP_IIDG               = 0x00000008,   // my-d(tm) wave
            GROUP_64BITRO            = 0x00000010,   // Philips 64 bit RO Tag HT1
            GROUP_ICODEUID           = 0x00000020,   // I-CODE UID
            GROUP_ICODE1             = 0x00000040,   // I-CODE 1
            GROUP_LEGICUID           = 0x00000080,   // LEGIC prime
            GROUP_MIFAREUL           = 0x00000100,   // MIFARE Ultralight
            GROUP_IIDK               = 0x00000200,   // my-d(tm) proxmarck
            GROUP_PICOTAG            = 0x00000800,   // PicoTag
            GROUP_LEGICFS            = 0x40000000,   // LEGIC advant

            /// <summary>
            /// 0xFF covers the bits from ISO 15693 up to LEGIC prime. MIFARE Ultralight (0x100) and
            /// above, including LEGIC advant, are outside this default.
            /// </summary>
            DEFAULT                  = 0x000000FF    // Standard: all, but LEGIC advant
        };

        #endregion

        #region Global Variables

        public bool Lock = false;

        /// <summary>
        /// Variable that cold contain the driver's PC's 
        /// comet port identity (e.g. COM1:)
        /// </summary>
        public string   PortName = "COM1:";

        /// <summary>
        /// Contains the state of the serial communication 
        /// port: 0 -> closed, 1 -> open
        /// </summary>
        public int      Port_Initialized;

        /// <summary>
        /// Contains the state of the reader that shoukd be connected to 
        /// the communication port: 0 -> not or connected in terms
        /// that the driver detected some reeader response.
        /// </summary>
        public int      Reader_Connected;

        /// <summary>
        /// Contains the PCB Id of the connected reader
        /// </summary>
        public int      Reader_Id;

        /// <summary>
        /// Contains the error code of the called drivers's function
        /// </summary>
        public byte     Result;
        
        /// <summary>
        /// Contains the serial number of the tag read by the last 
        /// c_identify() function
        /// </summary>
        public byte[]   Identifier;

        /// <summary>
        /// Contains the last bytes read out from the reader
        /// </summary>
        public byte[]   Read_Array;

        /// <summary>
        /// Contains the bytes that shall be written to the tag
        /// </summary>
        public byte[]   Write_Array;

        /// <summary>
        /// Contains a parameter that shoul be of something like mask that
        /// spedifies the RFID system that has to be processed by the driver
        /// </summary> 
        public int      DriverSystemMask;

        /// <summary>
        /// Contains the driver's internal timeout that should be set
        /// to a value without problems -> 500 ms
        /// </summary>
        public int      DriverTimeOut;

        /// <summary>
        /// Address (block) for read/write accesses
        /// </summary>
        public int      Address;

        /// <summary>
        /// Path of the driver DLL file (DLL_NAME)
        /// </summary>
        public string   DriverName;

        /// <summary>
        /// Main version number of the driver DLL file (DLL_NAME)
        /// </summary>
        public int      Version_Main_Driver_Engine;

        /// <summary>
        /// Sub version number of the driver DLL file (DLL_NAME)
        /// </summary>
        public int      Version_Sub_Driver_Engine;

        /// <summary>
        /// Tagtype ID detectet by last c_identify function on ISO 14443 type tags
        /// </summary>
        public int      TagType;

        /// <summary>
        /// Tagsystem, detected on last c_identify function on ISO14443
        /// </summary>
        public int      TagSystem;

        /// <summary>
        /// Maximum Blocknumber of identified tag on ISO14444 tags
        /// </summary>
        public int      TagMaxLength;

        /// <summary>
        /// Extra Parameter of identifed tag on ISO14448 tags
        /// </summary>
        public int      TagxTraParam;

        #endregion

        #region Private Variables

        /// <summary>
        /// internal Counter for use in some for-loops
        /// </summary>
        private int     i;
        
        /// <summary>
        /// Contains the driver's internal handle to the input port 
        /// c_get_port_state() and c_get_handle() return back if necessary
        /// </summary>
        private UIntPtr Port_Handle;

        /// <summary>
        /// Type of the communication port used to communicate with
        /// the reader: RS232_TYPE (1) or RS485_TYPE (0)
        /// </summary>
        public byte     PortType;

        /// <summary>
        /// Contains the interface type, e.g. 1356 for 13.56 MHz
        /// </summary>
        public int      InterfaceType;

        /// <summary>
        /// Contains one of those protocols specified in the drivers header file
        /// PROTOCOL_TYPE_ISO 14443 A  = 1
        /// PROTOCOL_TYPE_ISO 14443 B  = 2
        /// PROTOCOL_TYPE_ISO 15693    = 3
        /// PROTOCOL_TYPE_ISO 18000    = 4
        /// PROTOCOL_TYPE_FeliCa       = 5
        /// PROTOCOL_TYPE_ISO 14443 BI = 6
        /// PROTOCOL_TYPE_UNDEFINED    = 255
        /// </summary>
        public int      ProtocolType;


        #endregion

        #region Sample Implementations

        /// <summary>
        /// The driver keeps one connection of its own, so these calls act on that shared connection
        /// and not on an instance of this class.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_initialize();

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_terminate();

        /// <summary>
        /// Data receives a length byte followed by that many serial number bytes. Reader_Identify
        /// and UIDText both rely on this layout.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_identify(Byte[] Data);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_readbytes(Byte[] Identifier, int from, int length, Byte[] Data);

        /// <summary>
        /// The identifier passed here is the bare serial number, without the leading length byte.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_writebytes(Byte[] Identifier, int from, int length, Byte[] Data, bool locked);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern UIntPtr c_get_port_state(UIntPtr ActualPort);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern UIntPtr c_get_handle();

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_get_driver_version(ref int ver_main, ref int ver_sub);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_read_reader_id(ref int reader_id, Byte[] Data);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_set_port_type(Byte PortType, string PortName);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_set_protocol_type(int protocol);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_get_protocol_type();

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_set_transponder_page(int page);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_set_system_mask(int newmask);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern int c_get_system_mask();

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_set_timeout(int newtimeout);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern int c_get_timeout();

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_set_interface_type(int frequency);

        /// <summary>
        /// This call is not used in this class.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        // Note, for this function f=85kHz
        private static extern byte c_get_temperature(ref float TELID_Temperature, Byte[] Data);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte c_get_transponder_parameters(
            ref int tagtype,
            ref int pmaxlength,
            ref int tagsystem,
            ref int pxtraparam,       
            Byte[] Data);

        //Mifare Ultralight functions:
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte mifare_ul_c_read_uid(UIntPtr handle, Byte[] Data);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte mifare_ul_c_read_block_16(UIntPtr handle, int BlockAddres, byte param, Byte[] ByteArray);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte iso14443a_read_transparent(UIntPtr handle, uint DriverParam, uint StdParam, byte BlockNr, Byte[] Data);

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        private static extern byte iso14443a_write_transparent(UIntPtr handle, uint DriverParam, uint StdParam, byte BlockNr, Byte[] Data);
        #endregion

        #region Constructor

        /// <summary>
        /// No driver connection is opened here. Call Reader_OpenInterface to open one.
        /// </summary>
        public RFIDClass()
        {
            // Initialize Reader_State
            Port_Initialized = 0;
            Reader_Connected = 0;
            Reader_Id = 0; 
           
            // Internal parameters           
            Result = 255;
            Address = 0;
            i = 0;
            Port_Handle = UIntPtr.Zero;
            
            PortType = 0x00;    // RS 232
                                // RS 485_TYPE = 0x01
            InterfaceType = 1356;
            ProtocolType = 3;   // PRTOCOL_TYPE_ISO15693 = 3  


            //Some fixed driver settings
            DriverName = DLL_NAME; // e.g. path of most current production file version            

            // Mask and timeout are read back from the driver, so a later Driver_SetParameters call
            // with no changes writes the current values back.
            DriverSystemMask = c_get_system_mask();
            DriverTimeOut = c_get_timeout();

            // This buffer holds a length byte plus up to 32 serial number bytes, so a serial
            // number longer than 32 bytes would overflow it in Reader_Identify.
            Identifier = new Byte[33];
            // Buffers are allocated once and reused. The driver writes into them without being
            // told their size, so they must stay at least as large as any reply.
            Read_Array = new Byte[2303];
            Write_Array = new Byte[2303];

            //Driver instance
            Version_Main_Driver_Engine = 0;
            Version_Sub_Driver_Engine = 0;

        }       // Class Constructor without any Parameters Sub New()

        #endregion


        #region Properties

        /// <summary>
        /// Formats the serial number as two-digit uppercase hex pairs separated by spaces, starting
        /// after the length byte. For example, length 3 with bytes 4, 0xA1 and 0x0F gives "04 A1
        /// 0F". If the length byte is 0, the result is an empty string.
        /// </summary>
        public string UIDText
        {
            get
            {
                string tmp = "";
                string tmp2 = "";

                // The loop runs to the length byte inclusive, because the data starts at index 1.
                for (int i = 1; i <= Identifier[0]; i++)
                {
                    tmp2 = Identifier[i].ToString("X");
                    if (tmp2.Length < 2)
                        tmp2 = "0" + tmp2;
                    tmp += tmp2;
                    if (i < Identifier[0])
                        tmp += " ";
                }
                return tmp;
            }
        }
        #endregion
        #region Common RFID Functions

        /// <summary>
        /// GetState() Function tweaked, to work also when something 
        /// went wrong during OpenInterface() time.
        /// </summary>
        public void Reader_GetState()
        {
            // Reply buffer for c_read_reader_id.
            byte[] Data = new byte[9];

            // 0.93.0002 - C/Sharp - handle fix
            Port_Handle = c_get_port_state(Port_Handle);

            // A zero handle means the driver has no port open, so the reader state is not queried
            // and stays as it was.
            if (Port_Handle == UIntPtr.Zero)  // null or 0
            {
                Port_Initialized = 0;
            }
            else
            {
                Port_Initialized = 1;
                // If the reader does not answer, it is reported as not connected even though the
                // port is open.
                Reader_Connected = 0;   // At first we are expecting the worst case
                Result = c_read_reader_id(ref Reader_Id, Data);
                if (Result == 0)
                    Reader_Connected = 1;
            }
        }// Subroutine Reader_GetState()


        /// <summary>
        ///      public void Reader_OpenInterface() 
        /// ------------------------------------------------
        /// - Needs to know something about the reader's  
        ///   communication port type public properties 
        ///       - PortType: [SERIAL|USB]
        ///       - PortName: 
        /// - and furthermore needs to be updated with some further 
        ///   properties like..
        ///       - InterfaceType:   e.g. RF frequency
        ///       - Protocol:        RFID protocol like ISO15693
        /// - This function also initialized the driver instance
        /// </summary>
        /// <returns>Nothing</returns>
        public void Reader_OpenInterface()
        {
            byte[] Data = new byte[9];

            // Interface type, port type and protocol must be set before c_initialize, because
            // initialization uses them. Only the result of c_initialize decides success, because
            // each call overwrites Result.
            Result = c_get_driver_version(ref Version_Main_Driver_Engine, ref Version_Sub_Driver_Engine);

            // Depending on the properties setup set up here
            //     public byte     PortType;
            //     public int      InterfaceType;
            //     public int      ProtocolType;
            Result = c_set_interface_type(InterfaceType);           
            Result = c_set_port_type(PortType, PortName);
            Result = c_set_protocol_type(ProtocolType);

            Result = c_initialize();

            if (Result != 0)
            {
                Port_Initialized = 0;
            }
            else
            {
                // This gives the reader time after the port opens, before it is first asked for
                // its id.
                System.Threading.Thread.Sleep(200);

                Port_Initialized = 1;

                // The handle is stored for the calls that pass it explicitly.
                Port_Handle = c_get_handle();

                Reader_Connected = 0;
                Result = c_read_reader_id(ref Reader_Id, Data);

                if (Result == 0)
                    Reader_Connected = 1;
            }

        }// Subroutine Reader_OpenInterface()



        /// <summary>
        /// CloseInterface() Function tweaked, to reset Port_Initialized variable
        /// </summary>
        public void Reader_CloseInterface()
        {
            // Port_Initialized is cleared even if termination fails. Reader_Connected and
            // Port_Handle keep their old values.
            Result = c_terminate();
            Port_Initialized = 0;
        } // c_terminate()


        /// <summary>
        /// Reader_ReadId()
        /// </summary>
        public int Reader_ReadId()
        {
            // Returns 0xFF when the port is closed. Otherwise it returns the driver result, with
            // Reader_Id updated on success.
            if (Port_Initialized == 0)
                return 0xFF;
            else
            {
                Byte[] Data = new Byte[9];
                Result = c_read_reader_id(ref Reader_Id, Data);
            }
            return Result;
        }// Sub Reader_ReadId()



        /// <summary>
        /// ReadISO14443Block16()
        /// </summary>
        public int Reader_ReadISO14443Block16(int BlockAddress)
        {
            // 0.93.0002 - C/Sharp - handle fix
            Port_Handle = c_get_handle();
            // The handle is fetched again before each call, so the check reflects the port the
            // driver currently has open.
            if (Port_Handle != UIntPtr.Zero)
            {
                if (Port_Initialized == 0)
                    return 0xFF;
                else
                {
                    // The argument 1 is passed as given to the driver. The block is read into
                    // Read_Array.
                    Result = mifare_ul_c_read_block_16(Port_Handle, BlockAddress, 1, Read_Array);
                }
                return Result;
            }
            else
                return 0xFF;

        } // end Reader ReadISO14443Block16()



        /// <summary>
        /// This needs a prior successful Reader_Identify, because the serial number is taken from
        /// Identifier. The bytes read go into Read_Array.
        /// </summary>
        public int Reader_ReadBytes(int from, int Length)
        {
            // 0.93.0002 - C/Sharp - handle fix
            Port_Handle = c_get_port_state(Port_Handle);

            if (Port_Handle != UIntPtr.Zero)
            {
                if (Port_Initialized == 0)
                    return 0xFF;
                else
                {
                    // The length byte is removed so that the driver receives only the serial
                    // number bytes.
                    Byte[] dest = new Byte[Identifier[0]];

                    for (int j = 0; j < dest.Length; j++)
                    {
                        dest[j] = Identifier[j + 1];
                    }

                    Result = c_readbytes(dest, from, Length, Read_Array);
                }

                return Result;
            }
            else
                return 0xFF;
        }      // Sub Reader_ReadBytes(int from, int length)



        /// <summary>
        /// On success this replaces Identifier with the new tag's length-prefixed serial number. On
        /// failure, Identifier keeps the previous tag.
        /// </summary>
        public int Reader_Identify()
        {
            if (Port_Initialized == 0)
                return 0xFF;
            else
            {
                // Read_Array is used as the reply buffer, so earlier read data is overwritten.
                Result = c_identify(Read_Array);

                if (Result == 0) // Tag found
                {
                    // Clearing the old bytes first means a shorter serial number leaves no stale
                    // bytes behind.
                    for (i = 0; i < Identifier.Length; i++)
                        Identifier[i] = 0;

                    // This copies the length byte and the serial number, which is Read_Array[0] +
                    // 1 bytes in total.
                    for (i = 0; i <= Read_Array[0]; i++)
                        Identifier[i] = Read_Array[i];

                    // Write_Array is used as scratch space here, so any data prepared for writing
                    // must be filled in again after identifying a tag. The return value of this
                    // call is ignored.
                    c_get_transponder_parameters(ref TagType, ref TagMaxLength, ref TagSystem, ref TagxTraParam, Write_Array);

                }
                return Result;
            }

        }     // Sub Reader_Identifiy()



        /// <summary>
        /// Writes Length bytes from Write_Array starting at address 0, to the tag last found by
        /// Reader_Identify. The Address field is not used.
        /// </summary>
        public int Reader_WriteBytes(int Length)
        {
            // 0.93.0002 - C/Sharp - handle fix
            Port_Handle = c_get_handle();
            if (Port_Handle != UIntPtr.Zero)
            {

                if (Port_Initialized == 0)
                    return 0xFF;
                else
                {
                    Byte[] dest = new Byte[Identifier[0]];

                    for (int j = 0; j < dest.Length; j++)
                    {
                        dest[j] = Identifier[j + 1];
                    }
                    Result = c_writebytes(dest, 0, Length, Write_Array, false);
                }


                return Result;
            }
            else
                return 0xFF;

        } // end Reader WriteBytes()


        /// <summary>
        /// This stops at the first failure, so if the mask is rejected the timeout is left
        /// unchanged.
        /// </summary>
        public int Driver_SetParameters()
        {
            Result = c_set_system_mask(DriverSystemMask);
            if (Result != 0)
                return Result;

            Result = c_set_timeout(DriverTimeOut);

            return Result;
        }

        #endregion
    }  // public class RFIDClass 
}  // Namespace SampleApp_NFC_melsaRel_VS2010
