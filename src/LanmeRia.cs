using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace LanmeRia
{

    /// <summary>
    /// The RDT Command class encapsulates the commands set with the RDT interface.  It includes methods that build the RDT command packet and transmits it accross a particular network interface.
    /// </summary>
    public class NetFTRDTCommand
    {
        
        /// <summary>
        /// Commands always go to this fixed port on the device, whatever local port the UdpClient
        /// is bound to.
        /// </summary>
        private const int COMMAND_PORT = 49152;
            //!< Port number to send commands
        private const int COMMAND_DGRAM_LENGTH = 8;
            //!< The consistant length of each command datagram, in bytes
        private const ushort HEADER = 0x1234;
            //!< Constant value for use in all commands

        private CommandMode m_cmCommand;
            //!< On construction, the CommandMode that was passed in
        private uint m_ui32Count;
            //!< On construction, the count that was passed in

        /// <summary>
        /// The CommandMode is an enumerated type that contains constants defined for all RDT command enumerations.
        /// </summary>
        /// <remarks>See Chapter 5.2 of reference manual for more detailed definitions</remarks>
        public enum CommandMode { //Depending on which command mode requests the following
            STOP = 0,                          //!< Stop sampling, and for multi-unit setups, stop getting data from this unit
		    SLOW = 1,                          //!< Stream data async at 125 Hz
		    FAST = 2,                          //!< Stream data async at 1000 Hz
		    BUFFERED = 3,                      //!< Stream data synch
		    BIAS = 0x42,
        };
        
        /// <summary>
        /// Normal constructor
        /// </summary>
        /// <remarks>The methods of the constructed NetFTRDTCommand are basic accessors to the properties of the command</remarks>
        /// <param name="cm">The CommandMode for this command.</param>
        /// <param name="ui32Count">The count for this command.  What this count represents depends on the command, see the reference manual</param>
        public NetFTRDTCommand(CommandMode cm, uint ui32Count)
        {
            m_cmCommand = cm;
            m_ui32Count = ui32Count;
        }

        /// <summary>
        /// Returns the CommandMode of this command.
        /// </summary>
        public CommandMode Command
        {
            get
            {
                return m_cmCommand;
            }
        }
        
        /// <summary>
        /// Returns the Count of this command.
        /// </summary>
        public uint Count
        {
            get
            {
                return m_ui32Count;
            }
        }

        /// <summary>
        /// Sends this command out over the given  UDP client.
        /// </summary>
        /// <remarks>This causes an exception to be thrown if the number of bytes sent is not precisely the size of the command datagram.</remarks>
        /// <param name="udpc">The UDP client to send the command.  This will send over any network available to the UDP client.</param>
        /// <param name="ipaNetFT">The IP Address this command will be sent to (that of the NetFT device).</param>
        public void sendCommandToNetFT(UdpClient udpc, IPAddress ipaNetFT)
        {
            IPEndPoint ep = new IPEndPoint(ipaNetFT, COMMAND_PORT);
            // UDP sends the whole datagram or none of it, so any count other than 8 is treated as
            // a failure.
            int success = udpc.Send(getDatagram(), COMMAND_DGRAM_LENGTH, ep);
            if(COMMAND_DGRAM_LENGTH != success)
            {
                throw new Exception("Error sending RDT command, expected " + COMMAND_DGRAM_LENGTH.ToString() + " bytes sent, indicated " + success.ToString() + " instead.");
            }
        }

        /// <summary>
        /// The datagram is 8 bytes, all big-endian: bytes 0-1 hold HEADER, bytes 2-3 the command as
        /// a 16-bit value and bytes 4-7 the count. For example, FAST with a count of 10 gives 12 34
        /// 00 02 00 00 00 0A.
        /// </summary>
        private byte[] getDatagram()
        {
            // Every CommandMode value fits in 16 bits, so the narrowing cast keeps the whole
            // value, and the field is two bytes wide.
            byte[] abSendBytes = new byte[COMMAND_DGRAM_LENGTH];
            getNetworkOrder(BitConverter.GetBytes(HEADER)).CopyTo(abSendBytes,0);
            getNetworkOrder(BitConverter.GetBytes((ushort) m_cmCommand)).CopyTo(abSendBytes,2);
            getNetworkOrder(BitConverter.GetBytes(m_ui32Count)).CopyTo(abSendBytes,4);
            return abSendBytes;
        }

        /// <summary>
        /// This reverses the array in place and returns the same array. That is safe here only
        /// because every caller passes a fresh array from BitConverter.GetBytes.
        /// </summary>
        private byte[] getNetworkOrder(byte[] abSource)
        {
            if(BitConverter.IsLittleEndian)
                Array.Reverse(abSource);	//Just reverse if this is a little endian machine
        return abSource;
        }

    }

    /// <summary>
    /// The NetFTRDTData encapsulates a response to request for RDT data.  It can contain one or more samples.
    /// </summary>
    public class NetFTRDTData
    {
        private uint m_ui32RDTSequence;
            //!< On construction, the RDT Sequence that came back from NetFT
        private uint m_ui32FTSequence;
            //!< On construction, the FT Sequence that came back from NetFT
        private uint m_ui32Status;
            //!< On construction, the Status that came back from NetFT
        private int[] m_ai32Readings;
            //!< On construction, the Readings that came back from NetFT

        private NetFTRDTData(uint ui32RDTSequence, uint ui32FTSequence, uint ui32Status, int[] ai32Readings)
        {
            m_ui32RDTSequence = ui32RDTSequence;
            m_ui32FTSequence = ui32FTSequence;
            m_ui32Status = ui32Status;
            m_ai32Readings = ai32Readings;
        }

        /// @name Accessors
        /// These methods are basic accessor methods for the properties of a NetFT RDT Response.  They follow the definition in Chapter 5.3 of the reference manual.
        /// @{ 

        /// <summary>
        /// Returns the RDT Sequence from this NetFT data record.
        /// </summary>
        public uint RDTSequence
        {
            get
            {
                return m_ui32RDTSequence;
            }
        }

        /// <summary>
        /// Returns the FT Sequence from this NetFT data record.
        /// </summary>
        public uint FTSequence
        {
            get
            {
                return m_ui32FTSequence;
            }
        }

        /// <summary>
        /// Returns the Status from the record.
        /// </summary>
        public uint Status
        {
            get
            {
                return m_ui32Status;
            }
        }

        /// <summary>
        /// Returns the force/torque sensor reads.
        /// </summary>
        public int[] Readings
        {
            get
            {
                return m_ai32Readings;
            }
        }


        /// @}

        #region Private Static Methods
        //The following methods are used internally for dealing with RDT system calls.

        //receiveBuffered() is used to receive buffered data and construct individual data records.  Returns the data received in RDT buffered mode.
        internal static NetFTRDTData[] receiveBuffered(UdpClient udpc)
        {
            int i;
            int j = 0;
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            byte[] abResponse = udpc.Receive(ref ep);
            // Each record is RDT_RESPONSE_LEN (36) bytes, so a 108-byte packet yields 3 records. A
            // trailing partial record is dropped, from the array size by integer division and from
            // the loop below by its bound.
            NetFTRDTData[] nffResult = new NetFTRDTData[abResponse.Length / RDT_RESPONSE_LEN];
            // The step matches the record size, so each pass hands createRecordFromDatagram the
            // offset of one record: 0, 36, 72 and so on.
            for (i = 0; i + RDT_RESPONSE_LEN <= abResponse.Length; i += RDT_RESPONSE_LEN )
            {
                nffResult[j] = createRecordFromDatagram(abResponse, i);
                j++;
            }
            return nffResult;
            
        }

        //This helper method constructs a record, used when receiving data buffered.
        private static NetFTRDTData createRecordFromDatagram(byte[] abDatagram, int iStartIndex )
        {
            int[] ai32Readings = new int[6];	//Array of the 32 bit integer counts
            int i;
            int j = 0;
            // The six readings are 4-byte big-endian values at record bytes 12 to 35, in order; i
            // runs 0, 4, ..., 20 while j runs 0 to 5.
            for (i = 0; i < 24; i+=4) //iterate over each force/torque data field
            {
                //Convert the 4 bytes of data to a 32-bit integer.  BitConverter is little endian, so need to reverse bytes if this machine is little endian
                ai32Readings[j] = BitConverter.ToInt32(networkToHostOrderSubArray(abDatagram, iStartIndex+12+i, 4), 0);	
                j++;
            }
            
            //Return a new NetFTData that encapsulates the read data.
            return new NetFTRDTData(BitConverter.ToUInt32(networkToHostOrderSubArray(abDatagram, iStartIndex, 4), 0),
                                    BitConverter.ToUInt32(networkToHostOrderSubArray(abDatagram, iStartIndex+4, 4), 0),
                                    BitConverter.ToUInt32(networkToHostOrderSubArray(abDatagram, iStartIndex+8, 4), 0),
                                    ai32Readings);
        }


        //NetFT Receives a response to the data request
        internal static NetFTRDTData receive( UdpClient udpc) //Listens for the response and deals with parsing its format
        {
            int i;
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            // This reads only the first 36 bytes of whatever datagram arrives, so a buffered
            // packet handed to this method yields just its first sample. A packet shorter than 36
            // bytes makes the copy below throw IndexOutOfRangeException.
            byte[] abResponse = udpc.Receive( ref ep);
            int[] ai32Readings = new int[6];	//Array of the 32 bit integer counts
            for (i = 0; i < 6; i++) //iterate over each force/torque data field
            {
                //Convert the 4 bytes of data to a 32-bit integer.  BitConverter is little endian, so need to reverse bytes if this machine is little endian
                ai32Readings[i] = BitConverter.ToInt32(networkToHostOrderSubArray(abResponse, 12 + (i * 4), 4), 0);	
            }
            //Return a new NetFTData that encapsulates the read data.
            return new NetFTRDTData(BitConverter.ToUInt32(networkToHostOrderSubArray(abResponse, 0, 4), 0),
                                    BitConverter.ToUInt32(networkToHostOrderSubArray(abResponse, 4, 4), 0),
                                    BitConverter.ToUInt32(networkToHostOrderSubArray(abResponse, 8, 4), 0),
                                    ai32Readings);
        }

        //This method takes a 4 byte subarray and converts it from network byte order to
        //host byte order, which could be any endian.
        private static byte[] networkToHostOrderSubArray(byte[] abSource, int iStart, int iSize)
        {
            // Copying into a fresh array keeps the reverse below from changing the received
            // buffer, which later fields are still read from.
            byte[] abResult = new byte[iSize];
            for (int i = 0; i < iSize; i++)
            {
                abResult[i] = abSource[i + iStart];
            }
            // Wire order is big-endian, so on a little-endian host the bytes are reversed before
            // BitConverter reads them. On a big-endian host they are used as they are.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(abResult);	//Just reverse if this is a little endian machine
            return abResult;
        }

        //! Defines the size of a single RDT data sample.
        public const int RDT_RESPONSE_LEN = 36;

        #endregion
    }

        
    /// <summary>
    /// The newNetFT class extends the NetFT class.  It encapsulates functions for parsing configuration data from the sensor web page( the web page saved by the end to end test).  This is useful for all read* functions in the NetFT class.
    /// </summary>
    public class newNetFT : NetFT //Extends NetFT
    {
        #region Constructors
        /// Constructor: is normal constructor
        /// \param ipAddy The IPAddress of the NetFT device that you want to communciate with.
        //
        //! Constructs this object and stores the IP Address internally.  IP address is used on every network operation.
        public newNetFT(IPAddress ipAddy)
            : base(ipAddy)
        { }
        #endregion
        #region Public Member Variables
        /// <summary>
        /// All read* and get* methods below parse these strings. They stay empty until
        /// readWebPageText loads the matching page, so reading before that fails with a not-found
        /// or parse error.
        /// </summary>
        public string CONFIG_PAGE_TEXT = ""; //Empty string to hold the html code of the Configuration webpage
        public string USER_PAGE_TEXT = ""; //Empty string to hold the html code of the User Application webpage
        public string COMMUNICATION_PAGE_TEXT = ""; //Empty string to hold the html code of the Communications webpage
        public string MONITOR_RELAY_PAGE_TEXT = ""; //Empty string to hold the html code of the monitor conditions webpage
        #endregion
        #region Private Member Functions
        protected string readTextBoxValue(string strPage, string strTextBoxName) //Read value of a text box
        {
            return getTextBoxValue(strPage, strTextBoxName); 
        }

        protected string readWebTableValue(string strPage, string strValueName) //Read value in a table
        {
            return getWebTableValue(strPage, strValueName);
        }

        public void readWebPageText(string strURL, string pageName) //Read html code from webpage at strURL, enter only the end part of the url e.g. "/config.htm"; pageName can be "CONFIG_PAGE_TEXT", "USER_PAGE_TEXT", "COMMUNICATION_PAGE_TEXT", or "MONITOR_RELAY_PAGE_TEXT"
        {
            // WebServerRoot is put in front of strURL, so strURL must be only the path part.
            strURL = WebServerRoot + strURL;
            using HttpWebResponse webResponse = doSensorWebRequest(strURL);
            if (HttpStatusCode.OK != webResponse.StatusCode)
                throw new Exception("Bad response to requesting " + strURL + ": " + webResponse.StatusCode.ToString());
            Stream replyStream = webResponse.GetResponseStream();
            // The page is decoded as ASCII, so any byte above 0x7F comes out as '?' and can never
            // match a field value.
            StreamReader readStream = new StreamReader(replyStream, System.Text.Encoding.ASCII);
            string page = readStream.ReadToEnd();
            webResponse.Close();
            // An unrecognised pageName leaves all four page strings unchanged and raises no error.
            // The page is still fetched and then discarded.
            if (pageName.Equals("CONFIG_PAGE_TEXT"))
                CONFIG_PAGE_TEXT = page;
            else if (pageName.Equals("USER_PAGE_TEXT"))
                USER_PAGE_TEXT = page;
            else if (pageName.Equals("COMMUNICATION_PAGE_TEXT"))
                COMMUNICATION_PAGE_TEXT = page;
            else if (pageName.Equals("MONITOR_RELAY_PAGE_TEXT"))
                MONITOR_RELAY_PAGE_TEXT = page;
            return;
        }

        /// <summary>
        /// Every element must parse as a float under the current culture, or float.Parse throws.
        /// The number of elements read is exactly iNumElements.
        /// </summary>
        protected float[] readFloatTextBoxVector(string strPage, string strPrefix, int iNumElements) //Read vector of values
        {
            string[] astrTransformValues = readTextBoxArray(strPage, strPrefix, iNumElements);
            int i;
            float[] afTransformValues = new float[iNumElements];
            for (i = 0; i < iNumElements; i++)
            {
                afTransformValues[i] = float.Parse(astrTransformValues[i]);
            }
            return afTransformValues;
        }

        /// <summary>
        /// Field names are the prefix followed by a 0-based index, so prefix "mcv" with 16 elements
        /// reads mcv0 to mcv15.
        /// </summary>
        protected string[] readTextBoxArray(string strPage, string strTextBoxPrefix, int iNumElements) //Read array of values
        {
            int i;
            string[] astrText = new string[iNumElements];
            for (i = 0; i < iNumElements; i++)
            {
                astrText[i] = getTextBoxValue(strPage, strTextBoxPrefix + i.ToString());
            }
            return astrText;
        }

        protected string[] readRadioArray(string strPage, string strRadioButtonPrefix, int iNumElements) //Read array of checked options
        {
            int i;
            string[] astrText = new string[iNumElements];
            for (i = 0; i < iNumElements; i++)
            {
                astrText[i] = getCheckedRadioButtonValue(strPage, strRadioButtonPrefix + i.ToString());
            }
            return astrText;
        }

        protected string[] readComboArray(string strPage, string strComboPrefix, int iNumElements) //Read array of drop down lists
        {
            int i;
            string[] astrText = new string[iNumElements];
            for (i = 0; i < iNumElements; i++)
            {
                astrText[i] = getSelectedComboBoxValue(strPage, strComboPrefix + i.ToString());
            }
            return astrText;
        }
        #endregion

        #region Public Member Functions
        //Functions are self explanatory and match the sensor interface to aid in code development and readability.

        public bool readPeaksEnabled() 
        {
            // Any nonzero value counts as enabled. A value that is not numeric throws
            // FormatException.
            int iYesNo = int.Parse(readCheckedRadioButtonValue(USER_PAGE_TEXT, USER_PEAKSENABLE_RADIO)); //Find out if peaks are set as enabled or disabled
            if (0 == iYesNo)
            {
                return false; //peaks are disabled
            }
            return true; //peaks are enabled
        }

        public int readActiveConfiguration() 
        {
            return int.Parse(readTextBoxValue(CONFIG_PAGE_TEXT, CONFIG_ACTIVECONFIG_INPUT));
        }

        public string readConfigurationName()
        {
            return readTextBoxValue(CONFIG_PAGE_TEXT, CONFIG_NAME_TEXTBOX);
        }

        public string readSelectedCalibration()
        {
            return readSelectedComboBoxValue( CONFIG_PAGE_TEXT, CONFIG_CALSELECT_COMBOBOX);
        }

        public int readSelectedCalibrationIndex()
        {
            return readSelectedComboBoxIndex(CONFIG_PAGE_TEXT, CONFIG_CALSELECT_COMBOBOX);
        }

        public string readForceUnits()
        {
            return readSelectedComboBoxValue(CONFIG_PAGE_TEXT, CONFIG_FORCEUNITS_LISTBOX);
        }

        public int readForceUnitsIndex()
        {
            return readSelectedComboBoxIndex(CONFIG_PAGE_TEXT, CONFIG_FORCEUNITS_LISTBOX);
        }

        public string readTorqueUnits()
        {
            return readSelectedComboBoxValue(CONFIG_PAGE_TEXT, CONFIG_TORQUEUNITS_LISTBOX);
        }

        public int readTorqueUnitsIndex()
        {
            return readSelectedComboBoxIndex(CONFIG_PAGE_TEXT, CONFIG_TORQUEUNITS_LISTBOX);
        }

        public string readUserDefined1()
        {
            return readTextBoxValue(CONFIG_PAGE_TEXT, "cfgusra");
        }

        public string readUserDefined2()
        {
            return readTextBoxValue(CONFIG_PAGE_TEXT, "cfgusrb");
        }

        public string readTransformDistanceUnits()
        {
            return readSelectedComboBoxValue(CONFIG_PAGE_TEXT, CONFIG_DISTUNITS_LISTBOX);
        }

        public int readTransformDistanceUnitsIndex()
        {
            return readSelectedComboBoxIndex(CONFIG_PAGE_TEXT, CONFIG_DISTUNITS_LISTBOX);
        }

        public string readTransformAngleUnits()
        {
            return readSelectedComboBoxValue(CONFIG_PAGE_TEXT, CONFIG_ANGLEUNITS_LISTBOX);
        }

        public int readTransformAngleUnitsIndex()
        {
            return readSelectedComboBoxIndex(CONFIG_PAGE_TEXT, CONFIG_ANGLEUNITS_LISTBOX);
        }

        public float[] readTransformValues()
        {
            return readFloatTextBoxVector(CONFIG_PAGE_TEXT, CONFIG_TRANSFORMVALUES_PREFIX, 6);
        }

        protected string readSelectedComboBoxValue(string strPage, string strComboBoxName)
        {
            return getSelectedComboBoxValue(strPage, strComboBoxName);
        }

        protected int readSelectedComboBoxIndex(string strPage, string strComboBoxName)
        {
            return getSelectedComboBoxIndex(strPage, strComboBoxName);
        }

        protected int getSelectedComboBoxIndex(string strPageText, string strComboBoxName)
        {
           // This matches the select element by name, skips any options that come before it, and
           // captures the numeric value of the first option marked selected. It expects attributes
           // spelled and spaced exactly as written, with no whitespace between tags; any other
           // layout is reported as not found.
           Regex regex = new Regex("<\\s*[^>]*select name=\"" + strComboBoxName + "\">(?:<option[^>]*>[^<]*</option>)*" +
                                   "<option value=\"(-*\\d*)\" selected>");
           MatchCollection matches = regex.Matches(strPageText);
           // An absent select, or one with no selected option, throws FormatException and puts the
           // whole page text in the message.
           if (0 == matches.Count)
              throw new FormatException(strComboBoxName + " select box not found in HTML.\n\nHTML Code:\n" + strPageText);
           // Only the first match is used. An empty or dash-only capture makes int.Parse throw
           // FormatException.
           return int.Parse(matches[0].Groups[1].Value);
        }

        protected string readCheckedRadioButtonValue(string strPage, string strRadioButtonName)
        {
            return getCheckedRadioButtonValue(strPage, strRadioButtonName);
        }

        public string readFilteringType()
        {
            return readSelectedComboBoxValue(USER_PAGE_TEXT, USER_FILTER_SELECT);
        }

        public string readPrebuiltLowpassFilter()
        {
            return readSelectedComboBoxValue(USER_PAGE_TEXT, USER_PREBUILT_FILTER);
        }

        public int readPrebuiltLowpassFilterIndex()
        {
            return readSelectedComboBoxIndex(USER_PAGE_TEXT, USER_PREBUILT_FILTER);
        }

        public int readFilteringTypeIndex()
        {
            return readSelectedComboBoxIndex(USER_PAGE_TEXT, USER_FILTER_SELECT);
        }

        public byte readFilteringAveragingNumber()
        {
            // The value must fit in 0 to 255, or byte.Parse throws OverflowException.
            return byte.Parse(readTextBoxValue(USER_PAGE_TEXT, USER_AVERAGINGNUMBER_INPUT));
        }

        public bool readMonitorConditionsEnabled() //Find out if monitor conditions are set as enabled or disabled
        {
            int iYesNo = int.Parse(readCheckedRadioButtonValue(MONITOR_RELAY_PAGE_TEXT, USER_MONITORENABLE_RADIO));
            if (0 == iYesNo)
            {
                return false; //Monitor Conditions are disabled
            }
            return true; //Monitor Conditions are enabled
        }

        public short[] readBiasVector() 
        {
            string[] astrBias = readTextBoxArray(USER_PAGE_TEXT, USER_BIAS_INPUT_PREFIX, 6);
            short[] asBias = new short[6];
            for (int i = 0; i < 6; i++)
            {
                // Each bias entry must fit in a 16-bit signed value, from -32768 to 32767, or
                // short.Parse throws OverflowException.
                asBias[i] = short.Parse(astrBias[i]);
            }
            return asBias;
        }

        public string[] getMonitorConditionsEnabled()
        {
            // This reads the monitor conditions as 16 slots, indexed 0 to 15.
            return readRadioArray(MONITOR_RELAY_PAGE_TEXT, "mce", 16);
        }

        public string[] getMonitorConditionsAxis()
        {
            return readComboArray(MONITOR_RELAY_PAGE_TEXT, "mcx", 16);
        }

        public int getMonitorConditionsAxisIndex(int index)
        {
            // index is joined to the prefix as it is given, with no range check. An index that has
            // no matching select throws FormatException.
            return readSelectedComboBoxIndex(MONITOR_RELAY_PAGE_TEXT, "mcx" + index.ToString());
        }

        public int getMonitorConditionsCompIndex(int index)
        {
            return readSelectedComboBoxIndex(MONITOR_RELAY_PAGE_TEXT, "mcc" + index.ToString());
        }

        public string[] getMonitorConditionsComp()
        {
            return readComboArray(MONITOR_RELAY_PAGE_TEXT, "mcc", 16);
        }

        public string[] getMonitorConditionsValue()
        {
            return readTextBoxArray(MONITOR_RELAY_PAGE_TEXT, "mcv", 16);
        }

        public string[] getMonitorConditionsOut()
        {
            return readTextBoxArray(MONITOR_RELAY_PAGE_TEXT, "mco", 16);
        }

        public string getWebServerIP()
        {
            return readTextBoxValue(COMMUNICATION_PAGE_TEXT, "comnetip");
        }

        public string readSubnetMask()
        {
            return readTextBoxValue(COMMUNICATION_PAGE_TEXT, "comnetmsk");
        }

        public string readDefaultGateway()
        {
            return readTextBoxValue(COMMUNICATION_PAGE_TEXT, "comnetgw");
        }

        public string readMultiUnitID()
        {
            return readTextBoxValue(COMMUNICATION_PAGE_TEXT, "comrdtmuid");
        }

        //Find out if DHCP is set as enabled or disabled
        public bool readDHCPEnabled()
        {
            int iYesNo = int.Parse(readCheckedRadioButtonValue(COMMUNICATION_PAGE_TEXT, "comnetdhcp"));
            if (0 == iYesNo)
            {
                return false; //DHCP is disabled
            }
            return true; //DHCP is enabled
        }

        //Find out if Ethernet/IP is set as enabled or disabled
        public bool readEthernetIPEnabled()
        {
            int iYesNo = int.Parse(readCheckedRadioButtonValue(COMMUNICATION_PAGE_TEXT, "comeipe"));
            if (0 == iYesNo)
            {
                return false; //Ethernet/IP is disabled
            }
            return true; //Ethernet/IP is enabled
        }

        //Find out if DeviceNet is set as enabled or disabled
        public bool readDeviceNetEnabled()
        {
            int iYesNo = int.Parse(readCheckedRadioButtonValue(COMMUNICATION_PAGE_TEXT, "comdnte"));
            if (0 == iYesNo)
            {
                return false; //DeviceNet is disabled
            }
            return true; //DeviceNet is enabled
        }

        //Find out if DeviceNet Quick Connect is set as enabled or disabled
        public bool readQuickConnectEnabled()
        {
            int iYesNo = int.Parse(readCheckedRadioButtonValue(COMMUNICATION_PAGE_TEXT, "comdntqce"));
            if (0 == iYesNo)
            {
                return false; //DeviceNet Quick Connect is disabled
            }
            return true; //DeviceNet Quick Connect is enabled
        }

        //Find out if RDT Synchronization is set as enabled or disabled
        public bool readMultiSynchEnabled()
        {
            int iYesNo = int.Parse(readCheckedRadioButtonValue(COMMUNICATION_PAGE_TEXT, "comrdtmsyn"));
            if (0 == iYesNo)
            {
                return false; //RDT Synchronization is disabled
            }
            return true; //RDT Synchronization is enabled
        }

        //Find out if RDT is set as enabled or disabled
        public bool readRDTEnabled()
        {
            int enabled = int.Parse(readCheckedRadioButtonValue(COMMUNICATION_PAGE_TEXT, COMMUNICATION_RDT_ENABLED_INPUT));
            // Only a value of exactly 1 counts as enabled, unlike the other radio readers, which
            // treat any nonzero value as enabled.
            return (1 == enabled);
        }

        //Find out the configured buffer size
        public int readBufferedSize()
        {
            return int.Parse(readTextBoxValue(COMMUNICATION_PAGE_TEXT, COMMUNICATION_BUFFERSIZE_INPUT));
        }

        //Find out what sampling rate the device is set to run
        public uint readSamplingRate()
        {
            // A negative or non-numeric rate throws on uint.Parse.
            return uint.Parse(readTextBoxValue(COMMUNICATION_PAGE_TEXT, COMM_SAMPLINGRATE_INPUT));
        }
        #endregion
    }
}
