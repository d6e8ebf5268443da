// A plain stand-in for the NetFT force/torque sensor, which this machine lacks; it is not the
// device. It serves the device's four settings pages over HTTP on 127.0.0.1:80, rendered from a
// table of settings that a test can change.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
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

        /// <summary>
        /// Field name to value for every field on the pages: the text of a text input, the checked
        /// option of a radio, the index of a select's selected option.  Every field is 0 unless set.
        /// </summary>
        public readonly ConcurrentDictionary<string, string> Settings = new ConcurrentDictionary<string, string>(
            PAGE_FIELDS.Values.SelectMany(getFieldNames).ToDictionary(strName => strName, strName => "0"));

        /// <summary>
        /// Starts serving the pages.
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
        }

        public static void Main(string[] args)
        {
            using (NetFTDevice device = new NetFTDevice())
            {
                Console.WriteLine("NetFT device stand-in serving " + HTTP_PREFIX + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            m_httpListener.Close();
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
    }
}
