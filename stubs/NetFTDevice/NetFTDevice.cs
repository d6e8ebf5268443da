// A plain stand-in for the NetFT force/torque sensor, which this machine lacks; it is not the
// device. It serves the device's four settings pages over HTTP on 127.0.0.1:80, rendered from a
// table of settings that a test can change, and answers RDT commands over UDP on 127.0.0.1:49152
// with records of a load that a test can change.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LanmeRia.Stubs
{

    /// <summary>
    /// A plain stand-in for the NetFT device: started in-process by the tests, or by Main until stopped.
    /// </summary>
    public class NetFTDevice : IDisposable
    {
        private const string HTTP_PREFIX = "http://127.0.0.1:80/";
            //!< Where the settings pages are served
        private const int RDT_PORT = 49152;
            //!< Where RDT commands are taken, on 127.0.0.1
        private const int RECORD_LEN = 36;
            //!< The size of one RDT record, in bytes

        /// <summary>
        /// The fields of each page, in page order; "name#N" stands for the N fields name0 to name(N-1).
        /// </summary>
        private static readonly Dictionary<string, string> PAGE_FIELDS = new Dictionary<string, string>
        {
            { "/config.htm", "cfgid cfgnam cfgcalsel cfgfu cfgtu cfgusra cfgusrb cfgtdu cfgtau cfgtfx#6" },
            { "/setting.htm", "setpke setflt setuserfilter setavg setbias#6" },
            { "/comm.htm", "comnetip comnetmsk comnetgw comnetdhcp comeipe comdnte comdntqce comrdte comrdtmuid comrdtmsyn comrdtbsiz comrdtrate" },
            { "/moncon.htm", "setmce mce#16 mcx#16 mcc#16 mcv#16 mco#16" },
        };

        /// <summary>
        /// The options of each select, by field name without its number.
        /// </summary>
        private static readonly Dictionary<string, string[]> SELECT_OPTIONS = new Dictionary<string, string[]>
        {
            { "cfgcalsel", new[] { "Calibration 1", "Calibration 2" } },
            { "cfgfu", new[] { "lbf", "N", "Klbf", "kN", "kgf", "gf" } },
            { "cfgtu", new[] { "lbf-in", "lbf-ft", "N-m", "N-mm", "kgf-cm", "kN-m" } },
            { "cfgtdu", new[] { "in", "ft", "mm", "cm", "m" } },
            { "cfgtau", new[] { "degrees", "radians" } },
            { "setflt", new[] { "None", "Averaging", "Low-pass" } },
            { "setuserfilter", new[] { "500 Hz", "200 Hz", "100 Hz", "50 Hz" } },
            { "mcx", new[] { "Fx", "Fy", "Fz", "Tx", "Ty", "Tz" } },
            { "mcc", new[] { "greater than", "less than" } },
        };

        /// <summary>
        /// The radio fields, by field name without its number; each has the options 1 (enabled) and 0.
        /// </summary>
        private static readonly string[] RADIOS = { "setpke", "setmce", "mce", "comnetdhcp", "comeipe", "comdnte", "comdntqce", "comrdte", "comrdtmsyn" };

        private static readonly char[] DIGITS = "0123456789".ToCharArray();

        private readonly HttpListener m_httpListener = new HttpListener();
        private readonly UdpClient m_udpcRdt = new UdpClient(new IPEndPoint(IPAddress.Loopback, RDT_PORT));
        private volatile int[] m_aiBias = new int[6];
            //!< The load at the last BIAS command, taken from every reading
        private uint m_ui32Sequence;
            //!< The sequence number of the last record sent
        private int m_iStream;
            //!< The number of the stream now sending; every command but BIAS ends the one before

        /// <summary>
        /// The load on the sensor, in counts of Fx, Fy, Fz, Tx, Ty and Tz.
        /// </summary>
        public volatile int[] Load = new int[6];

        /// <summary>
        /// Field name to value for every field on the pages: the text of a text input, the checked
        /// option of a radio, the index of a select's selected option.  Every field is 0 unless set.
        /// </summary>
        public readonly ConcurrentDictionary<string, string> Settings = new ConcurrentDictionary<string, string>(
            PAGE_FIELDS.Values.SelectMany(getFieldNames).ToDictionary(strName => strName, strName => "0"));

        /// <summary>
        /// Starts serving the pages and taking RDT commands.
        /// </summary>
        public NetFTDevice()
        {
            Settings["cfgnam"] = "Default";
            Settings["comnetip"] = "127.0.0.1";
            Settings["comnetmsk"] = "255.0.0.0";
            Settings["comrdte"] = "1";
            Settings["comrdtbsiz"] = "4";
            Settings["comrdtrate"] = "1000";
            m_httpListener.Prefixes.Add(HTTP_PREFIX);
            m_httpListener.Start();
            new Thread(serveHttp) { IsBackground = true }.Start();
            new Thread(serveRdt) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Usage: NetFTDevice [Fx Fy Fz Tx Ty Tz], the load in counts, 0 where not given.
        /// </summary>
        public static void Main(string[] args)
        {
            using (NetFTDevice device = new NetFTDevice())
            {
                device.Load = args.Select(int.Parse).Concat(new int[6]).Take(6).ToArray();
                Console.WriteLine("NetFT device stand-in serving " + HTTP_PREFIX + " and RDT on port " + RDT_PORT + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            m_httpListener.Close();
            m_udpcRdt.Close();
        }

        private static IEnumerable<string> getFieldNames(string strFields)
        {
            foreach (string strField in strFields.Split(' '))
            {
                string[] astrParts = strField.Split('#');
                if (1 == astrParts.Length)
                    yield return strField;
                else
                    for (int i = 0; i < int.Parse(astrParts[1]); i++)
                        yield return astrParts[0] + i.ToString();
            }
        }

        private void serveHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_httpListener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was closed
                }
                string strFields;
                if (PAGE_FIELDS.TryGetValue(context.Request.Url.AbsolutePath, out strFields))
                    context.Response.Close(Encoding.ASCII.GetBytes(renderPage(strFields)), false);
                else
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }
        }

        /// <summary>
        /// Renders the fields as a form, with no whitespace between the tags inside a select.
        /// </summary>
        private string renderPage(string strFields)
        {
            StringBuilder sbPage = new StringBuilder("<html><body><form>\n");
            foreach (string strName in getFieldNames(strFields))
            {
                string strValue = Settings[strName];
                string strKind = strName.TrimEnd(DIGITS);
                string[] astrOptions;
                if (SELECT_OPTIONS.TryGetValue(strKind, out astrOptions))
                {
                    sbPage.Append("<select name=\"" + strName + "\">");
                    for (int i = 0; i < astrOptions.Length; i++)
                        sbPage.Append("<option value=\"" + i + "\"" + (i.ToString() == strValue ? " selected" : "") + ">" + astrOptions[i] + "</option>");
                    sbPage.Append("</select>\n");
                }
                else if (RADIOS.Contains(strKind))
                {
                    foreach (string strOption in new[] { "1", "0" })
                        sbPage.Append("<input type=\"radio\" name=\"" + strName + "\" value=\"" + strOption + "\"" + (strOption == strValue ? " checked" : "") + ">\n");
                }
                else
                    sbPage.Append("<input type=\"text\" name=\"" + strName + "\" value=\"" + strValue + "\">\n");
            }
            return sbPage.Append("</form></body></html>\n").ToString();
        }

        /// <summary>
        /// Takes each 8-byte command (12 34, the 16-bit command, the 32-bit count, big-endian) and answers the address it came from.
        /// </summary>
        private void serveRdt()
        {
            while (true)
            {
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                byte[] abCommand;
                try
                {
                    abCommand = m_udpcRdt.Receive(ref ep);
                }
                catch (Exception)
                {
                    return; // the client was closed
                }
                if (8 != abCommand.Length || 0x12 != abCommand[0] || 0x34 != abCommand[1])
                    continue;
                uint ui32Count = BinaryPrimitives.ReadUInt32BigEndian(abCommand.AsSpan(4));
                switch (BinaryPrimitives.ReadUInt16BigEndian(abCommand.AsSpan(2)))
                {
                    case 0: // STOP
                        Interlocked.Increment(ref m_iStream);
                        break;
                    case 1: // SLOW, at 125 Hz
                        startStream(ep, ui32Count, 1, 8);
                        break;
                    case 2: // FAST, at 1000 Hz
                        startStream(ep, ui32Count, 1, 1);
                        break;
                    case 3: // BUFFERED, the buffer size's number of records a datagram, sampled at 1000 Hz
                        int iRecords = int.Parse(Settings["comrdtbsiz"]);
                        startStream(ep, ui32Count, iRecords, iRecords);
                        break;
                    case 0x42: // BIAS
                        m_aiBias = (int[]) Load.Clone();
                        break;
                }
            }
        }

        /// <summary>
        /// Ends the stream before and sends ui32Count datagrams (0: until the next command) of iRecords records to ep, one every iPeriodMs.
        /// </summary>
        private void startStream(IPEndPoint ep, uint ui32Count, int iRecords, int iPeriodMs)
        {
            int iStream = Interlocked.Increment(ref m_iStream);
            new Thread(() =>
            {
                for (uint i = 0; (0 == ui32Count || i < ui32Count) && iStream == m_iStream; i++)
                {
                    byte[] abDatagram = new byte[iRecords * RECORD_LEN];
                    for (int j = 0; j < iRecords; j++)
                        writeRecord(abDatagram.AsSpan(j * RECORD_LEN));
                    try
                    {
                        m_udpcRdt.Send(abDatagram, abDatagram.Length, ep);
                    }
                    catch (Exception)
                    {
                        return; // the client was closed
                    }
                    Thread.Sleep(iPeriodMs);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Writes one record, big-endian: RDT sequence, FT sequence, status 0, then the load less the bias.
        /// </summary>
        private void writeRecord(Span<byte> abRecord)
        {
            uint ui32Sequence = Interlocked.Increment(ref m_ui32Sequence);
            BinaryPrimitives.WriteUInt32BigEndian(abRecord, ui32Sequence);
            BinaryPrimitives.WriteUInt32BigEndian(abRecord.Slice(4), ui32Sequence);
            int[] aiLoad = Load;
            int[] aiBias = m_aiBias;
            for (int i = 0; i < 6; i++)
                BinaryPrimitives.WriteInt32BigEndian(abRecord.Slice(12 + 4 * i), aiLoad[i] - aiBias[i]);
        }
    }
}
