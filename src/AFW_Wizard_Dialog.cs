/*
 * Runs a two-step wizard that adds one filter, with panel1 showing one page at a time: first the
 * type-and-name page, then the value page for the chosen type. On the first page, Next swaps in
 * the value page and relabels itself Finish. On the value page, Finish gets that page's filter
 * string, appends it to MainDialog.filterList, refreshes the shared search list box and closes
 * with OK. Back clears the value page and restores the first page. The panel's ControlAdded
 * handler shows Back only while a value page is in place, and pages enable Next through the static
 * button reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DS1401_Config.Properties;

namespace DS1401_Config
{
    public class AFW_Wizard_Dialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private UserControl_Filter_Main  main       = new UserControl_Filter_Main ();
        private UserControl_IP_Address   ip         = new UserControl_IP_Address();
        private UserControl_Netmask      netmask    = new UserControl_Netmask();
        private UserControl_Gateway      gateway    = new UserControl_Gateway();
        private UserControl_DHCP         dhcp       = new UserControl_DHCP();
        private UserControl_Serialnumber serialnumber = new UserControl_Serialnumber();
        private UserControl_MAC_Address mac = new UserControl_MAC_Address();
        public Button afw_main_back, afw_main_cancel;
        /// <summary>
        /// Static so page controls can enable or disable it without a reference to the dialog; each
        /// dialog's InitializeComponent assigns a new button, so it refers to the most recently
        /// built dialog.
        /// </summary>
        public static Button afw_main_next;
        /// <summary>
        /// Filter string produced by the value page on Finish and passed to
        /// MainDialog.filterList.add.
        /// </summary>
        private string buildFilter;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Pages taken out of the panel are no longer its children, so they are disposed here.
            if (disposing) {
                foreach (Control page in new Control[] { main, ip, netmask, gateway, dhcp, serialnumber, mac }) {
                    page.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.afw_main_back = new System.Windows.Forms.Button();
            afw_main_next = new System.Windows.Forms.Button();
            this.afw_main_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(13, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(237, 166);
            this.panel1.TabIndex = 0;
            this.panel1.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.panel1_ControlAdded);
            // 
            // afw_main_back
            // 
            this.afw_main_back.Location = new System.Drawing.Point(12, 185);
            this.afw_main_back.Name = "afw_main_back";
            this.afw_main_back.Size = new System.Drawing.Size(75, 23);
            this.afw_main_back.TabIndex = 1;
            this.afw_main_back.Text = "Back";
            this.afw_main_back.UseVisualStyleBackColor = true;
            this.afw_main_back.Click += new System.EventHandler(this.afw_main_back_Click);
            // 
            // afw_main_next
            // 
            AFW_Wizard_Dialog.afw_main_next.Enabled = false;
            AFW_Wizard_Dialog.afw_main_next.Location = new System.Drawing.Point(93, 185);
            AFW_Wizard_Dialog.afw_main_next.Name = "afw_main_next";
            AFW_Wizard_Dialog.afw_main_next.Size = new System.Drawing.Size(75, 23);
            AFW_Wizard_Dialog.afw_main_next.TabIndex = 2;
            AFW_Wizard_Dialog.afw_main_next.Text = "Next";
            AFW_Wizard_Dialog.afw_main_next.UseVisualStyleBackColor = true;
            AFW_Wizard_Dialog.afw_main_next.Click += new System.EventHandler(this.afw_main_next_Click);
            // 
            // afw_main_cancel
            // 
            this.afw_main_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.afw_main_cancel.Location = new System.Drawing.Point(174, 185);
            this.afw_main_cancel.Name = "afw_main_cancel";
            this.afw_main_cancel.Size = new System.Drawing.Size(75, 23);
            this.afw_main_cancel.TabIndex = 3;
            this.afw_main_cancel.Text = "Cancel";
            this.afw_main_cancel.UseVisualStyleBackColor = true;
            this.afw_main_cancel.Click += new System.EventHandler(this.afw_main_cancel_Click);
            // 
            // AFW_Wizard_Dialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.afw_main_cancel;
            this.ClientSize = new System.Drawing.Size(262, 220);
            this.Controls.Add(this.afw_main_cancel);
            this.Controls.Add(AFW_Wizard_Dialog.afw_main_next);
            this.Controls.Add(this.afw_main_back);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "AFW_Wizard_Dialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add new Filter";
            this.ResumeLayout(false);

        }
        public AFW_Wizard_Dialog() {
            
            InitializeComponent();
            // Adding the first page fires panel1_ControlAdded, which hides Back before the dialog
            // is shown.
            panel1.Controls.Add(main);
            
        }
        /// <summary>
        /// Acts as Next while the first page is at panel1.Controls[0] and as Finish while any value
        /// page is there.
        /// </summary>
        private void afw_main_next_Click(object sender, EventArgs e) {
            if (panel1.Controls[0] == (main)) {
                afw_main_next.Text = "Finish";
                // The type page's value starts empty; the page enables Finish once it is well formed.
                afw_main_next.Enabled = false;
                panel1.Controls.Remove(main);
                // The case texts match the first page's combo box items; text that matches none of
                // them adds no page.
                switch (main.comboBox1.Text) {
                    case "IP address":
                        panel1.Controls.Add(ip);
                        break;
                    case "Netmask":
                        panel1.Controls.Add(netmask);
                        break;
                    
                    case "Gateway":
                        panel1.Controls.Add(gateway);
                        break;

                    case "DHCP":
                        panel1.Controls.Add(dhcp);
                        break;

                    case "Serial":
                        panel1.Controls.Add(serialnumber);
                        break;
                    case "MAC address":
                        panel1.Controls.Add(mac);
                        break;
                }
            }
            else {
                if (panel1.Controls[0] == (ip)) {
                    buildFilter = ip.buildFilter();
                }
                else if (panel1.Controls[0] == (netmask)) {
                    buildFilter = netmask.buildFilter();
                }
                else if (panel1.Controls[0] == (gateway)) {
                    buildFilter = gateway.buildFilter();
                }
                else if (panel1.Controls[0] == (dhcp)) {
                    buildFilter = dhcp.buildFilter();
                }
                else if (panel1.Controls[0] == (serialnumber)) {
                    buildFilter = serialnumber.buildFilter();
                }
                else if (panel1.Controls[0] == (mac)) {
                    buildFilter = mac.buildFilter();
                }
                // After the add, the search list box is cleared and refilled from
                // MainDialog.getFilterListNames() rather than appended to.
                MainDialog.filterList.add(buildFilter);
                Main_controls.Search_All_Control.listBox1.Items.Clear();
                Main_controls.Search_All_Control.listBox1.Items.AddRange(MainDialog.getFilterListNames());
                // Setting OK before Close lets the caller of ShowDialog tell a finished filter
                // from Cancel, whose button carries DialogResult.Cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Clears the value page before removing it, so choosing the same type again starts empty;
        /// re-adding the first page fires panel1_ControlAdded, which hides Back.
        /// </summary>
        private void afw_main_back_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.None;
            if(panel1.Controls[0]==(ip)) {
                ip.clearAll();
            }
            else if(panel1.Controls[0]==(netmask)) {
                netmask.clearAll();
            }
            else if (panel1.Controls[0] == (gateway)) {
                gateway.clearAll();
            }
            else if (panel1.Controls[0] == (dhcp)) {
                dhcp.clearAll();
            }
            else if (panel1.Controls[0] == (serialnumber)) {
                serialnumber.clearAll();
            }
            else if(panel1.Controls[0]==(mac)) {
                mac.clearAll();
            }
            panel1.Controls.RemoveAt(0);
            panel1.Controls.Add(main);
            afw_main_next.Text = "Next";
            // The type chosen before stays selected, so Next is usable again.
            afw_main_next.Enabled = true;
        }
  
        private void afw_main_cancel_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Runs for every page added to panel1: Back is hidden and disabled on the first page and
        /// shown on any value page.
        /// </summary>
        private void panel1_ControlAdded(object sender, ControlEventArgs e) {
            if(e.Control.Equals(main)) {
                afw_main_back.Visible = false;
                afw_main_back.Enabled = false;
            }
            else {
                afw_main_back.Visible = true;
                afw_main_back.Enabled = true;
            }
        }
    }
}
