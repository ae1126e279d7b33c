using System;
using System.ComponentModel;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.FlexRay;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects.FlexRayMonitoring
{
    /// <summary>
    /// Provides properties and methods to access FlexRay MONITORING communication controller properties from within a property grid.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmFlexRayCommunicationControllerProperty))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public class PmFlexRayMonitoringCommunicationControllerProperty : DeviceCallHelperBase, IPmFlexRayCommunicationControllerProperty, INotifyPropertyChanged
    {
        /// <summary>
        /// The name of the controller parameter.
        /// </summary>
        private string m_Name;
        /// <summary>
        /// The value of the controller parameter.
        /// </summary>
        private string m_Value;
        /// <summary>
        /// The PmFlexRayMonitoringCommunicationControllerSettings collection that contains this instance.
        /// </summary>
        private PmFlexRayMonitoringCommunicationControllerSettings m_CCCollection;

        /// <summary>
        /// Initializes a new instance of the PmFlexRayMonitoringCommunicationControllerProperty class.
        /// </summary>
        /// <param name="CCCollection">The PmFlexRayMonitoringCommunicationControllerSettings collection that contains this instance.</param>
        /// <param name="parameter">The controller parameter.</param>
        /// <param name="basePlatform">The base platform.</param>
        public PmFlexRayMonitoringCommunicationControllerProperty(PmFlexRayMonitoringCommunicationControllerSettings CCCollection, 
                                                        ParameterListEntry parameter, DeviceExtensionBase basePlatform)
            :
            base(basePlatform)
        {
            // Keeps a reference back to the owning collection so the Value setter can check that
            // this parameter name is still present before it writes.
            m_CCCollection = CCCollection;
            // Name and Value are copied once from the entry. Later changes to the entry are not
            // seen; only UpdateValue or the Value setter change m_Value.
            m_Name = parameter.Name;
            m_Value = parameter.Value;
        }

        /// <summary>
        /// The connection state.
        /// </summary>
        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get
            {
                // Disconnected is the fallback, so the grid binding below keeps the Value editable
                // even when the platform cannot report its state.
                ConnectionState state = ConnectionState.CONNECTION_STATE_DISCONNECTED;

                try
                {
                    // Any exception from the platform is swallowed here. A failed read counts as
                    // disconnected and is never raised to the property grid.
                    state = m_BasePlatform.ConnectionState;
                }
                catch (Exception)
                {

                }

                return state;
            }
        }

        /// <summary>
        /// The name of the controller parameter.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// The current value of the controller parameter.
        /// </summary>
        [Visualization.PropertyGrid.DependencyInvokeBinding("ConnectionState", ConnectionState.CONNECTION_STATE_DISCONNECTED)]     
        [Visualization.HelpID((uint)HelpIds.COMMUNICATION_CONTROLLER_SETTING_VALUE)]
        [Visualization.PropertyGrid.LocalizableDisplayName("IDS_DISPLAY_NAME_COM_CONTROLLER_SETTING_VALUE", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        [Visualization.PropertyGrid.LocalizableDescription("IDS_DESCRIPTION_COM_CONTROLLER_SETTING_VALUE", "torneTec.PlatformObjects.Properties.Resources", assemblyAttribute.Source)]
        public string Value
        {
            get { return m_Value; }
            set
            {
                // This check runs first, so nothing is stored, sent or announced while the device
                // is connected.
                m_BasePlatform.CheckDeviceStateDisconnected();
                // A name missing from the collection is ignored when set from the grid. Only
                // automated callers get an ArgumentException.
                if (m_CCCollection.Contains(Name))
                {
                    // The field is set before SetCCParameter runs, so if that call throws, the
                    // local value has already changed.
                    m_Value = value;
                    // The value is pushed to the device under this parameter's name. Value here
                    // reads back the field that was just assigned.
                    SetCCParameter(m_Name, Value);
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                }
                else
                    if (m_BasePlatform.IsAutomated)
                        throw new ArgumentException();
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs if a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Updates the stored value of this instance with a new one.
        /// </summary>
        /// <param name="newValue">The new value of this instance.</param>
        public void UpdateValue(string newValue)
        {
            // This only refreshes the cached value from a device read. It does not check the
            // connection state, write to the device or raise PropertyChanged.
            m_Value = newValue;
        }

        /// <summary>
        /// Gets a string that represents this FlexRay MONITORING communication controller property instance.
        /// </summary>
        /// <returns>The name of this FlexRay MONITORING communication controller property instance.</returns>
        public override string ToString()
        {
            return Name;
        }

        #region IPmFlexRayCommunicationControllerProperty members

        /// <summary>
        /// Invoker for the STA thread
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        string IPmFlexRayCommunicationControllerProperty.Name
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda calls this same explicit member again, so on the STA thread it
                    // takes the else branch and sets the automation flag there.
                    STAInvoker.STACallWrapper<string> getter = () => ((IPmFlexRayCommunicationControllerProperty)this).Name;                    
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    // The automation flag is held for the inner call. It marks the access as
                    // coming from an automation client.
                    using (new AutomationFlag(true))
                    {
                        return this.Name;
                    }
                }
            }   
        }

        string IPmFlexRayCommunicationControllerProperty.Value
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> getter = () => ((IPmFlexRayCommunicationControllerProperty)this).Value;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    // Under this flag the public Value getter runs exactly as it does in the grid;
                    // only the caller context differs.
                    using (new AutomationFlag(true))
                    {
                        return this.Value;
                    }
                }
            }

            set
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    // The setter is marshalled to the STA thread with the new value, and the
                    // configuration-allowed check then runs on that thread.
                    STAInvoker.STACallWrapperVoid<string> setter = newValue => ((IPmFlexRayCommunicationControllerProperty)this).Value = newValue;
                    m_STAInvoker.Call(setter, value);
                }
                else
                {
                    // The flag must be active during this.Value so that an unknown name throws
                    // instead of being silently ignored.
                    using (new AutomationFlag(true))
                    {
                        //event check flag                        
                        object[] eventParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        // Configuration is blocked only when the AppDomain slot holds exactly two
                        // items: a false bool, then a string message. Any other shape lets the
                        // write go ahead.
                        if (eventParams != null && eventParams.Length == 2 && eventParams[0] is bool && ((bool)eventParams[0]) == false)
                        {
                            string eventErrMsg = eventParams[1] as string;
                            // A false flag with no string message does not block the write.
                            if (eventErrMsg != null)
                            {
                                //do not call the event                        
                                throw new InvalidOperationException(eventErrMsg);
                            }
                        }
                        this.Value = value;
                    }   
                }
            }
        }

        #endregion
    }
}
