/*
 * Keeps a list of communication controller property objects in step with a parameter list, and
 * exposes that list both to automation callers and to a property grid. UpdateControllerSettings
 * reconciles the list by name and then raises ListChanged once. The automation members run the
 * call through m_STAInvoker when it reports InvokeRequired. Otherwise they run it directly inside
 * an AutomationFlag scope. Lookups accept either a property name or a value that converts to an
 * integer index.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.FlexRay;

namespace torneTec.PlatformObjects.FlexRayMonitoring
{
    /// <summary>
    /// Implements the list of the communication controller settings.
    /// </summary>
    [ComDefaultInterface(typeof(IPmFlexRayCommunicationControllerSettings))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisibleAttribute(true)]
    [torneTec.Visualization.PropertyGrid.LocalizableDisplayNameAttribute(
        "IDS_DISPLAY_NAME_COM_CONTROLLER_SETTINGS", "torneTec.PlatformObjects.Properties.Resources", "torneTec.Platform.FlexRayDeviceExtension")]
    public class PmFlexRayMonitoringCommunicationControllerSettings : List<PmFlexRayMonitoringCommunicationControllerProperty>, IPmFlexRayCommunicationControllerSettings, Visualization.PropertyGrid.IPropertyGridBaseList, Visualization.PropertyGrid.INotifyListChanged
    {
        #region IPmFlexRayCommunicationControllerSettings Members

        int IPmFlexRayCommunicationControllerSettings.Count
        {
            get
            {
                // When InvokeRequired is true, this same explicit getter is bound by its full
                // interface-qualified name and run through m_STAInvoker. The name string must
                // match the explicit member exactly, or CreateDelegate throws ArgumentException.
                if (m_STAInvoker.InvokeRequired)
                    return m_STAInvoker.Call<int>((torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmFlexRayCommunicationControllerSettings.get_Count"));
                else
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                        return this.Count;
            }
        }

        IEnumerator IPmFlexRayCommunicationControllerSettings.GetEnumerator()
        {
            // On the direct path this.GetEnumerator resolves to the public GetEnumerator below, so
            // automation callers get the wrapped enumerator rather than List's own.
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IEnumerator>((torneTec.Common.Automation.STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<IEnumerator>), this, "torneTec.PlatformManagement.Automation.IPmFlexRayCommunicationControllerSettings.GetEnumerator"));
            else
                using (new torneTec.Common.Automation.AutomationFlag(true))
                    return this.GetEnumerator();
        }

        IPmFlexRayCommunicationControllerProperty IPmFlexRayCommunicationControllerSettings.Item(object Index)
        {
            // On the direct path this resolves to the private Item helper, which accepts either a
            // name or a numeric index.
            if (m_STAInvoker.InvokeRequired)
                return m_STAInvoker.Call<IPmFlexRayCommunicationControllerProperty, object>((torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmFlexRayCommunicationControllerProperty, object>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmFlexRayCommunicationControllerProperty, object>), this, "torneTec.PlatformManagement.Automation.IPmFlexRayCommunicationControllerSettings.Item"), Index);
            else
                using (new torneTec.Common.Automation.AutomationFlag(true))
                    return this.Item(Index);
        }

        #endregion

        #region local helpers

        /// <summary>
        /// Shared by all three automation members to decide whether a call must be handed off
        /// before it touches the list.
        /// </summary>
        torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
        /// <summary>
        /// Handed to every property created in UpdateControllerSettings.
        /// </summary>
        DeviceExtensionBase m_BasePlatform = null;

        #endregion


        #region IEnumerator IEnumerable.GetEnumerator()

        /// <summary>
        /// Returns an enumerator. The enumerator iterates over the PmFlexRayMonitoringCommunicationControllerProperty objects.
        /// </summary>
        /// <returns>Returns an enumerator. The enumerator iterates over the PmFlexRayMonitoringCommunicationControllerProperty objects.</returns>
        public new IEnumerator GetEnumerator()
        {
            // Hides List's struct enumerator with a non-generic one built around the base
            // enumerator.
            return new torneTec.Common.Types.Automation.GenericEnumeratorWrapper(base.GetEnumerator());
        }

        #endregion

        #region public PmFlexRayMonitoringCommunicationControllerSettings(DeviceExtensionBase basePlatform)

        /// <summary>
        /// Initializes an instance of the object.
        /// </summary>
        public PmFlexRayMonitoringCommunicationControllerSettings(DeviceExtensionBase basePlatform)
        {
            m_BasePlatform = basePlatform;
        }

        #endregion

        #region UpdateControllerSettings
        /// <summary>
        /// Updates the controller settings with ParameterList.
        /// </summary>
        /// <param name="ParameterList"> A list of parameters.</param>
        public void UpdateControllerSettings(List<ParameterListEntry> ParameterList)
        {
            // Removals are collected first, because removing from a List while it is being
            // enumerated with foreach throws InvalidOperationException.
            List<PmFlexRayMonitoringCommunicationControllerProperty> RemoveList = new List<PmFlexRayMonitoringCommunicationControllerProperty>();
            bool Remove;

            foreach (PmFlexRayMonitoringCommunicationControllerProperty Property in this)
            {
                Remove = true;
                foreach (ParameterListEntry Entry in ParameterList)
                    if (Entry.Name == Property.Name) Remove = false;
                if (Remove)
                    RemoveList.Add(Property);
            }
            foreach (PmFlexRayMonitoringCommunicationControllerProperty Property in RemoveList)
                this.Remove(Property);

            // Example: the list holds A and B and the parameters are B and C. A is removed, B's
            // value is updated, and C is appended, leaving B then C.
            foreach (ParameterListEntry Entry in ParameterList)
            {
                // If several properties share a name, only the first one found has its value
                // updated.
                if (!Contains(Entry.Name))
                    this.Add(new PmFlexRayMonitoringCommunicationControllerProperty(this, Entry, m_BasePlatform));
                else
                    for (int i = 0; i < this.Count; i++)
                        if (this[i].Name == Entry.Name)
                        {
                            this[i].UpdateValue(Entry.Value);
                            break;
                        }

            }
            // Raised once per call, even when nothing was added, removed or changed.
            TriggerListChanged();
        }

        #endregion

        #region private PmFlexRayMonitoringCommunicationControllerProperty Item(object index)
        private PmFlexRayMonitoringCommunicationControllerProperty Item(object index)
        {
            // Strings are matched by name. Every other type, including null (which has
            // TypeCode.Empty), falls through to the integer conversion.
            switch (Convert.GetTypeCode(index))
            {
                case TypeCode.String:
                    foreach (PmFlexRayMonitoringCommunicationControllerProperty Property in this)
                    {
                        if (Property.Name == (string)index)
                        {
                            return Property;
                        }
                    }
                    // An unknown name yields null rather than an exception.
                    return null;
            }
            try
            {
                // Numeric values are converted with rounding, so 1.6 becomes index 2. A value
                // outside Int32 range raises OverflowException, which is not caught here. An
                // out-of-range index raises ArgumentOutOfRangeException from the indexer.
                Int32 ind = (Int32)Convert.ChangeType(index, typeof(Int32));
                return (this[ind]);
            }
            catch (InvalidCastException)
            {
                // Null and values that cannot be converted to Int32 both end up here, and the
                // original exception detail is not passed on.
                throw new ArgumentException();
            }
        }
        #endregion

        #region public bool Contains(string PropertyName)
        /// <summary>
        /// Checks whether the list contains a specific controller setting.
        /// </summary>
        /// <param name="PropertyName">Name of the controller setting.</param>
        /// <returns>True if the list contains the controller setting.</returns>
        public bool Contains(string PropertyName)
        {
            // Names are compared with exact, case-sensitive string equality in a linear scan.
            foreach (PmFlexRayMonitoringCommunicationControllerProperty Prop in this)
                if (Prop.Name == PropertyName) return true;
            return false;
        }
        #endregion


        #region IPropertyGridBaseList Member


        /// <summary>
        /// See the description of IPropertyGridBaseList.Capacity
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public new int Capacity
        {
            get { return base.Capacity;	}
            set { base.Capacity = value; }
        }

        /// <summary>
        /// Indexes the base list directly, so unlike the automation Item it takes integers only and
        /// never searches by name.
        /// </summary>
        object Visualization.PropertyGrid.IPropertyGridBaseList.Item(int index)
        { return base[index];}

        /// <summary>
        /// See the description of IPropertyGridBaseList.ListItemType
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Type ListItemType
        {
           get 
		    { 
                // Gives the property grid the element type even when the list is empty.
                return typeof(PmFlexRayMonitoringCommunicationControllerProperty);
		    }
	    }


        /// <summary>
        /// See the description of INotifyListChanged.ListChanged
        /// </summary>
        public event EventHandler ListChanged;
        private void TriggerListChanged()
        {
            // The handler is copied into a local first, so an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            EventHandler h = ListChanged;
            if (h != null) h(this, EventArgs.Empty);
        }

        #endregion
    }
}
