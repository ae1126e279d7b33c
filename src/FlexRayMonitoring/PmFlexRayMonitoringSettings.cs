/*
 * Groups a FlexRay monitoring device's settings for the property grid and COM automation. These
 * are an update-bit-evaluation flag, a key slot usage object and a communication controller
 * settings collection. The flag is read and written directly on the device as an int 0 or 1 and
 * surfaced as a bool. The two child objects are created once in the constructor over the same
 * platform. Each read of the controller settings first fetches the current parameter list and
 * pushes it into the collection before returning it. Explicit interface getters go through the STA
 * invoker when required and set the automation flag before delegating to the public getters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.FlexRay;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects.FlexRayMonitoring
{
    /// <summary>
    /// Provides properties and methods to access FlexRay MONITORING settings from within a property grid.
    /// </summary>
    [ComDefaultInterface(typeof(IPmFlexRayMonitoringSettings))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PmFlexRayMonitoringSettings : DeviceCallHelperBase, IPmFlexRayMonitoringSettings, INotifyPropertyChanged 
    {
        /// <summary>
        /// The base platform of this instance.
        /// </summary>
        private DeviceExtensionBase m_Platform;

        /// <summary>
        /// Instance of the key slot usage settings.
        /// </summary>
        private PmFlexRayMonitoringKeySlotUsage m_KeySlot;

        /// <summary>
        /// The FlexRay MONITORING communication controller settings collection.
        /// </summary>
        private PmFlexRayMonitoringCommunicationControllerSettings m_CommunicationControllerSettings; 

        /// <summary>
        /// The FlexRay SlotStatusUpdateFilter bit evaluation device defines command.
        /// </summary>
        private const string DEV_PROP_KEY_UPDATE_BIT_EVALUATION = "UpdateBitEvaluation";

        /// <summary>
        /// Initializes a new instance of the PmFlexRayMonitoringSettings class.
        /// </summary>
        /// <param name="basePlatform">The base platform.</param>
        public PmFlexRayMonitoringSettings(DeviceExtensionBase basePlatform)
            :
            base(basePlatform)
        {
            // The platform is also passed to the base class and to both child objects, so all
            // three read and write the same device.
            m_Platform = basePlatform;
            m_KeySlot = new PmFlexRayMonitoringKeySlotUsage(basePlatform);
            m_CommunicationControllerSettings = new PmFlexRayMonitoringCommunicationControllerSettings(basePlatform);
        }

        /// <summary>
        /// The connection state.
        /// </summary>
        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            // Same fallback as in the key slot class: if the platform throws, disconnected is
            // reported.
            get
            {
                ConnectionState state = ConnectionState.CONNECTION_STATE_DISCONNECTED;

                try
                {
                    state = m_Platform.ConnectionState;
                }
                catch (Exception)
                {

                }

                return state;
            }
        }

        /// <summary>
        /// Indicates whether the cluster status should be updated within a cycle or only at the end of a cycle.
        /// </summary>
        [Visualization.PropertyGrid.DependencyInvokeBinding("ConnectionState", ConnectionState.CONNECTION_STATE_DISCONNECTED)]     
        [Visualization.HelpID((uint)HelpIds.UPDATE_BIT_EVALUATION)]
        [Visualization.PropertyGrid.LocalizableDisplayName("IDS_DISPLAY_NAME_UPDATE_BIT_EVALUATION", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.LocalizableDescription("IDS_DESCRIPTION_UPDATE_BIT_EVALUATION", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.SortOrder(-50)]
        public bool UpdateBitEvaluation
        {
            get
            {
                object temp = null;
                // The flag is read from the device each time; a failed read throws a COMException
                // with the read-error text.
                if (!m_Platform.GetDevicePropertyValue(DEV_PROP_KEY_UPDATE_BIT_EVALUATION, out temp))
                    throw new COMException(torneTec.PlatformObjects.Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                // Any nonzero int reads as true, for example 2 gives true. A non-int stored value
                // throws InvalidCastException on this cast.
                if ((int)temp == 0)
                    return false;
                else
                    return true;
            }
            set
            {
                m_Platform.CheckDeviceStateDisconnected();
                // The bool is written as an int: true as 1, false as 0.
                int val = 0;
                if (value)
                    val = 1;
                if (!m_Platform.SetDevicePropertyValue(DEV_PROP_KEY_UPDATE_BIT_EVALUATION, val))
                {
                    throw new COMException(torneTec.PlatformObjects.Common.Resources.CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                }
                // The event carries the device key string, which equals this property's name
                // "UpdateBitEvaluation", so listeners see the property name.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(DEV_PROP_KEY_UPDATE_BIT_EVALUATION));
            }
        }

        /// <summary>
        /// The key slot usage type.
        /// </summary>
        [Visualization.HelpID((uint)HelpIds.KEY_SLOT_USAGE)]
        [Visualization.PropertyGrid.LocalizableDisplayName("IDS_DISPLAY_NAME_KEY_SLOT_USAGE", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.LocalizableDescription("IDS_DESCRIPTION_KEY_SLOT_USAGE", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Visualization.PropertyGrid.SortOrder(-30)]
        public PmFlexRayMonitoringKeySlotUsage KeySlot
        {
            get
            {
                // The same instance is returned on every access; it needs no refresh because its
                // properties read the device directly.
                return m_KeySlot;
            }
        }

        /// <summary>
        /// The communication controller settings.
        /// </summary>
        [Visualization.PropertyGrid.LocalizableDescription("IDS_DESCRIPTION_COM_CONTROLLER_SETTINGS", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.HelpID((uint)HelpIds.COMMUNICATION_CONTROLLER_SETTINGS)]
        [Visualization.PropertyGrid.LocalizableDisplayName("IDS_DISPLAY_NAME_COM_CONTROLLER_SETTINGS", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Visualization.PropertyGrid.SortOrder(-40)]
        public PmFlexRayMonitoringCommunicationControllerSettings CommunicationControllerSettings
        {
            get
            {
                List<ParameterListEntry> lsCCParameter;
                // The controller parameter list is fetched fresh on every access through the
                // inherited helper.
                this.GetCCParameterList(out lsCCParameter);

                // The same collection object is updated with the fetched list and returned, so
                // earlier references receive the update too.
                m_CommunicationControllerSettings.UpdateControllerSettings(lsCCParameter);

                return m_CommunicationControllerSettings;
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs if a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IPmFlexRayMonitoringSettings members

        /// <summary>
        /// Invoker for the STA thread
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        IPmFlexRayCommunicationControllerSettings IPmFlexRayMonitoringSettings.CommunicationControllerSettings
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // Reads from another thread are routed through the invoker, which re-enters
                    // this getter.
                    STAInvoker.STACallWrapper<IPmFlexRayCommunicationControllerSettings> getter = () => ((IPmFlexRayMonitoringSettings)this).CommunicationControllerSettings;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Delegating to the public getter means automation reads also trigger the
                        // parameter-list refresh above.
                        return this.CommunicationControllerSettings;
                    }
                }
            }
        }

        IPmFlexRayMonitoringKeySlotUsage IPmFlexRayMonitoringSettings.KeySlot
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // Same invoker routing as the controller settings getter, returning the shared
                    // key slot instance.
                    STAInvoker.STACallWrapper<IPmFlexRayMonitoringKeySlotUsage> getter = () => ((IPmFlexRayMonitoringSettings)this).KeySlot;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.KeySlot;
                    }
                }
            }
        }

        #endregion

    }
}
