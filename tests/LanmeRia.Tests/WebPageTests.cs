/*
 * Defines the xUnit collection that starts one NetFTDevice for all test classes in it. It then
 * checks that newNetFT reads each of the four settings pages. Each test writes raw values into the
 * device's Settings table, loads the page, and compares what the read calls return; select fields
 * are stored as option indexes and come back as option text. Settings persist across tests because
 * the device is shared. The last test checks the failures for a page never loaded and for a path
 * the device does not serve.
 */
using System;
using System.Net;
using LanmeRia.Stubs;
using Xunit;

namespace LanmeRia.Tests
{

    /// <summary>
    /// The device stand-in, started once for all tests.  Its ports are fixed, so every test class is in this one collection and none runs in parallel.
    /// </summary>
    [CollectionDefinition("NetFT device")]
    public class NetFTDeviceCollection : ICollectionFixture<NetFTDevice>
    {
    }

    /// <summary>
    /// Joining the collection makes xUnit pass the one shared NetFTDevice to the constructor and
    /// run the classes in it one after another.
    /// </summary>
    [Collection("NetFT device")]
    public class WebPageTests
    {
        private readonly NetFTDevice m_device;
        /// <summary>
        /// A new newNetFT is built for each test, so no page text carries over between tests;
        /// failsOnPageNotLoadedOrUnknown depends on this.
        /// </summary>
        private readonly newNetFT m_netFT = new newNetFT(IPAddress.Loopback);

        public WebPageTests(NetFTDevice device)
        {
            m_device = device;
        }

        [Fact]
        public void readsConfigurationSettings()
        {
            m_device.Settings["cfgnam"] = "Gripper";
            // Force index 3 is the fourth option of cfgfu, which is kN, and torque index 2 is N-m.
            m_device.Settings["cfgfu"] = "3";
            m_device.Settings["cfgtu"] = "2";
            // Only the third transform value is set; the others keep the device's default of 0.
            m_device.Settings["cfgtfx2"] = "1.5";
            m_netFT.readWebPageText("/config.htm", "CONFIG_PAGE_TEXT");
            Assert.Equal("Gripper", m_netFT.readConfigurationName());
            Assert.Equal("kN", m_netFT.readForceUnits());
            Assert.Equal(3, m_netFT.readForceUnitsIndex());
            Assert.Equal("N-m", m_netFT.readTorqueUnits());
            Assert.Equal(new float[] { 0, 0, 1.5f, 0, 0, 0 }, m_netFT.readTransformValues());
        }

        [Fact]
        public void readsUserSettings()
        {
            m_device.Settings["setpke"] = "1";
            // Filter index 1 is Averaging in the device's options.
            m_device.Settings["setflt"] = "1";
            m_device.Settings["setavg"] = "16";
            m_device.Settings["setbias4"] = "-300";
            m_netFT.readWebPageText("/setting.htm", "USER_PAGE_TEXT");
            Assert.True(m_netFT.readPeaksEnabled());
            Assert.Equal("Averaging", m_netFT.readFilteringType());
            Assert.Equal(16, m_netFT.readFilteringAveragingNumber());
            Assert.Equal(new short[] { 0, 0, 0, 0, -300, 0 }, m_netFT.readBiasVector());
        }

        [Fact]
        public void readsMonitorConditions()
        {
            m_device.Settings["setmce"] = "1";
            // Index 15 is the last of the sixteen conditions, mce0 to mce15, which checks that the
            // final index is read; index 1 keeps its default of 0.
            m_device.Settings["mce15"] = "1";
            // Axis index 3 is Tx.
            m_device.Settings["mcx15"] = "3";
            m_device.Settings["mcc15"] = "1";
            m_device.Settings["mcv15"] = "250";
            m_netFT.readWebPageText("/moncon.htm", "MONITOR_RELAY_PAGE_TEXT");
            Assert.True(m_netFT.readMonitorConditionsEnabled());
            Assert.Equal("1", m_netFT.getMonitorConditionsEnabled()[15]);
            Assert.Equal("0", m_netFT.getMonitorConditionsEnabled()[1]);
            Assert.Equal("Tx", m_netFT.getMonitorConditionsAxis()[15]);
            // The comparison comes back as its raw index: 1 is "less than".
            Assert.Equal(1, m_netFT.getMonitorConditionsCompIndex(15));
            Assert.Equal("250", m_netFT.getMonitorConditionsValue()[15]);
        }

        [Fact]
        public void readsCommunicationSettings()
        {
            m_device.Settings["comrdte"] = "0";
            m_device.Settings["comrdtbsiz"] = "12";
            m_device.Settings["comrdtrate"] = "7000";
            m_netFT.readWebPageText("/comm.htm", "COMMUNICATION_PAGE_TEXT");
            Assert.False(m_netFT.readRDTEnabled());
            Assert.Equal(12, m_netFT.readBufferedSize());
            Assert.Equal(7000u, m_netFT.readSamplingRate());
            Assert.Equal("127.0.0.1", m_netFT.getWebServerIP());
        }

        [Fact]
        public void failsOnPageNotLoadedOrUnknown()
        {
            // This instance has loaded no page, so each field lookup throws FormatException, just
            // as it does for a field missing from a loaded page.
            Assert.Throws<FormatException>(() => m_netFT.readConfigurationName());
            Assert.Throws<FormatException>(() => m_netFT.readPeaksEnabled());
            Assert.Throws<FormatException>(() => m_netFT.readForceUnits());
            // The device answers unknown paths with status 404, and the request turns that status
            // into a WebException.
            Assert.Throws<WebException>(() => m_netFT.readWebPageText("/unknown.htm", "CONFIG_PAGE_TEXT"));
        }
    }
}
