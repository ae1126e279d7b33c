using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.PlatformObjects.FlexRay
{
    /// <summary>
    /// Base of the FlexRay objects that read and write the communication controller parameters of the device.
    /// </summary>
    public abstract class DeviceCallHelperBase
    {
        /// <summary>
        /// Device property key for the names of the communication controller parameters.
        /// </summary>
        private const string DEV_PROP_KEY_CC_PARAMETER_LIST = "CCParameterList";

        /// <summary>
        /// The base platform of this instance.
        /// </summary>
        protected DeviceExtensionBase m_BasePlatform;

        /// <summary>
        /// Initializes a new instance of the DeviceCallHelperBase class.
        /// </summary>
        /// <param name="basePlatform">The base platform.</param>
        protected DeviceCallHelperBase(DeviceExtensionBase basePlatform)
        {
            m_BasePlatform = basePlatform;
        }

        /// <summary>
        /// Reads the communication controller parameters from the device: the names from the
        /// parameter list, each value under its own name.
        /// </summary>
        /// <param name="parameterList">The parameters read.</param>
        protected void GetCCParameterList(out List<ParameterListEntry> parameterList)
        {
            object names = null;
            if (!m_BasePlatform.GetDevicePropertyValue(DEV_PROP_KEY_CC_PARAMETER_LIST, out names))
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
            parameterList = new List<ParameterListEntry>();
            foreach (string name in (string[])names)
            {
                object value = null;
                if (!m_BasePlatform.GetDevicePropertyValue(name, out value))
                    throw new COMException(CommonResources.IDS_EXCEPT_PROP_READ_ERROR);
                parameterList.Add(new ParameterListEntry(name, (string)value));
            }
        }

        /// <summary>
        /// Writes the value of a communication controller parameter to the device.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="value">The new value.</param>
        protected void SetCCParameter(string name, string value)
        {
            if (!m_BasePlatform.SetDevicePropertyValue(name, value))
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_WRITE_ERROR);
        }
    }
}
