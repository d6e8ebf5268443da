/*
 * Checks RDT streaming against the NetFTDevice shared by the "NetFT device" collection. Each test
 * sets a known load, sends commands through newNetFT over loopback and compares the records that
 * come back, covering sequence numbering, buffered datagrams and bias. The last test gives
 * NetFTRDTData.receiveBuffered a hand-built datagram directly, without the device.
 */
using System.Net;
using System.Net.Sockets;
using LanmeRia.Stubs;
using Xunit;

namespace LanmeRia.Tests
{

    [Collection("NetFT device")]
    public class RdtTests
    {
        /// <summary>
        /// Readings equal LOAD only while the device's bias is zero, since each reading is the load
        /// less the bias.
        /// </summary>
        private static readonly int[] LOAD = { 100, -200, 300, 4, -5, 6 };
        private readonly NetFTDevice m_device;
        private readonly newNetFT m_netFT = new newNetFT(IPAddress.Loopback);

        public RdtTests(NetFTDevice device)
        {
            m_device = device;
            // xUnit builds a new instance for each test, so every test starts from this load even
            // if an earlier test changed it.
            m_device.Load = LOAD;
        }

        /// <summary>
        /// FAST with a count of 1 makes the device send exactly one datagram, which the following
        /// read takes.
        /// </summary>
        private int[] readOneRecord()
        {
            m_netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.FAST, 1));
            return m_netFT.readSingleFTRecord().Readings;
        }

        [Fact]
        public void streamsRecords()
        {
            m_netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.FAST, 3));
            NetFTRDTData[] records = { m_netFT.readSingleFTRecord(), m_netFT.readSingleFTRecord(), m_netFT.readSingleFTRecord() };
            Assert.All(records, record => Assert.Equal(LOAD, record.Readings));
            // Each record takes the next value of one shared counter for both sequence fields, so
            // three consecutive records span a difference of two.
            Assert.Equal(records[0].RDTSequence + 2, records[2].RDTSequence);
            Assert.Equal(records[0].FTSequence + 1, records[1].FTSequence);
        }

        [Fact]
        public void readsBufferedRecords()
        {
            // The device reads the buffer size when the BUFFERED command arrives, so the size must
            // be set first; with 5, one datagram holds five records.
            m_device.Settings["comrdtbsiz"] = "5";
            m_netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.BUFFERED, 1));
            NetFTRDTData[] records = m_netFT.readBufferedFTRecords();
            Assert.Equal(5, records.Length);
            Assert.All(records, record => Assert.Equal(LOAD, record.Readings));
            Assert.Equal(records[0].FTSequence + 4, records[4].FTSequence);
        }

        [Fact]
        public void biasesReadings()
        {
            m_netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.BIAS, 0));
            // Right after BIAS the bias equals the load, so every reading is zero.
            Assert.Equal(new int[6], readOneRecord());
            m_device.Load = new[] { 110, -200, 300, 4, -5, 16 };
            // Worked example: Fx is 110 - 100 = 10 and Tz is 16 - 6 = 10, while the other axes
            // match the bias.
            Assert.Equal(new[] { 10, 0, 0, 0, 0, 10 }, readOneRecord());
            // Leave the device unbiased for the other tests.
            m_device.Load = new int[6];
            // Biasing at zero load sets the bias back to zero, so later tests read LOAD unchanged.
            m_netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.BIAS, 0));
            Assert.Equal(new int[6], readOneRecord());
        }

        [Fact]
        public void dropsTrailingPartialRecord()
        {
            using (UdpClient udpcReceiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (UdpClient udpcSender = new UdpClient())
            {
                // The datagram holds three whole records plus 5 extra bytes, and receiveBuffered
                // must keep only the three whole records.
                byte[] abDatagram = new byte[3 * NetFTRDTData.RDT_RESPONSE_LEN + 5];
                // This byte is placed so that the third record's RDTSequence reads 7 when decoded
                // big-endian, which shows the records are split at the right offsets.
                abDatagram[2 * NetFTRDTData.RDT_RESPONSE_LEN + 3] = 7;
                udpcSender.Send(abDatagram, abDatagram.Length, (IPEndPoint) udpcReceiver.Client.LocalEndPoint);
                NetFTRDTData[] records = NetFTRDTData.receiveBuffered(udpcReceiver);
                Assert.Equal(3, records.Length);
                Assert.Equal(7u, records[2].RDTSequence);
            }
        }
    }
}
