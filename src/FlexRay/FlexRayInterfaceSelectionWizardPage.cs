using System;
using System.Windows.Forms;

namespace torneTec.PlatformObjects.FlexRay
{
    /// <summary>
    /// Wizard page listing the FlexRay interfaces of the device; picking one selects it.
    /// </summary>
    public class FlexRayInterfaceSelectionWizardPage : UserControl
    {
        /// <summary>
        /// The interface selection shown by this page.
        /// </summary>
        private PmFlexRayInterfaceSelection m_InterfaceSelection;

        /// <summary>
        /// The list of the available interfaces.
        /// </summary>
        private ListBox m_InterfaceList = new ListBox();

        /// <summary>
        /// Initializes a new instance of the FlexRayInterfaceSelectionWizardPage class.
        /// </summary>
        /// <param name="interfaceSelection">The interface selection to show and change.</param>
        public FlexRayInterfaceSelectionWizardPage(PmFlexRayInterfaceSelection interfaceSelection)
        {
            m_InterfaceSelection = interfaceSelection;
            m_InterfaceList.Dock = DockStyle.Fill;
            Controls.Add(m_InterfaceList);
        }

        /// <summary>
        /// Fills the list from the device and marks the selected interface.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_InterfaceSelection.UpdateCollections();
            m_InterfaceList.Items.Clear();
            m_InterfaceList.Items.AddRange(m_InterfaceSelection.AvailableInterfaces.ToArray());
            m_InterfaceList.SelectedItem = m_InterfaceSelection.SelectedInterface;
            m_InterfaceList.SelectedIndexChanged += OnInterfacePicked;
        }

        /// <summary>
        /// Selects the interface the user picked.
        /// </summary>
        private void OnInterfacePicked(object sender, EventArgs e)
        {
            if (m_InterfaceList.SelectedItem != null)
                m_InterfaceSelection.SelectedInterface = (string)m_InterfaceList.SelectedItem;
        }
    }
}
