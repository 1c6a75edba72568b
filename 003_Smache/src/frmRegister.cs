/*
 * Shows a dialog where the user enters a registration code, checks it through a caller-supplied
 * delegate, and on close stores an accepted code in the registry under the value name passed in.
 * The Verify button only reports the result. Saving happens in the Closing handler unless Cancel
 * has set DialogResult.Cancel, and ValidCode holds the outcome for the caller to read afterwards.
 * The text box switches the soft input panel on focus and has a clipboard context menu; its shared
 * items move into whichever menu pops up and their clicks go to MapController handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Win32;

namespace Smache
{
	public class frmRegister : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Button btnVerify;
		private System.Windows.Forms.Label lblMessage;
		private InputPanel IP;
        private MenuItem mnuCancel;
        private string regLoc;
        private MenuItem mnuCut;
        private MenuItem mnuCopy;
        private MenuItem mnuPaste;
        private MenuItem mnuClear;
        private MenuItem mnuSelectAll;
        /// <summary>
        /// Set by the constructor and called both on Verify and on close; a false return counts as
        /// an accepted code throughout this form.
        /// </summary>
        private CheckCode delCheckCode=null;
        /// <summary>
        /// Becomes true only in the Closing handler after an accepted code, so the caller reads it
        /// once the dialog has closed.
        /// </summary>
        public bool ValidCode=false;

		public frmRegister(CheckCode CodeChecker, string RegValue)
		{
            delCheckCode=CodeChecker;
            regLoc=RegValue;
			InitializeComponent();
            // Set after InitializeComponent so these controls take the form's width with a
            // 12-pixel margin on each side, replacing the fixed designer widths.
            txtCode.Width=this.Width-24;
            lblMessage.Width=this.Width-24;
            // Must run after InitializeComponent, because it wires the menu items and txtCode
            // created there.
            SetCBContextMenus();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.btnVerify = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.IP = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mnuCut = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.mnuClear = new System.Windows.Forms.MenuItem();
            this.mnuSelectAll = new System.Windows.Forms.MenuItem();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Size = new System.Drawing.Size(212, 16);
            this.label1.Text = "Visit www.smache-register.example to register.";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Size = new System.Drawing.Size(212, 16);
            this.label2.Text = "Registration Code:";
            // 
            // txtCode
            // 
            this.txtCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCode.Location = new System.Drawing.Point(12, 60);
            this.txtCode.Size = new System.Drawing.Size(220, 21);
            this.txtCode.Text = "";
            this.txtCode.LostFocus+=new EventHandler(TLF);
            this.txtCode.GotFocus+=new EventHandler(TGF);
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuCancel);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click+=new EventHandler(mnuCancel_Click);
            // 
            // btnVerify
            // 
            this.btnVerify.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnVerify.Location = new System.Drawing.Point(12, 88);
            this.btnVerify.Text = "Verify";
            this.btnVerify.Click+=new EventHandler(btnVerify_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblMessage.Location = new System.Drawing.Point(12, 116);
            this.lblMessage.Size = new System.Drawing.Size(216, 96);
            // 
            // clipboardContextMenu
            // 
            this.mnuCut.Text = "Cut";
            this.mnuCopy.Text = "Copy";
            this.mnuPaste.Text = "Paste";
            this.mnuClear.Text = "Clear";
            this.mnuSelectAll.Text = "Select All";
            // 
            // frmRegister
            // 
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnVerify);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Menu = this.mnuMain;
            this.Text = "Smache";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmRegister_Closing);

		}

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the dialog; the Closing handler then sees Cancel and
            // skips checking and saving.
            DialogResult=DialogResult.Cancel;
        }

		private void btnVerify_Click(object sender, System.EventArgs e)
		{
            // Verify only gives feedback and saves nothing; closing the form runs the check again.
            if(!delCheckCode(txtCode.Text))
            {
                lblMessage.Text="Code Valid!";
            }
            else
            {
                lblMessage.Text="Invalid code.  Be sure you have typed in your registration code exactly as it was given to you.\r\nIf you continue to have problems email support@smache-register.example.";
            }
		}

		private void frmRegister_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Any close other than Cancel runs the check and may store the code.
            if(DialogResult!=DialogResult.Cancel)
            {
                if(!delCheckCode(txtCode.Text))
                {
                    // If the key is missing, OpenSubKey returns null and nothing is stored, yet
                    // the success message is still shown and ValidCode is still set.
                    RegistryKey rk=Registry.CurrentUser.OpenSubKey("Software\\RenvoLin\\Smache",true);
                    if(rk!=null)
                    {
                        try
                        {
                            rk.SetValue(regLoc,txtCode.Text);
                        }
                        finally
                        {
                            // Closes the key even if SetValue throws.
                            rk.Close();
                        }
                    }
                    MessageBox.Show("Code accepted!  Thank you for your business!");
                    ValidCode=true;
                }
                else
                {
                    MessageBox.Show("Invalid code.  Smache has not been registered.");
                }
            }
		}

        # region IP,contextmenu
        private void TGF(object sender, EventArgs e)
        {
            // Any exception from switching the input panel is swallowed, so a focus change cannot
            // fail.
            try
            {
                IP.Enabled=true;
            }
            catch{}
        }

        private void TLF(object sender, EventArgs e)
        {
            try
            {
                IP.Enabled=false;
            }
            catch{}
        }

        private void ClipboardPopup(object sender, EventArgs e)
        {
            // Null when the menu that popped up is not txtCode's.
            MapController.ActiveTextBox=ContextControl(sender);
            ContextMenu cm=(ContextMenu)sender;
            try
            {
                // Each item can belong to only one menu, so it is detached from its previous
                // parent first; on the first popup Parent is null, the first Remove throws, and
                // the catch skips the rest.
                mnuCopy.Parent.MenuItems.Remove(mnuCopy);
                mnuCut.Parent.MenuItems.Remove(mnuCut);
                mnuPaste.Parent.MenuItems.Remove(mnuPaste);
                mnuClear.Parent.MenuItems.Remove(mnuClear);
                mnuSelectAll.Parent.MenuItems.Remove(mnuSelectAll);
            }
            catch{}
            try
            {
                // Re-added on every popup in this order: Copy, Cut, Paste, Clear, Select All.
                cm.MenuItems.Add(mnuCopy);
                cm.MenuItems.Add(mnuCut);
                cm.MenuItems.Add(mnuPaste);
                cm.MenuItems.Add(mnuClear);
                cm.MenuItems.Add(mnuSelectAll);
            }
            catch(Exception exc)
            {
                MapController.ShowError(exc,"Error showing clipboard menu.");
            }
        }

        private void SetCBContextMenus()
        {
            try
            {
                this.mnuCut.Click+=new EventHandler(MapController.mnuCut_Click);
                this.mnuCopy.Click+=new EventHandler(MapController.mnuCopy_Click);
                this.mnuPaste.Click+=new EventHandler(MapController.mnuPaste_Click);
                this.mnuClear.Click+=new EventHandler(MapController.mnuClear_Click);
                this.mnuSelectAll.Click+=new EventHandler(MapController.mnuSelectAll_Click);
                ContextMenu clipboardContextMenu;

                // Only txtCode is listed; each entry gets its own ContextMenu sharing the one
                // Popup handler.
                ArrayList textBoxes=new ArrayList();
                textBoxes.Add(this.txtCode);

                foreach(TextBox tb in textBoxes)
                {
                    clipboardContextMenu=new ContextMenu();
                    clipboardContextMenu.Popup+=new EventHandler(ClipboardPopup);
                    tb.ContextMenu=clipboardContextMenu;
                }
            }
            catch(Exception exc)
            {
                MapController.ShowError(exc,"Error creating context menu.");
            }
        }

        private TextBox ContextControl(object sender)
        {
            try
            {
                ContextMenu cm=(ContextMenu)sender;
                // Matched by reference to the menu assigned in SetCBContextMenus; any other
                // sender, including one that fails the cast, gives null.
                if(txtCode.ContextMenu==cm)
                    return(txtCode);
            }
            catch{}

            return(null);
        }
        # endregion
    }
}
