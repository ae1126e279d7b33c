/*
 * Implements a COM-visible device extension for a FlexRay monitoring platform on top of
 * DeviceExtensionBase. It creates an interface-selection object and a settings object once, each
 * given this instance as owner. It exposes them to the property grid and to the new-device wizard.
 * Device property change notices become property grid updates only when a name maps to a non-empty
 * grid entry, and measurement lifecycle notices are raised as events through the base FireEvent.
 * Each explicit IPmFlexRayMonitoringPlatform member first checks the STAInvoker: if InvokeRequired
 * is true, it re-runs the same member through the invoker; otherwise it calls the class or base
 * member inside an AutomationFlag scope.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Drawing.Design;

using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;

using IPmFlexRayInterfaceSelection = torneTec.PlatformManagement.Automation.IPmFlexRayInterfaceSelection;
using IPmFlexRayMonitoringPlatform = torneTec.PlatformManagement.Automation.IPmFlexRayMonitoringPlatform;
using IPmFlexRayMonitoringSettings = torneTec.PlatformManagement.Automation.IPmFlexRayMonitoringSettings;
using System.Diagnostics.CodeAnalysis;
using torneTec.PlatformObjects.UITypeEditors;

using torneTec.PlatformObjects.FlexRay;
using torneTec.PlatformObjects.FlexRayMonitoring;

// ReSharper disable once CheckNamespace
namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Implementation of the COM class <see cref="IPmFlexRayMonitoringPlatform"/>.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmFlexRayMonitoringPlatform))]
    [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources",
        Justification = "Red Rover Porject Crawl Skipper P9PL621")]
    public class FlexRayMonitoringPlatform :
        DeviceExtensionBase,
        IPmFlexRayMonitoringPlatform,
        IPlatformMeasurement
    {
        /// <summary>
        /// The <see cref="STAInvoker"/> used to marshal automation calls onto an STA thread.
        /// </summary>
        private readonly STAInvoker m_STAInvoker = new STAInvoker();
        /// <summary>
        /// Resources namespace containing the localized strings
        /// </summary>
        public const string RESOURCES_NAMESPACE = "torneTec.PlatformObjects.Properties.Resources";

        // ReSharper disable once InconsistentNaming - required for localization ressources to produce public members
        /// <summary>
        /// Resource assembly
        /// </summary>
        public const string RESOURCES_ASSEMBLY = "torneTec.Platform.FlexRayDeviceExtension";

        #region fields
        /// <summary>
        /// Created in the constructor and assigned only there. Its collections are not kept current
        /// by the field itself: every read through GetFlexRayInterfaceSelection calls
        /// UpdateCollections first.
        /// </summary>
        private PmFlexRayInterfaceSelection m_FlexRayInterfaceSelection;
        /// <summary>
        /// Created in the constructor and assigned only there. The FlexRaySettings property hands
        /// it out unchanged, with no refresh step.
        /// </summary>
        private PmFlexRayMonitoringSettings m_FlexRaySettings;

        #endregion

        #region constructors
        /// <summary>
        /// Default constructor of <see cref="FlexRayMonitoringPlatform"/>
        /// </summary>
        public FlexRayMonitoringPlatform()
        {
            // Both helpers get this platform as their owner, so they are built here and not as
            // field initializers. From here on, the properties that return them never see null.
            m_FlexRayInterfaceSelection = new PmFlexRayInterfaceSelection(this);
            m_FlexRaySettings = new PmFlexRayMonitoringSettings(this);
        }
        #endregion constructors

        #region base overwrites
        /// <summary>
        /// Gets the GUID of the device.
        /// </summary>
        /// <returns>The GUID of the device.</returns>
        protected override Guid GetDeviceGuid()
        {
            // Returns a fixed identity value to the base class. A new Guid struct is parsed on
            // every call, but its value never changes, so every instance of this class reports the
            // same device GUID.
            return new Guid("FCB0623B-C6CC-4c89-97D8-695AF9B1C03D");
        }

        /// <summary>
        /// Gets the Platform type. The type is associated with both the interface definition and the
        /// COM server class.
        /// </summary>
        /// <returns>The type of the platform object.</returns>
        [Browsable(false)]
        public override PlatformType ProvidedPlatformType
        {
            // Constant platform kind that the base and its consumers use to pair this object with
            // its interface definition.
            get { return PlatformType.FlexRayMonitoring;}
        }
        /// <summary>
        /// Gets the sub module number associated with the device.
        /// </summary>
        /// <returns>The sub module number.</returns>
        protected override int GetSubModuleNumber()
        {
            // Constant sub module number handed to the base. It is fixed for every instance, like
            // the device GUID.
            return 310;
        }

        /// <summary>
        /// Shared accessor behind both InterfaceSelection properties, and through them the
        /// automation InterfaceSelection. Each call refreshes the selection's collections before
        /// returning the same instance, so every read costs an UpdateCollections call.
        /// </summary>
        private PmFlexRayInterfaceSelection GetFlexRayInterfaceSelection()
        {
            this.m_FlexRayInterfaceSelection.UpdateCollections();
            return this.m_FlexRayInterfaceSelection;
        }

        /// <summary>
        /// Provides wizard pages for the wizards of the Configuration Desk application. For a new
        /// configuration device the FlexRay interface selection page is put in front of the base pages.
        /// </summary>
        /// <param name="Purpose">The wizard you wish to provide a wizard page for.</param>
        /// <param name="CommandID">The command ID associate with the new pages to be provided.</param>
        /// <returns>An array of wizard pages.</returns>
        public override object[] ProvideWizardPages(WizardPurpose Purpose, int CommandID)
        {
            // Only the new-configuration-device wizard gets the extra page. Any other purpose
            // returns the base pages unchanged.
            if (WizardPurpose.NewConfigurationDevice == Purpose)
            {
                object[] pages = base.ProvideWizardPages(Purpose, CommandID);
                // The result is one slot longer than the base result. For example, 3 base pages
                // become a 4-element array: the selection page at index 0 and the base pages at
                // indexes 1 to 3.
                object[] newPages = new object[pages.Length + 1];

                // The page is built on the field directly, so this path does not call
                // UpdateCollections the way GetFlexRayInterfaceSelection does.
                FlexRayInterfaceSelectionWizardPage deviceWizardPage = new FlexRayInterfaceSelectionWizardPage(m_FlexRayInterfaceSelection);
                newPages[0] = deviceWizardPage;

                // Copies the base pages one slot to the right, keeping their order: newPages[i]
                // takes pages[i - 1]. If the base array is empty, the result holds only the
                // selection page.
                for (int i = 1; i < newPages.Length; ++i)
                {
                    newPages[i] = pages[i - 1];
                }
                return newPages;
            }
            else
            {
                return base.ProvideWizardPages(Purpose, CommandID);
            }
        }

        /// <summary>
        /// Overridden only to add Browsable(true) so the base value appears in the property grid.
        /// The getter forwards the base value unchanged.
        /// </summary>
        [Browsable(true)]
        public override string TypeInternal
        {
            get
            {
                return base.TypeInternal;
            }
        }

        /// <summary>
        /// Same pattern as TypeInternal. The override exists to make the base value browsable, and
        /// the getter adds no logic.
        /// </summary>
        [Browsable(true)]
        public override string ActiveVariableDescriptionInternal
        {
            get
            {
                return base.ActiveVariableDescriptionInternal;
            }
        }
        #endregion base overwrites

        /// <summary>
	    /// Gets the <see cref="PmFlexRayInterfaceSelection" /> object.
	    /// </summary>
	    [Browsable(false)]
	    public PmFlexRayInterfaceSelection InterfaceSelection
	    {
	        // Hidden from the property grid so that only InterfaceSelectionForPropertyGrid shows
	        // there. Like that property, each read refreshes the collections first.
	        get { return this.GetFlexRayInterfaceSelection(); }
	    }

	    /// <summary>
	    /// Grid-facing twin of InterfaceSelection, with a localized display name and category and a
	    /// custom UITypeEditor. The DependencyInvokeBinding attribute ties the entry to the
	    /// ConnectionState property and its CONNECTION_STATE_PLUGGED value. Every read also goes
	    /// through GetFlexRayInterfaceSelection and refreshes the collections.
	    /// </summary>
	    [LocalizableDisplayName("IDS_DISPLAY_NAME_FLEXRAY_INTERFACE_SELECTION", RESOURCES_NAMESPACE
            , RESOURCES_ASSEMBLY)]
        [LocalizableCategory("IDS_CATEGORY_FLEXRAY_INTERFACE_SELECTION", RESOURCES_NAMESPACE
            , RESOURCES_ASSEMBLY, 28000)]
        [Editor(typeof(FlexRayInterfaceSelectionTypeEditor), typeof(UITypeEditor))]
        [DependencyInvokeBinding("ConnectionState", ConnectionState.CONNECTION_STATE_PLUGGED)]
        public PmFlexRayInterfaceSelection InterfaceSelectionForPropertyGrid
        {
            get { return this.GetFlexRayInterfaceSelection(); }
        }

        /// <summary>
        /// ExpandableObjectConverter lets the grid expand the settings object's own properties in
        /// place under this category.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizableCategory("IDS_CATEGORY_FLEXRAY_SETTINGS", RESOURCES_NAMESPACE, RESOURCES_ASSEMBLY, 27000)]
        public PmFlexRayMonitoringSettings FlexRaySettings
        {
            get
            {
                return m_FlexRaySettings;
            }
        }

        /// <summary>
        /// Method to force a property grid update
        /// </summary>
        /// <param name="InterfacePropertyName">A string with name of the corresponding xgrid entry</param>
        public void UpdateXGridProperty(string InterfacePropertyName)
        {
            // Delegates to the base Update with this object and the grid entry name, so the grid
            // redraws that single entry.
            Update(this, InterfacePropertyName);
        }

        /// <summary>
        /// Method to map a (Device) hardware property name to an (XGrid) interface property name
        /// </summary>
        /// <param name="DevicePropertyName">The device property name</param>
        /// <returns>The interface property name, or an empty string if there is none</returns>
        public string DevicePropertyNameToInterfacePropertyName(string DevicePropertyName)
        {
            // Get the to be updated interface (XGrid) property name
            string InterfacePropertyName = "";
            // An empty string means the device property has no grid entry. Both change handlers
            // compare against "" and skip the update in that case.
            return InterfacePropertyName;
        }

        /// <summary>
        /// Method to inform the device extension that a device property has changed
        /// </summary>
        /// <param name="DevicePropertyName">The changed property name </param>
        /// <returns>S_OK</returns>
        public override int OnSingleDevicePropertyChanged(string DevicePropertyName)
        {
            // Maps the device name to a grid entry name first. Only a non-empty result triggers a
            // grid update. The method returns S_OK whether or not anything was updated.
            string InterfacePropertyName = DevicePropertyNameToInterfacePropertyName(DevicePropertyName);
            if ("" != InterfacePropertyName)
            {
                UpdateXGridProperty(InterfacePropertyName);
            }
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Method to inform the device extension that multiple device properties have changed
        /// </summary>
        /// <param name="DevicePropertyNames">An array with the changed property names </param>
        /// <returns>S_OK</returns>
        public override int OnMultipleDevicePropertiesChanged(ref string[] DevicePropertyNames)
        {
            // The array is passed by ref but only read here. Each name goes through the same
            // map-then-update steps as the single-property handler, and an empty array updates
            // nothing and still returns S_OK.
            foreach (string DevicePropertyName in DevicePropertyNames)
            {
                string InterfacePropertyName = DevicePropertyNameToInterfacePropertyName(DevicePropertyName);
                if ("" != InterfacePropertyName)
                {
                    UpdateXGridProperty(InterfacePropertyName);
                }
            }
            return HRESULT.S_OK;
        }


        #region IPlatformMeasurement Members
        /// <summary>
        /// Events the On… methods below raise one-to-one. Each is handed to FireEvent as it stands,
        /// including when it has no subscribers.
        /// </summary>
        public event EventHandler<EventArgs> PlatformConnected;
        public event EventHandler<EventArgs> PlatformDisconnected;
        public event EventHandler<EventArgs> PlatformPlugged;
        public event EventHandler<EventArgs> PlatformUnplugged;
        public event EventHandler<EventArgs> PlatformMeasurementDataLost;
        public event EventHandler<EventArgs> PlatformMeasurementStarted;
        public event EventHandler<EventArgs> PlatformMeasurementStarting;
        public event EventHandler<EventArgs> PlatformMeasurementStartingFailed;
        public event EventHandler<EventArgs> PlatformMeasurementStopped;



        /// <summary>
        /// Each On… method returns FireEvent's int result unchanged, so the caller receives
        /// whatever status FireEvent produces for that event.
        /// </summary>
        public int OnPlatformConnected()
        {
            return FireEvent(PlatformConnected);
        }

        public int OnPlatformDisconnected()
        {
            return FireEvent(PlatformDisconnected);
        }

        public int OnPlatformPlugged()
        {
            return FireEvent(PlatformPlugged);
        }

        public int OnPlatformUnplugged()
        {
            return FireEvent(PlatformUnplugged);
        }

        public int OnPlatformMeasurementDataLost()
        {
            return FireEvent(PlatformMeasurementDataLost);
        }

        public int OnPlatformMeasurementStarted()
        {
            return FireEvent(PlatformMeasurementStarted);
        }

        public int OnPlatformMeasurementStarting()
        {
            return FireEvent(PlatformMeasurementStarting);
        }

        public int OnPlatformMeasurementStartingFailed()
        {
            return FireEvent(PlatformMeasurementStartingFailed);
        }

        public int OnPlatformMeasurementStopped()
        {
            return FireEvent(PlatformMeasurementStopped);
        }




        #endregion
        #region IPmFlexRayMonitoringPlatform Members

        /// <summary>
        /// Marshalling pattern used by every automation member below. When InvokeRequired is true,
        /// the lambda re-enters this same explicit member through STAInvoker.Call. The cast to the
        /// interface is what makes the lambda reach this explicit implementation instead of the
        /// public class property. On the invoker's thread, the AutomationFlag branch does the real
        /// work once InvokeRequired is false there.
        /// </summary>
        IPmFlexRayInterfaceSelection IPmFlexRayMonitoringPlatform.InterfaceSelection
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<IPmFlexRayInterfaceSelection>(() => ((IPmFlexRayMonitoringPlatform)this).InterfaceSelection);
                }
                // The using block keeps the AutomationFlag(true) scope open only while the value
                // is read. The scope is closed when the method returns or throws.
                using (new AutomationFlag(true))
                {
                    // Returns the class property, so the automation read also refreshes the
                    // selection's collections before handing it out.
                    return InterfaceSelection;
                }
            }
        }

        /// <summary>
        /// Same marshalling pattern as InterfaceSelection. Unlike the selection, the settings
        /// object is returned without any refresh.
        /// </summary>
        IPmFlexRayMonitoringSettings IPmFlexRayMonitoringPlatform.FlexRaySettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<IPmFlexRayMonitoringSettings>(() => ((IPmFlexRayMonitoringPlatform)this).FlexRaySettings);
                }
                using (new AutomationFlag(true))
                {
                    return FlexRaySettings;
                }
            }
        }

        #endregion

        #region Platform Module Members

        /// <summary>
        /// Reads base.Name explicitly, so the base implementation is what the automation caller
        /// sees.
        /// </summary>
        string IPmFlexRayMonitoringPlatform.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<string>(() => ((IPmFlexRayMonitoringPlatform)this).Name);
                }
                using (new AutomationFlag(true))
                {
                    return base.Name;
                }
            }
        }

        /// <summary>
        /// Reads the class DisplayName rather than base.DisplayName, under the same marshal-or-flag
        /// pattern.
        /// </summary>
        string IPmFlexRayMonitoringPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<string>(() => ((IPmFlexRayMonitoringPlatform)this).DisplayName);
                }
                using (new AutomationFlag(true))
                {
                    return DisplayName;
                }
            }
        }

        /// <summary>
        /// Same marshal-or-flag pattern, returning the class UniqueName.
        /// </summary>
        string IPmFlexRayMonitoringPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<string>(() => ((IPmFlexRayMonitoringPlatform)this).UniqueName);
                }
                using (new AutomationFlag(true))
                {
                    return UniqueName;
                }
            }
        }

        /// <summary>
        /// Returns the base IsAssignable value inside the automation scope.
        /// </summary>
        bool IPmFlexRayMonitoringPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<bool>(() => ((IPmFlexRayMonitoringPlatform)this).IsAssignable);
                }
                using (new AutomationFlag(true))
                {
                    return base.IsAssignable;
                }
            }
        }

        #endregion

        #region IPmPlatform2 Members

        /// <summary>
        /// Returns the base connection state. This is the same property the interface selection's
        /// DependencyInvokeBinding refers to by name.
        /// </summary>
        ConnectionState IPmFlexRayMonitoringPlatform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<ConnectionState>(() => ((IPmFlexRayMonitoringPlatform)this).ConnectionState);
                }
                using (new AutomationFlag(true))
                {
                    return base.ConnectionState;
                }
            }
        }

        /// <summary>
        /// Returns the base Capabilities value through the same marshal-or-flag pattern.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Uses torneTec core typess.")]
        Capabilities IPmFlexRayMonitoringPlatform.Capabilities
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<Capabilities>(() => ((IPmFlexRayMonitoringPlatform)this).Capabilities);
                }
                using (new AutomationFlag(true))
                {
                    return base.Capabilities;
                }
            }
        }

        /// <summary>
        /// Returns base.Type through the same pattern.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Uses torneTec core types.")]
        PlatformType IPmFlexRayMonitoringPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<PlatformType>(() => ((IPmFlexRayMonitoringPlatform)this).Type);
                }
                using (new AutomationFlag(true))
                {
                    return base.Type;
                }
            }
        }

        /// <summary>
        /// Returns the base measurement state. It is read on the invoker's thread when
        /// InvokeRequired is true.
        /// </summary>
        MeasurementState IPmFlexRayMonitoringPlatform.MeasurementState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<MeasurementState>(() => ((IPmFlexRayMonitoringPlatform)this).MeasurementState);
                }
                using (new AutomationFlag(true))
                {
                    return base.MeasurementState;
                }
            }
        }

        /// <summary>
        /// Returns the class VariableDescriptions as an untyped object for the COM caller.
        /// </summary>
        object IPmFlexRayMonitoringPlatform.VariableDescriptions
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<object>(() => ((IPmFlexRayMonitoringPlatform)this).VariableDescriptions);
                }
                using (new AutomationFlag(true))
                {
                    return VariableDescriptions;
                }
            }
        }

        /// <summary>
        /// Returns the class ActiveVariableDescription as an untyped object, through the same
        /// pattern.
        /// </summary>
        object IPmFlexRayMonitoringPlatform.ActiveVariableDescription
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call<object>(() => ((IPmFlexRayMonitoringPlatform)this).ActiveVariableDescription);
                }
                using (new AutomationFlag(true))
                {
                    return ActiveVariableDescription;
                }
            }
        }

        /// <summary>
        /// Query methods follow the property pattern: marshal when required, otherwise ask the base
        /// inside an AutomationFlag scope.
        /// </summary>
        bool IPmFlexRayMonitoringPlatform.CanStartMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<bool>(() => ((IPmFlexRayMonitoringPlatform)this).CanStartMeasurement());
            }
            using (new AutomationFlag(true))
            {
                return base.CanStartMeasurement();
            }
        }

        /// <summary>
        /// Same pattern as CanStartMeasurement, asking base.CanStopMeasurement.
        /// </summary>
        bool IPmFlexRayMonitoringPlatform.CanStopMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<bool>(() => ((IPmFlexRayMonitoringPlatform)this).CanStopMeasurement());
            }
            using (new AutomationFlag(true))
            {
                return base.CanStopMeasurement();
            }
        }

        /// <summary>
        /// Void members use if/else instead of an early return, because there is no value to
        /// return. The non-generic Call runs the action on the invoker, and the base call runs only
        /// in the else branch, so it is never run twice.
        /// </summary>
        void IPmFlexRayMonitoringPlatform.StartMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(() => ((IPmFlexRayMonitoringPlatform)this).StartMeasurement());
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    base.StartMeasurement();
                }
            }
        }

        /// <summary>
        /// Same void pattern: the base stop runs only when no marshalling is needed, and otherwise
        /// through the invoker.
        /// </summary>
        void IPmFlexRayMonitoringPlatform.StopMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(() => ((IPmFlexRayMonitoringPlatform)this).StopMeasurement());
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    base.StopMeasurement();
                }
            }
        }

        /// <summary>
        /// Connect follows the void pattern. State changes from it reach subscribers only through
        /// the On… notification methods.
        /// </summary>
        void IPmFlexRayMonitoringPlatform.Connect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(() => ((IPmFlexRayMonitoringPlatform)this).Connect());
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    base.Connect();
                }
            }
        }

        /// <summary>
        /// Disconnect follows the same void pattern as Connect.
        /// </summary>
        void IPmFlexRayMonitoringPlatform.Disconnect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(() => ((IPmFlexRayMonitoringPlatform)this).Disconnect());
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    base.Disconnect();
                }
            }
        }

        /// <summary>
        /// The online calibration queries mirror the measurement ones and delegate to the base
        /// inside the automation scope.
        /// </summary>
        bool IPmFlexRayMonitoringPlatform.CanStartOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<bool>(() => ((IPmFlexRayMonitoringPlatform)this).CanStartOnlineCalibration());
            }
            using (new AutomationFlag(true))
            {
                return base.CanStartOnlineCalibration();
            }
        }

        /// <summary>
        /// Same pattern, asking base.CanStopOnlineCalibration.
        /// </summary>
        bool IPmFlexRayMonitoringPlatform.CanStopOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<bool>(() => ((IPmFlexRayMonitoringPlatform)this).CanStopOnlineCalibration());
            }
            using (new AutomationFlag(true))
            {
                return base.CanStopOnlineCalibration();
            }
        }

        /// <summary>
        /// Void pattern again: the call is marshalled if required, otherwise
        /// base.StartOnlineCalibration runs under the flag.
        /// </summary>
        void IPmFlexRayMonitoringPlatform.StartOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(() => ((IPmFlexRayMonitoringPlatform)this).StartOnlineCalibration());
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    base.StartOnlineCalibration();
                }
            }
        }

        /// <summary>
        /// Last member of the void pattern: the call is marshalled if required, otherwise
        /// base.StopOnlineCalibration runs under the flag.
        /// </summary>
        void IPmFlexRayMonitoringPlatform.StopOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(() => ((IPmFlexRayMonitoringPlatform)this).StopOnlineCalibration());
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    base.StopOnlineCalibration();
                }
            }
        }
        #endregion
    }
}
