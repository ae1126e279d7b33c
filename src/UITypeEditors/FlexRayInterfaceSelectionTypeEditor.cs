using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.PlatformObjects.FlexRay;

namespace torneTec.PlatformObjects.UITypeEditors
{
    /// <summary>
    /// Property grid editor of the FlexRay interface selection: shows the interface selection page in a dialog.
    /// </summary>
    public class FlexRayInterfaceSelectionTypeEditor : UITypeEditor
    {
        /// <summary>
        /// The selection is edited in a modal dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Shows the interface selection page; the interface picked there is selected at once.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PmFlexRayInterfaceSelection selection = value as PmFlexRayInterfaceSelection;
            IWindowsFormsEditorService editorService = null;
            if (provider != null)
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (selection != null && editorService != null)
            {
                using (Form dialog = new Form())
                {
                    FlexRayInterfaceSelectionWizardPage page = new FlexRayInterfaceSelectionWizardPage(selection);
                    page.Dock = DockStyle.Fill;
                    Button okButton = new Button();
                    okButton.Text = "OK";
                    okButton.DialogResult = DialogResult.OK;
                    okButton.Dock = DockStyle.Bottom;
                    dialog.Controls.Add(page);
                    dialog.Controls.Add(okButton);
                    dialog.AcceptButton = okButton;
                    dialog.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                    dialog.ClientSize = new System.Drawing.Size(240, 160);
                    editorService.ShowDialog(dialog);
                }
            }
            return value;
        }
    }
}
