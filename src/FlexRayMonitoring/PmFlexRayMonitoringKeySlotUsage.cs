/*
 * Exposes a FlexRay monitoring key slot's ID and usage type as property-grid and COM-automation
 * properties. Values are not cached: each get and set goes straight to the platform's device
 * property store under two fixed keys. Public setters first call the platform's disconnected-state
 * check, then validate and write the value, and raise PropertyChanged only after the write
 * succeeds. A failed device read or write becomes a COMException. The usage type is stored on the
 * device as a string and converted to and from FlexRayKeySlotUsageType by two private converters.
 * The explicit interface members route calls through the STA invoker when required, set an
 * automation flag, and for writes consult an AppDomain slot that can veto configuration before
 * delegating to the public properties.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.FlexRay;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects.FlexRayMonitoring
{
    /// <summary>
    /// Provides properties and methods to access FlexRay MONITORING key slot usage settings from within a property grid.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmFlexRayMonitoringKeySlotUsage))]
    public class PmFlexRayMonitoringKeySlotUsage : IPmFlexRayMonitoringKeySlotUsage, INotifyPropertyChanged
    {
        /// <summary>
        /// Device property key for the FlexRay communication controller keyslotID.
        /// </summary>
        private const string DEV_PROP_KEY_SLOT_USAGE_SLOT_ID = "KeySlotUsageSlotId";
        /// <summary>
        /// Device property key for the FlexRay communication controller keyslot usage type.
        /// </summary>
        private const string DEV_PROP_KEY_SLOT_USAGE_TYPE = "KeySlotUsageType";

        /// <summary>
        /// Key slot usage type 'NONE'.
        /// </summary>
        private const string KEY_SLOT_USAGE_TYPE_NONE = "NONE";
        /// <summary>
        /// Key slot usage type 'SYNC'.
        /// </summary>
        private const string KEY_SLOT_USAGE_TYPE_SYNC = "SYNC";
        /// <summary>
        /// Key slot usage type 'STARTUP SYNC'.
        /// </summary>
        private const string KEY_SLOT_USAGE_TYPE_STARTUP_SYNC = "STARTUP-SYNC";
        /// <summary>
        /// Key slot usage type empty.
        /// </summary>
        private const string KEY_SLOT_USAGE_TYPE_EMPTY = "";

        /// <summary>
        /// The base platform of this instance.
        /// </summary>
        private DeviceExtensionBase m_Platform;

        /// <summary>
        /// The connection state.
        /// </summary>
        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            // The DependencyInvokeBinding attributes on the other properties name this property
            // and its disconnected value, so its result is read by property name.
            get
            {
                // This default is returned when reading the platform's state throws, for example
                // when m_Platform is null, so this getter does not pass that exception on.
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
        /// FlexRay communication controller key slot ID.
        /// </summary>
        [Visualization.PropertyGrid.SortOrder(10)]
        [Visualization.PropertyGrid.LocalizableDisplayName("IDS_DISPLAY_NAME_KSU_KEY_SLOT_ID", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.LocalizableDescription("IDS_DESCRIPTION_KSU_KEY_SLOT_ID", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.DisplayFormat(Visualization.PropertyGrid.DisplayFormat.Decimal)]
        [Visualization.HelpID((uint)HelpIds.KEY_SLOT_ID)]
        [Visualization.PropertyGrid.DependencyInvokeBinding("ConnectionState", ConnectionState.CONNECTION_STATE_DISCONNECTED)]  
        public int SlotIdentifier
        {
            get
            {
                object temp = null;
                // The value is fetched from the device on every read. If the platform reports
                // failure, a COMException with the localized read-error text is thrown.
                if (!m_Platform.GetDevicePropertyValue(DEV_PROP_KEY_SLOT_USAGE_SLOT_ID, out temp))
                    throw new COMException(torneTec.PlatformObjects.Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                // This unboxing cast requires the stored value to be a boxed int; any other stored
                // type throws InvalidCastException.
                return (int)temp;
            }
            set
            {
                // Called before validation or writing, so whatever this device-state check
                // enforces takes effect before anything reaches the device.
                m_Platform.CheckDeviceStateDisconnected();
                // The allowed range is 0 through 2047. The helper's return value, not the raw
                // input, is what gets written, so how a value such as 3000 is handled depends on
                // the helper and the platform passed to it.
                value = FlexRayRangeCheckHelper.DoIntRangeCheck(value, 
                                                                0, 
                                                                2047, 
                                                                this.m_Platform);
                // PropertyChanged below is reached only after a successful write; a failed write
                // throws a COMException with the localized write-error text.
                if (!m_Platform.SetDevicePropertyValue(DEV_PROP_KEY_SLOT_USAGE_SLOT_ID, value))
                    throw new COMException(torneTec.PlatformObjects.Common.Resources.CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                // The event argument matches this property's name, so listeners refresh the right
                // grid entry.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SlotIdentifier"));
            }
        }

        /// <summary>
        /// The key slot type.
        /// </summary>
        [Visualization.PropertyGrid.SortOrder(0)]
        [Visualization.PropertyGrid.LocalizableDisplayName("IDS_DISPLAY_NAME_KSU_KEY_SLOT_USAGE_TYPE", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.LocalizableDescription("IDS_DESCRIPTION_KSU_KEY_SLOT_USAGE_TYPE", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.HelpID((uint)HelpIds.KEY_SLOT_TYPE)]
        [Visualization.PropertyGrid.DependencyInvokeBinding("ConnectionState", ConnectionState.CONNECTION_STATE_DISCONNECTED)]  
        public FlexRayKeySlotUsageType Type
        {
            get
            {
                object temp = null;
                // Same read pattern as SlotIdentifier: the value is read from the device every
                // time, and a failed read throws a COMException.
                if (!m_Platform.GetDevicePropertyValue(DEV_PROP_KEY_SLOT_USAGE_TYPE, out temp))
                    throw new COMException(torneTec.PlatformObjects.Common.Resources.CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                // The stored value must be a string. A null or unrecognised string falls through
                // to the converter's default branch and throws ArgumentException.
                return this.String2KeySlotUsageType((string)temp);
            }
            set
            {
                m_Platform.CheckDeviceStateDisconnected();
                // Rejects integers cast to the enum that match no named member, such as
                // (FlexRayKeySlotUsageType)99, before the device is touched.
                if (!Enum.IsDefined(typeof(FlexRayKeySlotUsageType), value))
                {
                    throw new ArgumentException();
                }
                // The enum is written in its device string form, for example STARTUP_SYNC becomes
                // "STARTUP-SYNC".
                if (!m_Platform.SetDevicePropertyValue(DEV_PROP_KEY_SLOT_USAGE_TYPE, this.KeySlotUsageType2String(value)))
                    throw new COMException(torneTec.PlatformObjects.Common.Resources.CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Type"));
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs if a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Initializes a new instance of the PmFlexRayMonitoringKeySlotUsage class.
        /// </summary>
        /// <param name="platform">The base platform.</param>
        public PmFlexRayMonitoringKeySlotUsage(DeviceExtensionBase platform)
        {
            // The platform is the only state held; both settings live on the device.
            m_Platform = platform;
        }

        /// <summary>
        /// Converts a key slot usage enumeration value to its string representation.
        /// </summary>
        /// <param name="enumValue">The enumeration value.</param>
        /// <returns>The converted string value.</returns>
        private string KeySlotUsageType2String(FlexRayKeySlotUsageType enumValue)
        {
            // Only NONE, SYNC and STARTUP_SYNC have device strings. Any other value, including a
            // defined member without a case here, reaches default and throws ArgumentException.
            string temp = "";
            switch (enumValue)
            {
                case FlexRayKeySlotUsageType.NONE:
                    {
                        temp = KEY_SLOT_USAGE_TYPE_NONE;
                        break;
                    }
                case FlexRayKeySlotUsageType.SYNC:
                    {
                        temp = KEY_SLOT_USAGE_TYPE_SYNC;
                        break;
                    }
                case FlexRayKeySlotUsageType.STARTUP_SYNC:
                    {
                        temp = KEY_SLOT_USAGE_TYPE_STARTUP_SYNC;
                        break;
                    }
                default:
                    throw new ArgumentException();
            }
            return temp;
        }

        /// <summary>
        /// Converts a string representation of a FlexRay keyslot usage type to its enumeration value.
        /// </summary>
        /// <param name="stringValue">The string representation of the keyslot usage type.</param>
        /// <returns>The enumeration value of the keyslot usage type.</returns>
        private FlexRayKeySlotUsageType String2KeySlotUsageType(string stringValue)
        {
            // The empty string and "NONE" both map to NONE, so a device with no type stored reads
            // as NONE. Writing NONE back then stores "NONE" rather than "".
            FlexRayKeySlotUsageType temp = FlexRayKeySlotUsageType.NONE;
            switch (stringValue)
            {
                case KEY_SLOT_USAGE_TYPE_EMPTY:
                    {
                        temp = FlexRayKeySlotUsageType.NONE;
                        break;
                    }
                case KEY_SLOT_USAGE_TYPE_NONE:
                    {
                        temp = FlexRayKeySlotUsageType.NONE;
                        break;
                    }
                case KEY_SLOT_USAGE_TYPE_SYNC:
                    {
                        temp = FlexRayKeySlotUsageType.SYNC;
                        break;
                    }
                case KEY_SLOT_USAGE_TYPE_STARTUP_SYNC:
                    {
                        temp = FlexRayKeySlotUsageType.STARTUP_SYNC;
                        break;
                    }
                default:
                    throw new ArgumentException();
            }
            return temp;
        }


        #region IPmFlexRayMonitoringKeySlotUsage members
       
        /// <summary>
        /// Invoker for the STA thread
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        FlexRayKeySlotUsageType IPmFlexRayMonitoringKeySlotUsage.Type
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda reads this same interface member again through the invoker, so
                    // the automation flag and the delegation below run inside the invoker's call.
                    STAInvoker.STACallWrapper<FlexRayKeySlotUsageType> getter = () => ((IPmFlexRayMonitoringKeySlotUsage)this).Type;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    // The using block guarantees the flag object is disposed when the getter
                    // returns or throws.
                    using (new AutomationFlag(true))
                    {
                        return this.Type;
                    }
                }
            }

            set
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<FlexRayKeySlotUsageType> setter = newValue => ((IPmFlexRayMonitoringKeySlotUsage)this).Type = newValue;
                    // A set made from another thread is handed to the invoker with the new value
                    // and re-enters this setter there.
                    m_STAInvoker.Call(setter, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        //event check flag
                        object[] eventParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        // A veto happens only when the slot holds a two-element array whose first
                        // element is the boolean false and whose second is a string. For example,
                        // {false, "msg"} throws InvalidOperationException("msg") and nothing is
                        // written. A missing slot, a true first element, or a non-string message
                        // such as {false, null} lets the write go ahead.
                        if (eventParams != null && eventParams.Length == 2 && eventParams[0] is bool && ((bool)eventParams[0]) == false)
                        {
                            string eventErrMsg = eventParams[1] as string;
                            if (eventErrMsg != null)
                            {
                                //do not call the event                        
                                throw new InvalidOperationException(eventErrMsg);
                            }
                        }
                        // Delegating to the public setter means automation writes get the same
                        // state check, enum validation and PropertyChanged notification as grid
                        // edits.
                        this.Type = value;
                    }
                }
            }
        }

        int IPmFlexRayMonitoringKeySlotUsage.SlotIdentifier
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // Same marshalling as the Type getter, here returning the slot ID read from
                    // the device.
                    STAInvoker.STACallWrapper<int> getter = () => ((IPmFlexRayMonitoringKeySlotUsage)this).SlotIdentifier;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.SlotIdentifier;
                    }
                }
            }

            set
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // A cross-thread write is routed through the invoker and re-enters this setter
                    // with the same value.
                    STAInvoker.STACallWrapperVoid<int> setter = newValue => ((IPmFlexRayMonitoringKeySlotUsage)this).SlotIdentifier = newValue;
                    m_STAInvoker.Call(setter, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        //event check flag
                        object[] eventParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        // Same configuration veto as the Type setter, checked before the range
                        // check or any device write.
                        if (eventParams != null && eventParams.Length == 2 && eventParams[0] is bool && ((bool)eventParams[0]) == false)
                        {
                            string eventErrMsg = eventParams[1] as string;
                            if (eventErrMsg != null)
                            {
                                //do not call the event                        
                                throw new InvalidOperationException(eventErrMsg);
                            }
                        }
                        // Going through the public setter applies the 0 to 2047 range check to
                        // automation writes as well.
                        this.SlotIdentifier = value;
                    }
                }
            }
        }
        #endregion

    }
}
