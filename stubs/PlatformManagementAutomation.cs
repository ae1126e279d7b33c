// Stand-in for the host's platform management interface definitions (torneTec.InterfaceDefinitions.PlatformManagement,
// torneTec.PlatformManagement.Automation): the enumerations and the automation interfaces the extension implements.
using System;
using System.Collections;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    public enum PlatformType
    {
        FlexRayMonitoring
    }

    public enum WizardPurpose
    {
        NewConfigurationDevice,
        EditConfigurationDevice
    }
}

namespace torneTec.PlatformManagement.Automation
{
    using torneTec.InterfaceDefinitions.PlatformManagement;

    public enum ConnectionState
    {
        CONNECTION_STATE_DISCONNECTED,
        CONNECTION_STATE_PLUGGED,
        CONNECTION_STATE_CONNECTED
    }

    public enum MeasurementState
    {
        MEASUREMENT_STATE_STOPPED,
        MEASUREMENT_STATE_RUNNING
    }

    [Flags]
    public enum Capabilities
    {
        CAPABILITY_MEASUREMENT = 1,
        CAPABILITY_ONLINE_CALIBRATION = 2
    }

    public enum FlexRayKeySlotUsageType
    {
        NONE,
        SYNC,
        STARTUP_SYNC
    }

    public interface IPmFlexRayInterfaceSelection
    {
        string[] AvailableInterfaces { get; }
        string SelectedInterface { get; set; }
    }

    public interface IPmFlexRayCommunicationControllerProperty
    {
        string Name { get; }
        string Value { get; set; }
    }

    public interface IPmFlexRayCommunicationControllerSettings
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IPmFlexRayCommunicationControllerProperty Item(object Index);
    }

    public interface IPmFlexRayMonitoringKeySlotUsage
    {
        FlexRayKeySlotUsageType Type { get; set; }
        int SlotIdentifier { get; set; }
    }

    public interface IPmFlexRayMonitoringSettings
    {
        IPmFlexRayCommunicationControllerSettings CommunicationControllerSettings { get; }
        IPmFlexRayMonitoringKeySlotUsage KeySlot { get; }
    }

    public interface IPmFlexRayMonitoringPlatform
    {
        IPmFlexRayInterfaceSelection InterfaceSelection { get; }
        IPmFlexRayMonitoringSettings FlexRaySettings { get; }
        string Name { get; }
        string DisplayName { get; }
        string UniqueName { get; }
        bool IsAssignable { get; }
        ConnectionState ConnectionState { get; }
        Capabilities Capabilities { get; }
        PlatformType Type { get; }
        MeasurementState MeasurementState { get; }
        object VariableDescriptions { get; }
        object ActiveVariableDescription { get; }
        bool CanStartMeasurement();
        bool CanStopMeasurement();
        void StartMeasurement();
        void StopMeasurement();
        void Connect();
        void Disconnect();
        bool CanStartOnlineCalibration();
        bool CanStopOnlineCalibration();
        void StartOnlineCalibration();
        void StopOnlineCalibration();
    }
}
