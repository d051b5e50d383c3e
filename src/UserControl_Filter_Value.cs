using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DS1401_Config {
    /// <summary>
    /// Second wizard page, shared by the six filter types. The user picks an operator that
    /// IPConfig.checkFilter handles for the type and enters the value; Finish is usable only
    /// while the value is well formed.
    /// </summary>
    public class UserControl_Filter_Value : UserControl {
        private System.Windows.Forms.Label afw_value_lb_type;
        private System.Windows.Forms.ComboBox comboBox_operator;
        private System.Windows.Forms.TextBox textBox_value;
        private System.Windows.Forms.Label afw_value_lb_example;
        private string type;
        private Regex format;

        /// <param name="caption">The page's title, e.g. "IP address".</param>
        /// <param name="type">The filter type as Filter parses it, e.g. "ip".</param>
        /// <param name="operators">The operators to choose from; the first is preset.</param>
        /// <param name="format">A well formed value matches it.</param>
        /// <param name="example">A value shown to the user, e.g. "192.168.*.1".</param>
        public UserControl_Filter_Value(string caption, string type, object[] operators, Regex format, string example) {
            InitializeComponent();
            this.type = type;
            this.format = format;
            afw_value_lb_type.Text = caption;
            comboBox_operator.Items.AddRange(operators);
            comboBox_operator.SelectedIndex = 0;
            afw_value_lb_example.Text = "e.g. " + example;
        }

        /// <returns>The filter as Filter parses it: "name type operator value".</returns>
        public string buildFilter() {
            return UserControl_Filter_Main.textBox1.Text + " " + type + " " + comboBox_operator.SelectedItem + " " + textBox_value.Text;
        }

        public void clearAll() {
            comboBox_operator.SelectedIndex = 0;
            textBox_value.Text = "";
        }

        private void textBox_value_TextChanged(object sender, EventArgs e) {
            AFW_Wizard_Dialog.afw_main_next.Enabled = format.IsMatch(textBox_value.Text);
        }

        private void InitializeComponent() {
            this.afw_value_lb_type = new System.Windows.Forms.Label();
            this.comboBox_operator = new System.Windows.Forms.ComboBox();
            this.textBox_value = new System.Windows.Forms.TextBox();
            this.afw_value_lb_example = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // afw_value_lb_type
            // 
            this.afw_value_lb_type.AutoSize = true;
            this.afw_value_lb_type.Location = new System.Drawing.Point(4, 4);
            this.afw_value_lb_type.Name = "afw_value_lb_type";
            this.afw_value_lb_type.Size = new System.Drawing.Size(57, 13);
            this.afw_value_lb_type.TabIndex = 0;
            // 
            // comboBox_operator
            // 
            this.comboBox_operator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_operator.FormattingEnabled = true;
            this.comboBox_operator.Location = new System.Drawing.Point(3, 20);
            this.comboBox_operator.Name = "comboBox_operator";
            this.comboBox_operator.Size = new System.Drawing.Size(40, 21);
            this.comboBox_operator.TabIndex = 1;
            // 
            // textBox_value
            // 
            this.textBox_value.Location = new System.Drawing.Point(49, 20);
            this.textBox_value.Name = "textBox_value";
            this.textBox_value.Size = new System.Drawing.Size(121, 20);
            this.textBox_value.TabIndex = 2;
            this.textBox_value.TextChanged += new System.EventHandler(this.textBox_value_TextChanged);
            // 
            // afw_value_lb_example
            // 
            this.afw_value_lb_example.AutoSize = true;
            this.afw_value_lb_example.Location = new System.Drawing.Point(46, 44);
            this.afw_value_lb_example.Name = "afw_value_lb_example";
            this.afw_value_lb_example.Size = new System.Drawing.Size(90, 13);
            this.afw_value_lb_example.TabIndex = 3;
            // 
            // UserControl_Filter_Value
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.afw_value_lb_example);
            this.Controls.Add(this.textBox_value);
            this.Controls.Add(this.comboBox_operator);
            this.Controls.Add(this.afw_value_lb_type);
            this.Name = "UserControl_Filter_Value";
            this.Size = new System.Drawing.Size(278, 242);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
