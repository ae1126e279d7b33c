using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.PlatformObjects.FlexRay
{
    /// <summary>
    /// Provides the FlexRay interfaces of the device and the one selected for the platform.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmFlexRayInterfaceSelection))]
    public class PmFlexRayInterfaceSelection : DeviceCallHelperBase, IPmFlexRayInterfaceSelection
    {
        /// <summary>
        /// Device property key for the names of the available FlexRay interfaces.
        /// </summary>
        private const string DEV_PROP_KEY_AVAILABLE_INTERFACES = "AvailableInterfaces";
        /// <summary>
        /// Device property key for the name of the selected FlexRay interface.
        /// </summary>
        private const string DEV_PROP_KEY_SELECTED_INTERFACE = "SelectedInterface";

        /// <summary>
        /// The available interfaces as last read from the device.
        /// </summary>
        private List<string> m_AvailableInterfaces = new List<string>();

        /// <summary>
        /// Initializes a new instance of the PmFlexRayInterfaceSelection class.
        /// </summary>
        /// <param name="basePlatform">The base platform.</param>
        public PmFlexRayInterfaceSelection(DeviceExtensionBase basePlatform)
            :
            base(basePlatform)
        {
        }

        /// <summary>
        /// The available interfaces as last read by <see cref="UpdateCollections"/>.
        /// </summary>
        public List<string> AvailableInterfaces
        {
            get { return m_AvailableInterfaces; }
        }

        /// <summary>
        /// Reads the available interfaces from the device again.
        /// </summary>
        public void UpdateCollections()
        {
            object temp = null;
            if (!m_BasePlatform.GetDevicePropertyValue(DEV_PROP_KEY_AVAILABLE_INTERFACES, out temp))
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
            m_AvailableInterfaces.Clear();
            m_AvailableInterfaces.AddRange((string[])temp);
        }

        /// <summary>
        /// The selected interface. A name that is not available is ignored when set from the grid;
        /// automated callers get an ArgumentException.
        /// </summary>
        public string SelectedInterface
        {
            get
            {
                object temp = null;
                if (!m_BasePlatform.GetDevicePropertyValue(DEV_PROP_KEY_SELECTED_INTERFACE, out temp))
                    throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                return (string)temp;
            }
            set
            {
                m_BasePlatform.CheckDeviceStateDisconnected();
                if (m_AvailableInterfaces.Contains(value))
                {
                    if (!m_BasePlatform.SetDevicePropertyValue(DEV_PROP_KEY_SELECTED_INTERFACE, value))
                        throw new COMException(CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
                }
                else
                    if (m_BasePlatform.IsAutomated)
                        throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets a string that represents this interface selection.
        /// </summary>
        /// <returns>The selected interface.</returns>
        public override string ToString()
        {
            return SelectedInterface;
        }

        #region IPmFlexRayInterfaceSelection members

        /// <summary>
        /// Invoker for the STA thread
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        string[] IPmFlexRayInterfaceSelection.AvailableInterfaces
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string[]> getter = () => ((IPmFlexRayInterfaceSelection)this).AvailableInterfaces;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.AvailableInterfaces.ToArray();
                    }
                }
            }
        }

        string IPmFlexRayInterfaceSelection.SelectedInterface
        {
            get
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> getter = () => ((IPmFlexRayInterfaceSelection)this).SelectedInterface;
                    return m_STAInvoker.Call(getter);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.SelectedInterface;
                    }
                }
            }

            set
            {
                //check if we have to invoke to the STA thread
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> setter = newValue => ((IPmFlexRayInterfaceSelection)this).SelectedInterface = newValue;
                    m_STAInvoker.Call(setter, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        //event check flag
                        object[] eventParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        if (eventParams != null && eventParams.Length == 2 && eventParams[0] is bool && ((bool)eventParams[0]) == false)
                        {
                            string eventErrMsg = eventParams[1] as string;
                            if (eventErrMsg != null)
                            {
                                //do not call the event
                                throw new InvalidOperationException(eventErrMsg);
                            }
                        }
                        this.SelectedInterface = value;
                    }
                }
            }
        }

        #endregion
    }
}
