// Stands in for the platform management host: creates the FlexRay monitoring platform, fills its
// device's properties and shows the new-device wizard pages beside a property grid on the platform.
using System;
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformObjects;

namespace FlexRayExample
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs the main thread to be a single-threaded apartment, and on such a
        /// thread STAInvoker.InvokeRequired is false, so automation calls made here run directly.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            FlexRayMonitoringPlatform platform = new FlexRayMonitoringPlatform();
            platform.Name = "FlexRay Monitoring 1";
            // These entries fill the device property store before anything reads it; a key the
            // helpers read but nobody set makes their read fail with a COMException.
            platform.SetDevicePropertyValue("UpdateBitEvaluation", 1);
            platform.SetDevicePropertyValue("KeySlotUsageSlotId", 12);
            platform.SetDevicePropertyValue("KeySlotUsageType", "SYNC");
            // Each name in this list must also be stored under its own key with a string value,
            // because GetCCParameterList reads every listed name and casts its value to string.
            platform.SetDevicePropertyValue("CCParameterList", new string[] { "gdMacrotick", "gMacroPerCycle", "gNumberOfStaticSlots" });
            platform.SetDevicePropertyValue("gdMacrotick", "1");
            platform.SetDevicePropertyValue("gMacroPerCycle", "5000");
            platform.SetDevicePropertyValue("gNumberOfStaticSlots", "60");
            // UpdateCollections casts this value to string[], and SelectedInterface accepts only a
            // name found in it.
            platform.SetDevicePropertyValue("AvailableInterfaces", new string[] { "FlexRay 1 (channel A/B)", "FlexRay 2 (channel A/B)" });
            platform.SetDevicePropertyValue("SelectedInterface", "FlexRay 1 (channel A/B)");

            Form window = new Form();
            window.Text = platform.Name;
            window.ClientSize = new System.Drawing.Size(760, 420);
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.SelectedObject = platform;
            window.Controls.Add(grid);
            // Each page is cast to Control, so a page of any other type throws
            // InvalidCastException.
            foreach (object page in platform.ProvideWizardPages(WizardPurpose.NewConfigurationDevice, 0))
            {
                Control control = (Control)page;
                // Docking handles the last-added control first, so these Left pages claim their
                // width before the grid added earlier fills what is left.
                control.Dock = DockStyle.Left;
                control.Width = 260;
                window.Controls.Add(control);
            }
            Application.Run(window);
        }
    }
}
