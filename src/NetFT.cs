using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace LanmeRia
{

    /// <summary>
    /// The NetFT class talks to one NetFT device.  It holds the device's IP address, which is used on every network operation, sends RDT commands and receives F/T records over UDP, requests the device's web pages and parses the fields on them.
    /// </summary>
    public class NetFT
    {
        /// @name Web page field names
        /// The names of the form fields on the device's web pages that the read* functions look up.
        /// @{
        protected const string CONFIG_ACTIVECONFIG_INPUT = "cfgid";             //!< Active configuration number, configuration page
        protected const string CONFIG_NAME_TEXTBOX = "cfgnam";                  //!< Configuration name, configuration page
        protected const string CONFIG_CALSELECT_COMBOBOX = "cfgcalsel";         //!< Selected calibration, configuration page
        protected const string CONFIG_FORCEUNITS_LISTBOX = "cfgfu";             //!< Force units, configuration page
        protected const string CONFIG_TORQUEUNITS_LISTBOX = "cfgtu";            //!< Torque units, configuration page
        protected const string CONFIG_DISTUNITS_LISTBOX = "cfgtdu";             //!< Tool transform distance units, configuration page
        protected const string CONFIG_ANGLEUNITS_LISTBOX = "cfgtau";            //!< Tool transform angle units, configuration page
        protected const string CONFIG_TRANSFORMVALUES_PREFIX = "cfgtfx";        //!< Tool transform values 0 to 5, configuration page
        protected const string USER_PEAKSENABLE_RADIO = "setpke";               //!< Peaks enabled, settings page
        protected const string USER_FILTER_SELECT = "setflt";                   //!< Filtering type, settings page
        protected const string USER_PREBUILT_FILTER = "setuserfilter";          //!< Prebuilt low-pass filter, settings page
        protected const string USER_AVERAGINGNUMBER_INPUT = "setavg";           //!< Number of samples averaged, settings page
        protected const string USER_MONITORENABLE_RADIO = "setmce";             //!< Monitor conditions enabled, monitor conditions page
        protected const string USER_BIAS_INPUT_PREFIX = "setbias";              //!< Bias vector 0 to 5, settings page
        protected const string COMMUNICATION_RDT_ENABLED_INPUT = "comrdte";     //!< RDT enabled, communication page
        protected const string COMMUNICATION_BUFFERSIZE_INPUT = "comrdtbsiz";   //!< RDT buffer size, communication page
        protected const string COMM_SAMPLINGRATE_INPUT = "comrdtrate";          //!< RDT sampling rate, communication page
        /// @}

        private IPAddress m_ipaNetFT;
            //!< On construction, the IP Address of the NetFT device
        private UdpClient m_udpcNetFT;
            //!< On construction, the UDP client, on any local port, that sends RDT commands and receives their records

        /// <summary>
        /// Normal constructor
        /// </summary>
        /// <param name="ipAddy">The IPAddress of the NetFT device that you want to communicate with.</param>
        public NetFT(IPAddress ipAddy)
        {
            m_ipaNetFT = ipAddy;
            m_udpcNetFT = new UdpClient(0);
        }

        /// <summary>
        /// Sends an RDT command to the NetFT device.
        /// </summary>
        public void sendRDTCommand(NetFTRDTCommand cmd)
        {
            cmd.sendCommandToNetFT(m_udpcNetFT, m_ipaNetFT);
        }

        /// <summary>
        /// Waits for the next RDT datagram and returns its first record.
        /// </summary>
        public NetFTRDTData readSingleFTRecord()
        {
            return NetFTRDTData.receive(m_udpcNetFT);
        }

        /// <summary>
        /// Waits for the next RDT datagram and returns all the whole records it holds, as sent in BUFFERED mode.
        /// </summary>
        public NetFTRDTData[] readBufferedFTRecords()
        {
            return NetFTRDTData.receiveBuffered(m_udpcNetFT);
        }

        /// <summary>
        /// Returns the root of the device's web server, to which page paths such as "/config.htm" are added.
        /// </summary>
        protected string WebServerRoot
        {
            get
            {
                return "http://" + m_ipaNetFT.ToString();
            }
        }

        /// <summary>
        /// Requests strURL from the device with a GET.  A status outside 200 to 299 throws WebException.
        /// </summary>
        /// <remarks>The request fails after 10 seconds of waiting, for the response and for each read of its stream.</remarks>
        protected HttpWebResponse doSensorWebRequest(string strURL)
        {
#pragma warning disable SYSLIB0014 // HttpWebRequest is what readWebPageText takes its response from
            HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create(strURL);
#pragma warning restore SYSLIB0014
            webRequest.Timeout = 10000;
            webRequest.ReadWriteTimeout = 10000;
            return (HttpWebResponse) webRequest.GetResponse();
        }

        /// <summary>
        /// Returns the value of the input named strTextBoxName.
        /// </summary>
        protected string getTextBoxValue(string strPageText, string strTextBoxName)
        {
            return getFieldMatch(strPageText, "<input(?=[^>]*\\sname=\"" + strTextBoxName + "\")[^>]*\\svalue=\"([^\"]*)\"",
                                 strTextBoxName + " text box");
        }

        /// <summary>
        /// Returns the value of the radio input named strRadioButtonName that is marked checked.
        /// </summary>
        protected string getCheckedRadioButtonValue(string strPageText, string strRadioButtonName)
        {
            return getFieldMatch(strPageText, "<input(?=[^>]*\\sname=\"" + strRadioButtonName + "\")(?=[^>]*\\schecked\\b)[^>]*\\svalue=\"([^\"]*)\"",
                                 strRadioButtonName + " checked radio button");
        }

        /// <summary>
        /// Returns the text of the option marked selected in the select named strComboBoxName, in the layout that getSelectedComboBoxIndex reads.
        /// </summary>
        protected string getSelectedComboBoxValue(string strPageText, string strComboBoxName)
        {
            return getFieldMatch(strPageText, "<\\s*[^>]*select name=\"" + strComboBoxName + "\">(?:<option[^>]*>[^<]*</option>)*" +
                                              "<option value=\"-*\\d*\" selected>([^<]*)</option>",
                                 strComboBoxName + " select box");
        }

        /// <summary>
        /// Returns the text of the table cell that follows the cell holding strValueName.
        /// </summary>
        protected string getWebTableValue(string strPageText, string strValueName)
        {
            return getFieldMatch(strPageText, "<td[^>]*>\\s*" + strValueName + "\\s*</td>\\s*<td[^>]*>\\s*([^<]*?)\\s*</td>",
                                 strValueName + " table value");
        }

        /// <summary>
        /// Returns the first capture of strPattern in the page.  A field that is not on the page throws FormatException, as getSelectedComboBoxIndex does.
        /// </summary>
        private static string getFieldMatch(string strPageText, string strPattern, string strField)
        {
            Match match = Regex.Match(strPageText, strPattern);
            if (!match.Success)
                throw new FormatException(strField + " not found in HTML.\n\nHTML Code:\n" + strPageText);
            return match.Groups[1].Value;
        }
    }
}
