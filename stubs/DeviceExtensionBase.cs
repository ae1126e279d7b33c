// Stand-in for the host's side of a device extension (torneTec.PlatformObjects.DeviceExtensionBase,
// IPlatformMeasurement, CommonResources): the platform's states, its measurement calls and an
// in-memory store in place of the FlexRay device's properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects.Common.Resources
{
    public static class CommonResources
    {
        public const string IDS_EXCEPT_PROP_READ_ERROR = "The device property could not be read.";
        public const string IDS_EXCEPT_PROP_WRITE_ERROR = "The device property could not be written.";
    }
}

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// The host calls these on the extension when the platform's state changes.
    /// </summary>
    public interface IPlatformMeasurement
    {
        int OnPlatformConnected();
        int OnPlatformDisconnected();
        int OnPlatformPlugged();
        int OnPlatformUnplugged();
        int OnPlatformMeasurementDataLost();
        int OnPlatformMeasurementStarted();
        int OnPlatformMeasurementStarting();
        int OnPlatformMeasurementStartingFailed();
        int OnPlatformMeasurementStopped();
    }

    public abstract class DeviceExtensionBase
    {
        private readonly Dictionary<string, object> m_DeviceProperties = new Dictionary<string, object>();
        private string m_Name = "";
        private object m_VariableDescriptions;
        private object m_ActiveVariableDescription;
        private ConnectionState m_ConnectionState = ConnectionState.CONNECTION_STATE_DISCONNECTED;
        private MeasurementState m_MeasurementState = MeasurementState.MEASUREMENT_STATE_STOPPED;
        private bool m_OnlineCalibration;

        protected abstract Guid GetDeviceGuid();

        public abstract PlatformType ProvidedPlatformType { get; }

        protected abstract int GetSubModuleNumber();

        [Browsable(false)]
        public Guid DeviceGuid
        {
            get { return GetDeviceGuid(); }
        }

        [Browsable(false)]
        public int SubModuleNumber
        {
            get { return GetSubModuleNumber(); }
        }

        public virtual object[] ProvideWizardPages(WizardPurpose Purpose, int CommandID)
        {
            return new object[0];
        }

        [Browsable(false)]
        public virtual string TypeInternal
        {
            get { return ProvidedPlatformType.ToString(); }
        }

        [Browsable(false)]
        public virtual string ActiveVariableDescriptionInternal
        {
            get { return Convert.ToString(m_ActiveVariableDescription); }
        }

        public virtual int OnSingleDevicePropertyChanged(string DevicePropertyName)
        {
            return HRESULT.S_OK;
        }

        public virtual int OnMultipleDevicePropertiesChanged(ref string[] DevicePropertyNames)
        {
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Asks the property grid to show the object's properties anew.
        /// </summary>
        protected void Update(object component, string propertyName)
        {
            TypeDescriptor.Refresh(component);
        }

        protected int FireEvent(EventHandler<EventArgs> handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
            return HRESULT.S_OK;
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        [Browsable(false)]
        public string DisplayName
        {
            get { return m_Name; }
        }

        [Browsable(false)]
        public string UniqueName
        {
            get { return ProvidedPlatformType + "/" + m_Name; }
        }

        [Browsable(false)]
        public bool IsAssignable
        {
            get { return m_ConnectionState == ConnectionState.CONNECTION_STATE_DISCONNECTED; }
        }

        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get { return m_ConnectionState; }
        }

        [Browsable(false)]
        public Capabilities Capabilities
        {
            get { return Capabilities.CAPABILITY_MEASUREMENT | Capabilities.CAPABILITY_ONLINE_CALIBRATION; }
        }

        [Browsable(false)]
        public PlatformType Type
        {
            get { return ProvidedPlatformType; }
        }

        [Browsable(false)]
        public MeasurementState MeasurementState
        {
            get { return m_MeasurementState; }
        }

        [Browsable(false)]
        public object VariableDescriptions
        {
            get { return m_VariableDescriptions; }
            set { m_VariableDescriptions = value; }
        }

        [Browsable(false)]
        public object ActiveVariableDescription
        {
            get { return m_ActiveVariableDescription; }
            set { m_ActiveVariableDescription = value; }
        }

        /// <summary>
        /// True while an automation client's call runs on this thread.
        /// </summary>
        [Browsable(false)]
        public bool IsAutomated
        {
            get { return AutomationFlag.IsAutomated; }
        }

        /// <summary>
        /// Reads a device property; false when the device does not hold it.
        /// </summary>
        public bool GetDevicePropertyValue(string key, out object value)
        {
            return m_DeviceProperties.TryGetValue(key, out value);
        }

        public bool SetDevicePropertyValue(string key, object value)
        {
            m_DeviceProperties[key] = value;
            return true;
        }

        public void CheckDeviceStateDisconnected()
        {
            if (m_ConnectionState != ConnectionState.CONNECTION_STATE_DISCONNECTED)
                throw new InvalidOperationException("The device is not disconnected.");
        }

        public void Connect()
        {
            m_ConnectionState = ConnectionState.CONNECTION_STATE_CONNECTED;
            Measurement.OnPlatformConnected();
        }

        public void Disconnect()
        {
            if (m_MeasurementState == MeasurementState.MEASUREMENT_STATE_RUNNING)
                StopMeasurement();
            m_OnlineCalibration = false;
            m_ConnectionState = ConnectionState.CONNECTION_STATE_DISCONNECTED;
            Measurement.OnPlatformDisconnected();
        }

        public bool CanStartMeasurement()
        {
            return m_ConnectionState == ConnectionState.CONNECTION_STATE_CONNECTED
                && m_MeasurementState == MeasurementState.MEASUREMENT_STATE_STOPPED;
        }

        public bool CanStopMeasurement()
        {
            return m_MeasurementState == MeasurementState.MEASUREMENT_STATE_RUNNING;
        }

        public void StartMeasurement()
        {
            Measurement.OnPlatformMeasurementStarting();
            if (!CanStartMeasurement())
            {
                Measurement.OnPlatformMeasurementStartingFailed();
                throw new InvalidOperationException("The measurement cannot be started.");
            }
            m_MeasurementState = MeasurementState.MEASUREMENT_STATE_RUNNING;
            Measurement.OnPlatformMeasurementStarted();
        }

        public void StopMeasurement()
        {
            if (!CanStopMeasurement())
                throw new InvalidOperationException("No measurement is running.");
            m_MeasurementState = MeasurementState.MEASUREMENT_STATE_STOPPED;
            Measurement.OnPlatformMeasurementStopped();
        }

        public bool CanStartOnlineCalibration()
        {
            return m_ConnectionState == ConnectionState.CONNECTION_STATE_CONNECTED && !m_OnlineCalibration;
        }

        public bool CanStopOnlineCalibration()
        {
            return m_OnlineCalibration;
        }

        public void StartOnlineCalibration()
        {
            if (!CanStartOnlineCalibration())
                throw new InvalidOperationException("Online calibration cannot be started.");
            m_OnlineCalibration = true;
        }

        public void StopOnlineCalibration()
        {
            if (!CanStopOnlineCalibration())
                throw new InvalidOperationException("Online calibration is not running.");
            m_OnlineCalibration = false;
        }

        /// <summary>
        /// The extension's callbacks for the platform's state changes.
        /// </summary>
        private IPlatformMeasurement Measurement
        {
            get { return (IPlatformMeasurement)this; }
        }
    }
}
