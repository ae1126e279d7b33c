namespace torneTec.PlatformObjects.FlexRay
{
    /// <summary>
    /// A communication controller parameter as read from the device.
    /// </summary>
    public class ParameterListEntry
    {
        private string m_Name;
        private string m_Value;

        /// <summary>
        /// Initializes a new instance of the ParameterListEntry class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="value">The value of the parameter.</param>
        public ParameterListEntry(string name, string value)
        {
            m_Name = name;
            m_Value = value;
        }

        /// <summary>
        /// The name of the parameter.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// The value of the parameter.
        /// </summary>
        public string Value
        {
            get { return m_Value; }
        }
    }
}
