/*
 * First wizard page: the combo box offers the six filter types whose texts AFW_Wizard_Dialog
 * matches to choose the value page, and the static textBox1 takes the filter name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DS1401_Config {
    public class UserControl_Filter_Main : UserControl {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label afw_main_lb_AddFilter;
        public System.Windows.Forms.ComboBox comboBox1;
        public static System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label afw_main_lb_name;

        public UserControl_Filter_Main() {
            InitializeComponent();
        }

        /// <summary>
        /// Enables the wizard's static Next button when an item is selected and disables it when
        /// the index returns to -1.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
            if(comboBox1.SelectedIndex!=-1) {
                AFW_Wizard_Dialog.afw_main_next.Enabled = true;
            }
            else {
                AFW_Wizard_Dialog.afw_main_next.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.afw_main_lb_AddFilter = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            UserControl_Filter_Main.textBox1 = new System.Windows.Forms.TextBox();
            this.afw_main_lb_name = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // afw_main_lb_AddFilter
            // 
            this.afw_main_lb_AddFilter.AutoSize = true;
            this.afw_main_lb_AddFilter.Location = new System.Drawing.Point(4, 4);
            this.afw_main_lb_AddFilter.Name = "afw_main_lb_AddFilter";
            this.afw_main_lb_AddFilter.Size = new System.Drawing.Size(98, 13);
            this.afw_main_lb_AddFilter.TabIndex = 0;
            this.afw_main_lb_AddFilter.Text = "Choose filter to add";
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "IP address",
            "Netmask",
            "Gateway",
            "DHCP",
            "Serial",
            "MAC address"});
            this.comboBox1.Location = new System.Drawing.Point(3, 20);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // textBox1
            // 
            UserControl_Filter_Main.textBox1.Location = new System.Drawing.Point(45, 57);
            UserControl_Filter_Main.textBox1.Name = "textBox1";
            UserControl_Filter_Main.textBox1.Size = new System.Drawing.Size(100, 20);
            UserControl_Filter_Main.textBox1.TabIndex = 2;
            // 
            // afw_main_lb_name
            // 
            this.afw_main_lb_name.AutoSize = true;
            this.afw_main_lb_name.Location = new System.Drawing.Point(4, 60);
            this.afw_main_lb_name.Name = "afw_main_lb_name";
            this.afw_main_lb_name.Size = new System.Drawing.Size(35, 13);
            this.afw_main_lb_name.TabIndex = 3;
            this.afw_main_lb_name.Text = "Name";
            // 
            // UserControl_Filter_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.afw_main_lb_name);
            this.Controls.Add(UserControl_Filter_Main.textBox1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.afw_main_lb_AddFilter);
            this.Name = "UserControl_Filter_Main";
            this.Size = new System.Drawing.Size(278, 242);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
