/*
 * Connects to the NetFT device at the IP address given as the first argument and loads its four
 * settings pages. It prints the configuration name, units, sampling rate and buffer size read from
 * them. It then asks for five FAST records, prints each record's sequence number and readings, and
 * stops the stream.
 */
using System;
using System.Net;

namespace LanmeRia.Examples
{

    /// <summary>
    /// The library's example: reads a few settings and five force/torque records from a NetFT device.
    /// </summary>
    public static class ReadSensor
    {
        /// <summary>
        /// Usage: ReadSensor device-IP-address
        /// </summary>
        public static void Main(string[] args)
        {
            // With no argument, args[0] throws IndexOutOfRangeException before any network work is
            // done.
            newNetFT netFT = new newNetFT(IPAddress.Parse(args[0]));
            // The pages are loaded before the read calls below because those calls look fields up
            // in the stored page text and throw FormatException when no page has been loaded.
            netFT.readWebPageText("/config.htm", "CONFIG_PAGE_TEXT");
            netFT.readWebPageText("/setting.htm", "USER_PAGE_TEXT");
            netFT.readWebPageText("/comm.htm", "COMMUNICATION_PAGE_TEXT");
            netFT.readWebPageText("/moncon.htm", "MONITOR_RELAY_PAGE_TEXT");
            Console.WriteLine("Configuration: " + netFT.readConfigurationName());
            Console.WriteLine("Force units: " + netFT.readForceUnits() + ", torque units: " + netFT.readTorqueUnits());
            Console.WriteLine("Sampling rate: " + netFT.readSamplingRate() + " Hz, buffer size: " + netFT.readBufferedSize());
            // A count of 5 asks for five datagrams, so the loop reads exactly as many single
            // records as are sent.
            netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.FAST, 5));
            for (int i = 0; i < 5; i++)
            {
                NetFTRDTData record = netFT.readSingleFTRecord();
                Console.WriteLine("Record " + record.RDTSequence + ": " + string.Join(" ", record.Readings));
            }
            netFT.sendRDTCommand(new NetFTRDTCommand(NetFTRDTCommand.CommandMode.STOP, 0));
        }
    }
}
