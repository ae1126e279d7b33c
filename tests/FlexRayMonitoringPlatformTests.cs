/*
 * Drives a FlexRayMonitoringPlatform through the members the host, the property grid and
 * automation clients use, and checks each effect on the raw device properties the platform stores.
 * CreatePlatform seeds a fully configured device, and the Device helper reads values back past all
 * wrappers. Most tests then write through a wrapper and compare what actually landed on the
 * device. Several tests pair the grid-facing class types with their automation interfaces, because
 * the two paths treat bad input differently: the grid clamps or ignores it, while automation
 * throws. Writes are refused while the platform is connected or while the AppDomain's
 * ConfigurationAllowed data blocks them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Linq;
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.FlexRay;
using torneTec.PlatformObjects.FlexRayMonitoring;
using Xunit;

namespace torneTec.Platform.FlexRayDeviceExtension.Tests
{
    /// <summary>
    /// The platform as the host and automation clients drive it. One class, so that the tests
    /// setting the AppDomain's ConfigurationAllowed data do not run beside the others.
    /// </summary>
    public class FlexRayMonitoringPlatformTests
    {
        /// <summary>
        /// AppDomain data key read by the platform. The tests store an object[] of a flag and a
        /// message in it: with false and a message, automated writes throw
        /// InvalidOperationException carrying that message; with false and null, a write still goes
        /// through.
        /// </summary>
        private const string CONFIGURATION_ALLOWED = "torneTec.PlatformManagement.Automation.ConfigurationAllowed";

        /// <summary>
        /// Seeds every device property the wrappers read. CCParameterList names the communication
        /// controller parameters, and each named parameter has its own device property holding its
        /// value. KeySlotUsageType starts as an empty token, which the key slot test expects to
        /// read back as NONE.
        /// </summary>
        private static FlexRayMonitoringPlatform CreatePlatform()
        {
            FlexRayMonitoringPlatform platform = new FlexRayMonitoringPlatform();
            platform.Name = "FlexRay 1";
            platform.SetDevicePropertyValue("UpdateBitEvaluation", 0);
            platform.SetDevicePropertyValue("KeySlotUsageSlotId", 5);
            platform.SetDevicePropertyValue("KeySlotUsageType", "");
            platform.SetDevicePropertyValue("CCParameterList", new string[] { "gdMacrotick", "gMacroPerCycle" });
            platform.SetDevicePropertyValue("gdMacrotick", "1");
            platform.SetDevicePropertyValue("gMacroPerCycle", "5000");
            platform.SetDevicePropertyValue("AvailableInterfaces", new string[] { "A", "B" });
            platform.SetDevicePropertyValue("SelectedInterface", "A");
            return platform;
        }

        /// <summary>
        /// Reads the stored device value directly, so assertions see what was really written rather
        /// than what a wrapper reports. Whatever GetDevicePropertyValue returns is discarded; only
        /// the out value is used.
        /// </summary>
        private static object Device(FlexRayMonitoringPlatform platform, string key)
        {
            object value;
            platform.GetDevicePropertyValue(key, out value);
            return value;
        }

        [Fact]
        public void Identity()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            IPmFlexRayMonitoringPlatform automation = platform;

            Assert.Equal(PlatformType.FlexRayMonitoring, platform.ProvidedPlatformType);
            Assert.Equal(new Guid("FCB0623B-C6CC-4c89-97D8-695AF9B1C03D"), platform.DeviceGuid);
            Assert.Equal(310, platform.SubModuleNumber);
            Assert.Equal("FlexRay 1", automation.Name);
            Assert.Equal(PlatformType.FlexRayMonitoring, automation.Type);
            Assert.True(automation.IsAssignable);
            Assert.Equal(ConnectionState.CONNECTION_STATE_DISCONNECTED, automation.ConnectionState);
        }

        [Fact]
        public void NewDeviceWizardPutsTheInterfacePageFirstAndPickingSelects()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            object[] basePages = platform.ProvideWizardPages(WizardPurpose.EditConfigurationDevice, 0);
            Assert.DoesNotContain(basePages, p => p is FlexRayInterfaceSelectionWizardPage);
            object[] pages = platform.ProvideWizardPages(WizardPurpose.NewConfigurationDevice, 0);
            Assert.Equal(basePages.Length + 1, pages.Length);

            // The interfaces change after the page was created, so the list shown below must be
            // filled from the device when the page is shown, not when it is built.
            platform.SetDevicePropertyValue("AvailableInterfaces", new string[] { "A", "B", "C" });
            FlexRayInterfaceSelectionWizardPage page = Assert.IsType<FlexRayInterfaceSelectionWizardPage>(pages[0]);
            using (Form form = new Form())
            {
                form.Controls.Add(page);
                form.Show();
                ListBox list = (ListBox)page.Controls[0];
                Assert.Equal(new object[] { "A", "B", "C" }, list.Items.Cast<object>());
                Assert.Equal("A", list.SelectedItem);
                list.SelectedItem = "C";
            }
            // Picking in the list box writes the selection straight to the device, and the write
            // remains after the form is disposed.
            Assert.Equal("C", Device(platform, "SelectedInterface"));
        }

        [Fact]
        public void InterfaceSelectionIsReadFromAndWrittenToTheDevice()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            IPmFlexRayMonitoringPlatform automation = platform;
            Assert.Equal(new string[] { "A", "B" }, automation.InterfaceSelection.AvailableInterfaces);

            platform.SetDevicePropertyValue("AvailableInterfaces", new string[] { "A", "B", "C" });
            IPmFlexRayInterfaceSelection selection = automation.InterfaceSelection;
            Assert.Equal(new string[] { "A", "B", "C" }, selection.AvailableInterfaces);
            selection.SelectedInterface = "C";
            Assert.Equal("C", Device(platform, "SelectedInterface"));
            Assert.Equal("C", platform.InterfaceSelectionForPropertyGrid.ToString());
        }

        [Fact]
        public void UpdateBitEvaluationMapsToZeroAndOne()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            PmFlexRayMonitoringSettings settings = platform.FlexRaySettings;
            List<string> changed = new List<string>();
            settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            Assert.False(settings.UpdateBitEvaluation);
            settings.UpdateBitEvaluation = true;
            Assert.Equal(1, Device(platform, "UpdateBitEvaluation"));
            Assert.True(settings.UpdateBitEvaluation);
            settings.UpdateBitEvaluation = false;
            Assert.Equal(0, Device(platform, "UpdateBitEvaluation"));
            Assert.Equal(new string[] { "UpdateBitEvaluation", "UpdateBitEvaluation" }, changed);
        }

        [Fact]
        public void KeySlotUsageIsWrittenAsNumberAndToken()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            IPmFlexRayMonitoringKeySlotUsage keySlot = ((IPmFlexRayMonitoringPlatform)platform).FlexRaySettings.KeySlot;

            Assert.Equal(FlexRayKeySlotUsageType.NONE, keySlot.Type);
            keySlot.SlotIdentifier = 2047;
            keySlot.Type = FlexRayKeySlotUsageType.SYNC;
            Assert.Equal(2047, Device(platform, "KeySlotUsageSlotId"));
            Assert.Equal("SYNC", Device(platform, "KeySlotUsageType"));
            keySlot.Type = FlexRayKeySlotUsageType.STARTUP_SYNC;
            Assert.Equal("STARTUP-SYNC", Device(platform, "KeySlotUsageType"));
            Assert.Equal(FlexRayKeySlotUsageType.STARTUP_SYNC, keySlot.Type);
            Assert.Equal(2047, keySlot.SlotIdentifier);
        }

        [Fact]
        public void CommunicationControllerSettingsListTheDeviceParameters()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            IPmFlexRayCommunicationControllerSettings settings = ((IPmFlexRayMonitoringPlatform)platform).FlexRaySettings.CommunicationControllerSettings;

            Assert.Equal(2, settings.Count);
            Assert.Equal("5000", settings.Item("gMacroPerCycle").Value);
            Assert.Equal("gMacroPerCycle", settings.Item(1).Name);
            Assert.Null(settings.Item("gNone"));
            List<string> names = new List<string>();
            IEnumerator items = settings.GetEnumerator();
            while (items.MoveNext())
                names.Add(((IPmFlexRayCommunicationControllerProperty)items.Current).Name);
            Assert.Equal(new string[] { "gdMacrotick", "gMacroPerCycle" }, names);

            settings.Item("gdMacrotick").Value = "2";
            Assert.Equal("2", Device(platform, "gdMacrotick"));
        }

        [Fact]
        public void ConnectionMeasurementAndOnlineCalibrationMoveTheStates()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            IPmFlexRayMonitoringPlatform automation = platform;
            List<string> events = new List<string>();
            platform.PlatformConnected += (sender, e) => events.Add("connected");
            platform.PlatformMeasurementStarted += (sender, e) => events.Add("started");
            platform.PlatformMeasurementStartingFailed += (sender, e) => events.Add("failed");
            platform.PlatformMeasurementStopped += (sender, e) => events.Add("stopped");
            platform.PlatformDisconnected += (sender, e) => events.Add("disconnected");

            Assert.False(automation.CanStartMeasurement());
            Assert.Throws<InvalidOperationException>(() => automation.StartMeasurement());
            automation.Connect();
            Assert.Equal(ConnectionState.CONNECTION_STATE_CONNECTED, automation.ConnectionState);
            // A connected platform reports that it can no longer be assigned.
            Assert.False(automation.IsAssignable);
            automation.StartMeasurement();
            Assert.Equal(MeasurementState.MEASUREMENT_STATE_RUNNING, automation.MeasurementState);
            Assert.True(automation.CanStopMeasurement());
            automation.StopMeasurement();
            Assert.Equal(MeasurementState.MEASUREMENT_STATE_STOPPED, automation.MeasurementState);
            automation.StartOnlineCalibration();
            Assert.True(automation.CanStopOnlineCalibration());
            automation.StopOnlineCalibration();
            Assert.True(automation.CanStartOnlineCalibration());
            automation.StartMeasurement();
            automation.Disconnect();
            Assert.Equal(ConnectionState.CONNECTION_STATE_DISCONNECTED, automation.ConnectionState);
            Assert.Equal(MeasurementState.MEASUREMENT_STATE_STOPPED, automation.MeasurementState);
            Assert.Equal(new string[] { "failed", "connected", "started", "stopped", "started", "stopped", "disconnected" }, events);
        }

        [Fact]
        public void EachCallbackRaisesItsOwnEvent()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            foreach (MethodInfo callback in typeof(IPlatformMeasurement).GetMethods())
            {
                string eventName = callback.Name.Substring(2);
                List<string> raised = new List<string>();
                // Handlers are attached to all events again on each pass. Each pass has its own
                // list, so the handlers left over from earlier passes add only to their own older
                // lists and do not disturb this pass's check.
                foreach (EventInfo platformEvent in typeof(FlexRayMonitoringPlatform).GetEvents())
                {
                    string name = platformEvent.Name;
                    platformEvent.AddEventHandler(platform, new EventHandler<EventArgs>((sender, e) => { Assert.Same(platform, sender); raised.Add(name); }));
                }
                Assert.Equal(0, callback.Invoke(platform, null));
                Assert.Equal(new string[] { eventName }, raised);
            }
        }

        [Fact]
        public void DevicePropertyNotificationsReturnOk()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            string[] names = new string[] { "UpdateBitEvaluation", "SelectedInterface" };
            Assert.Equal(0, platform.OnSingleDevicePropertyChanged("UpdateBitEvaluation"));
            Assert.Equal(0, platform.OnMultipleDevicePropertiesChanged(ref names));
        }

        [Fact]
        public void GridTextsComeFromTheResources()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            PropertyDescriptorCollection platformProperties = TypeDescriptor.GetProperties(platform);
            PropertyDescriptor selection = platformProperties["InterfaceSelectionForPropertyGrid"];
            Assert.Equal("FlexRay interface selection", selection.DisplayName);
            Assert.Equal("FlexRay interface", selection.Category);
            Assert.Equal("FlexRay settings", platformProperties["FlexRaySettings"].Category);
            Assert.False(platformProperties["InterfaceSelection"].IsBrowsable);

            PropertyDescriptor keySlot = TypeDescriptor.GetProperties(platform.FlexRaySettings)["KeySlot"];
            Assert.Equal("Key slot usage", keySlot.DisplayName);
            Assert.Equal("The key slot of the communication controller and how it is used.", keySlot.Description);
        }

        [Fact]
        public void WritesAreRefusedWhileConnected()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            IPmFlexRayMonitoringPlatform automation = platform;
            // The parameter is fetched before Connect.
            PmFlexRayMonitoringCommunicationControllerProperty parameter = platform.FlexRaySettings.CommunicationControllerSettings[0];
            automation.Connect();

            Assert.Throws<InvalidOperationException>(() => platform.FlexRaySettings.UpdateBitEvaluation = true);
            Assert.Throws<InvalidOperationException>(() => automation.FlexRaySettings.KeySlot.SlotIdentifier = 7);
            Assert.Throws<InvalidOperationException>(() => automation.InterfaceSelection.SelectedInterface = "B");
            Assert.Throws<InvalidOperationException>(() => parameter.Value = "9");
            Assert.Equal(0, Device(platform, "UpdateBitEvaluation"));
            Assert.Equal(5, Device(platform, "KeySlotUsageSlotId"));
            Assert.Equal("A", Device(platform, "SelectedInterface"));
            Assert.Equal("1", Device(platform, "gdMacrotick"));
            Assert.Equal("1", parameter.Value);
        }

        [Fact]
        public void FailedDeviceReadsGiveComException()
        {
            FlexRayMonitoringPlatform platform = new FlexRayMonitoringPlatform();
            Assert.Throws<COMException>(() => platform.FlexRaySettings.UpdateBitEvaluation);
            Assert.Throws<COMException>(() => platform.FlexRaySettings.KeySlot.SlotIdentifier);
            Assert.Throws<COMException>(() => platform.InterfaceSelection);
            Assert.Throws<COMException>(() => platform.FlexRaySettings.CommunicationControllerSettings);
            // A parameter list that names a parameter whose value is not stored still fails.
            platform.SetDevicePropertyValue("CCParameterList", new string[] { "gdMacrotick" });
            Assert.Throws<COMException>(() => platform.FlexRaySettings.CommunicationControllerSettings);
        }

        [Fact]
        public void SlotIdOutOfRangeIsClampedFromTheGridAndRefusedFromAutomation()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            PmFlexRayMonitoringKeySlotUsage keySlot = platform.FlexRaySettings.KeySlot;
            keySlot.SlotIdentifier = 2048;
            Assert.Equal(2047, Device(platform, "KeySlotUsageSlotId"));
            keySlot.SlotIdentifier = -1;
            Assert.Equal(0, Device(platform, "KeySlotUsageSlotId"));

            IPmFlexRayMonitoringKeySlotUsage automated = keySlot;
            Assert.Throws<ArgumentOutOfRangeException>(() => automated.SlotIdentifier = 2048);
            Assert.Throws<ArgumentOutOfRangeException>(() => automated.SlotIdentifier = -1);
            Assert.Equal(0, Device(platform, "KeySlotUsageSlotId"));
        }

        [Fact]
        public void UnknownKeySlotTokensAndTypesAreRefused()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            PmFlexRayMonitoringKeySlotUsage keySlot = platform.FlexRaySettings.KeySlot;
            platform.SetDevicePropertyValue("KeySlotUsageType", "STARTUP_SYNC");
            Assert.Throws<ArgumentException>(() => keySlot.Type);
            Assert.Throws<ArgumentException>(() => keySlot.Type = (FlexRayKeySlotUsageType)7);
            Assert.Equal("STARTUP_SYNC", Device(platform, "KeySlotUsageType"));
        }

        [Fact]
        public void ParametersGoneFromTheDeviceDisappearAndKeptOnesStayTheSameObjects()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            PmFlexRayMonitoringCommunicationControllerSettings settings = platform.FlexRaySettings.CommunicationControllerSettings;
            PmFlexRayMonitoringCommunicationControllerProperty kept = settings[1];
            PmFlexRayMonitoringCommunicationControllerProperty gone = settings[0];
            int listChanges = 0;
            settings.ListChanged += (sender, e) => listChanges++;

            platform.SetDevicePropertyValue("CCParameterList", new string[] { "gMacroPerCycle", "gCycleCount" });
            platform.SetDevicePropertyValue("gMacroPerCycle", "4000");
            platform.SetDevicePropertyValue("gCycleCount", "64");
            Assert.Same(settings, platform.FlexRaySettings.CommunicationControllerSettings);
            Assert.Equal(new string[] { "gMacroPerCycle", "gCycleCount" }, settings.ConvertAll(p => p.Name));
            Assert.Same(kept, settings[0]);
            Assert.Equal("4000", kept.Value);
            Assert.Equal(1, listChanges);

            // Once a parameter has been removed, writing it from the grid is silently dropped and
            // writing it through automation throws ArgumentException; in both cases the device
            // value is left alone.
            gone.Value = "3";
            Assert.Equal("1", Device(platform, "gdMacrotick"));
            Assert.Throws<ArgumentException>(() => ((IPmFlexRayCommunicationControllerProperty)gone).Value = "3");
            Assert.Equal("1", Device(platform, "gdMacrotick"));
        }

        [Fact]
        public void UnknownInterfacesAreIgnoredFromTheGridAndRefusedFromAutomation()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            platform.InterfaceSelectionForPropertyGrid.SelectedInterface = "Z";
            Assert.Equal("A", Device(platform, "SelectedInterface"));
            IPmFlexRayInterfaceSelection automated = ((IPmFlexRayMonitoringPlatform)platform).InterfaceSelection;
            Assert.Throws<ArgumentException>(() => automated.SelectedInterface = "Z");
            Assert.Equal("A", Device(platform, "SelectedInterface"));
        }

        [Fact]
        public void ParameterIndexThatIsNoNumberIsRefused()
        {
            IPmFlexRayCommunicationControllerSettings settings = ((IPmFlexRayMonitoringPlatform)CreatePlatform()).FlexRaySettings.CommunicationControllerSettings;
            Assert.Throws<ArgumentException>(() => settings.Item(new object()));
            Assert.Throws<ArgumentOutOfRangeException>(() => settings.Item(2));
        }

        [Fact]
        public void BlockedConfigurationRefusesAutomatedWrites()
        {
            FlexRayMonitoringPlatform platform = CreatePlatform();
            // Both wrappers are obtained before the block is set, so the block is checked at write
            // time rather than when the wrapper is fetched.
            IPmFlexRayMonitoringSettings settings = ((IPmFlexRayMonitoringPlatform)platform).FlexRaySettings;
            IPmFlexRayInterfaceSelection selection = ((IPmFlexRayMonitoringPlatform)platform).InterfaceSelection;
            AppDomain.CurrentDomain.SetData(CONFIGURATION_ALLOWED, new object[] { false, "blocked" });
            try
            {
                Assert.Equal("blocked", Assert.Throws<InvalidOperationException>(() => settings.KeySlot.SlotIdentifier = 7).Message);
                Assert.Throws<InvalidOperationException>(() => settings.KeySlot.Type = FlexRayKeySlotUsageType.SYNC);
                Assert.Throws<InvalidOperationException>(() => settings.CommunicationControllerSettings.Item(0).Value = "9");
                Assert.Throws<InvalidOperationException>(() => selection.SelectedInterface = "B");
                // With a null message the block no longer applies, so this write of 8 reaches the
                // device.
                AppDomain.CurrentDomain.SetData(CONFIGURATION_ALLOWED, new object[] { false, null });
                settings.KeySlot.SlotIdentifier = 8;
            }
            finally
            {
                // Cleared in finally, so a failing assertion cannot leave writes blocked for the
                // tests that run after this one.
                AppDomain.CurrentDomain.SetData(CONFIGURATION_ALLOWED, null);
            }
            Assert.Equal(8, Device(platform, "KeySlotUsageSlotId"));
            // None of the blocked writes reached the device: the type token, the parameter value
            // and the interface selection are all unchanged.
            Assert.Equal("", Device(platform, "KeySlotUsageType"));
            Assert.Equal("1", Device(platform, "gdMacrotick"));
            Assert.Equal("A", Device(platform, "SelectedInterface"));
        }
    }
}
