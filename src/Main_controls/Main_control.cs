/*
 * A user control with two tabs: one shows the selected unit's network settings and lets the user
 * switch between DHCP and a static IP, netmask and gateway; the other shows the unit's clock and
 * has a button that runs the time-write command. Every device action runs the external
 * ds1401config.exe against the target from MainDialog.getTarget(). A configuration write goes from
 * the Enter key or the write button to checkInput, then buildCommand, which calls sendCommand once
 * per setting, then refresh(true). The clock path is timer1 tick, then updateTime, then a
 * background thread in threadFunc that runs the shared static process with " -r", then
 * getTime_Exited, which parses the output into the two static clocks.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;

using Thread = System.Threading.Thread;
using ThreadStart = System.Threading.ThreadStart;
using Monitor = System.Threading.Monitor;

namespace DS1401_Config.Main_controls
{
    /// <summary>
    /// The timer, both clocks and the time process are static, so a second instance's
    /// InitializeComponent replaces the timer and clocks that every instance's time code uses.
    /// </summary>
    public class Main_control : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        #region Attributes
        private TabControl DS1401Tab;
        private TabPage DS1401Config;
        private RadioButton DHCP_off;
        private GroupBox groupBox_newConfig;
        private Label l_gateway_address;
        private TextBox textB_netmask;
        private TextBox textB_gateway_address;
        private Label l_IP_new;
        private Label l_netmask_new;
        private TextBox textB_IP;
        private RadioButton DHCP_on;
        private GroupBox groupBox_tmpConfig;
        private TextBox textB_mac_value;
        private Label l_mac;
        private TextBox textB_serial_value;
        private Label l_serial;
        private TextBox textB_DHCP_value;
        private Label l_DHCP;
        private TextBox textB_gateway_value;
        private Label l_gateway;
        private TextBox textB_netmask_value;
        private Label l_netmask;
        private Label l_IP;
        private TextBox textB_IP_value;
        private TabPage DS1401Time;
        private Button button2;
        private Button button_writeToMABX;

        /// <summary>
        /// digClock1 shows the time and digClock2 the date; both are written from getTime_Exited.
        /// </summary>
        private static DigClock digClock2;
        private static DigClock digClock1;
        /// <summary>
        /// Ticks every 1000 ms once enabled; every failure path in the time code disables it.
        /// </summary>
        private static Timer timer1;
        #endregion

        /// <summary>
        /// One process object serves every clock read; timeProcessLock keeps two reads from using
        /// it at once, and getTime_Exited reads its output.
        /// </summary>
        private static Process timeProcess = new Process();
        private static object timeProcessLock = new object();
        /// <summary>
        /// Holds the last parse as [time parts, date parts]; either entry is null when no valid
        /// line was found.
        /// </summary>
        private static string[][] result = new string[2][];


        /// <summary>
        /// Host form that receives the key preview hook and the busy animation.
        /// </summary>
        private Form _parent;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Starts with DHCP_on checked and groupBox_newConfig disabled, which is the same state
        /// DHCP_on_CheckedChanged produces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DS1401Tab = new System.Windows.Forms.TabControl();
            this.DS1401Config = new System.Windows.Forms.TabPage();
            this.DHCP_off = new System.Windows.Forms.RadioButton();
            this.groupBox_newConfig = new System.Windows.Forms.GroupBox();
            this.l_gateway_address = new System.Windows.Forms.Label();
            this.textB_netmask = new System.Windows.Forms.TextBox();
            this.textB_gateway_address = new System.Windows.Forms.TextBox();
            this.l_IP_new = new System.Windows.Forms.Label();
            this.l_netmask_new = new System.Windows.Forms.Label();
            this.textB_IP = new System.Windows.Forms.TextBox();
            this.DHCP_on = new System.Windows.Forms.RadioButton();
            this.groupBox_tmpConfig = new System.Windows.Forms.GroupBox();
            this.textB_mac_value = new System.Windows.Forms.TextBox();
            this.l_mac = new System.Windows.Forms.Label();
            this.textB_serial_value = new System.Windows.Forms.TextBox();
            this.l_serial = new System.Windows.Forms.Label();
            this.textB_DHCP_value = new System.Windows.Forms.TextBox();
            this.l_DHCP = new System.Windows.Forms.Label();
            this.textB_gateway_value = new System.Windows.Forms.TextBox();
            this.l_gateway = new System.Windows.Forms.Label();
            this.textB_netmask_value = new System.Windows.Forms.TextBox();
            this.l_netmask = new System.Windows.Forms.Label();
            this.l_IP = new System.Windows.Forms.Label();
            this.textB_IP_value = new System.Windows.Forms.TextBox();
            this.DS1401Time = new System.Windows.Forms.TabPage();
            this.button2 = new System.Windows.Forms.Button();
            this.button_writeToMABX = new System.Windows.Forms.Button();
            timer1 = new Timer(components);
            digClock2 = new DigClock();
            digClock1 = new DigClock();
            DS1401Tab.SuspendLayout();
            DS1401Config.SuspendLayout();
            groupBox_newConfig.SuspendLayout();
            groupBox_tmpConfig.SuspendLayout();
            DS1401Time.SuspendLayout();
            this.SuspendLayout();
            // 
            // DS1401Tab
            // 
            DS1401Tab.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            DS1401Tab.Controls.Add(DS1401Config);
            DS1401Tab.Controls.Add(DS1401Time);
            DS1401Tab.Location = new System.Drawing.Point(3, 3);
            DS1401Tab.Name = "DS1401Tab";
            DS1401Tab.SelectedIndex = 0;
            DS1401Tab.Size = new System.Drawing.Size(746, 413);
            DS1401Tab.TabIndex = 13;
            // 
            // DS1401Config
            // 
            DS1401Config.Controls.Add(DHCP_off);
            DS1401Config.Controls.Add(groupBox_newConfig);
            DS1401Config.Controls.Add(DHCP_on);
            DS1401Config.Controls.Add(groupBox_tmpConfig);
            DS1401Config.Location = new System.Drawing.Point(4, 22);
            DS1401Config.Name = "DS1401Config";
            DS1401Config.Padding = new System.Windows.Forms.Padding(3);
            DS1401Config.RightToLeft = RightToLeft.Yes;
            DS1401Config.Size = new System.Drawing.Size(738, 387);
            DS1401Config.TabIndex = 0;
            DS1401Config.Text = "Configuration";
            DS1401Config.UseVisualStyleBackColor = true;
            // 
            // DHCP_off
            // 
            DHCP_off.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            DHCP_off.AutoSize = true;
            DHCP_off.Location = new System.Drawing.Point(450, 86);
            DHCP_off.Name = "DHCP_off";
            DHCP_off.RightToLeft = RightToLeft.No;
            DHCP_off.Size = new System.Drawing.Size(165, 17);
            DHCP_off.TabIndex = 11;
            DHCP_off.Text = "Use following IP configuration";
            DHCP_off.UseVisualStyleBackColor = true;
            DHCP_off.CheckedChanged += new System.EventHandler(this.DHCP_off_CheckedChanged);
            // 
            // groupBox_newConfig
            // 
            groupBox_newConfig.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            groupBox_newConfig.Controls.Add(l_gateway_address);
            groupBox_newConfig.Controls.Add(textB_netmask);
            groupBox_newConfig.Controls.Add(textB_gateway_address);
            groupBox_newConfig.Controls.Add(l_IP_new);
            groupBox_newConfig.Controls.Add(l_netmask_new);
            groupBox_newConfig.Controls.Add(textB_IP);
            groupBox_newConfig.Enabled = false;
            groupBox_newConfig.Location = new System.Drawing.Point(447, 100);
            groupBox_newConfig.Name = "groupBox_newConfig";
            groupBox_newConfig.RightToLeft = RightToLeft.No;
            groupBox_newConfig.Size = new System.Drawing.Size(236, 153);
            groupBox_newConfig.TabIndex = 12;
            groupBox_newConfig.TabStop = false;
            // 
            // l_gateway_address
            // 
            l_gateway_address.AutoSize = true;
            l_gateway_address.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            l_gateway_address.Location = new System.Drawing.Point(21, 86);
            l_gateway_address.Name = "l_gateway_address";
            l_gateway_address.Size = new System.Drawing.Size(49, 13);
            l_gateway_address.TabIndex = 15;
            l_gateway_address.Text = "Gateway";
            // 
            // textB_netmask
            // 
            textB_netmask.Location = new System.Drawing.Point(117, 53);
            textB_netmask.Name = "textB_netmask";
            textB_netmask.Size = new System.Drawing.Size(100, 20);
            textB_netmask.TabIndex = 1;
            // 
            // textB_gateway_address
            // 
            textB_gateway_address.Location = new System.Drawing.Point(117, 83);
            textB_gateway_address.Name = "textB_gateway_address";
            textB_gateway_address.Size = new System.Drawing.Size(100, 20);
            textB_gateway_address.TabIndex = 2;
            // 
            // l_IP_new
            // 
            l_IP_new.AutoSize = true;
            l_IP_new.Location = new System.Drawing.Point(21, 23);
            l_IP_new.Name = "l_IP_new";
            l_IP_new.Size = new System.Drawing.Size(82, 13);
            l_IP_new.TabIndex = 6;
            l_IP_new.Text = "New IP address";
            // 
            // l_netmask_new
            // 
            l_netmask_new.AutoSize = true;
            l_netmask_new.Location = new System.Drawing.Point(21, 56);
            l_netmask_new.Name = "l_netmask_new";
            l_netmask_new.Size = new System.Drawing.Size(72, 13);
            l_netmask_new.TabIndex = 8;
            l_netmask_new.Text = "New netmask";
            // 
            // textB_IP
            // 
            textB_IP.Location = new System.Drawing.Point(117, 23);
            textB_IP.Name = "textB_IP";
            textB_IP.Size = new System.Drawing.Size(100, 20);
            textB_IP.TabIndex = 0;
            // 
            // DHCP_on
            // 
            DHCP_on.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            DHCP_on.AutoSize = true;
            DHCP_on.Checked = true;
            DHCP_on.Location = new System.Drawing.Point(450, 63);
            DHCP_on.Name = "DHCP_on";
            DHCP_on.RightToLeft = RightToLeft.No;
            DHCP_on.Size = new System.Drawing.Size(221, 17);
            DHCP_on.TabIndex = 10;
            DHCP_on.TabStop = true;
            DHCP_on.Text = "Obtain IP configuration from DHCP server";
            DHCP_on.UseVisualStyleBackColor = true;
            DHCP_on.CheckedChanged += new System.EventHandler(this.DHCP_on_CheckedChanged);
            // 
            // groupBox_tmpConfig
            // 
            groupBox_tmpConfig.Controls.Add(textB_mac_value);
            groupBox_tmpConfig.Controls.Add(l_mac);
            groupBox_tmpConfig.Controls.Add(textB_serial_value);
            groupBox_tmpConfig.Controls.Add(l_serial);
            groupBox_tmpConfig.Controls.Add(textB_DHCP_value);
            groupBox_tmpConfig.Controls.Add(l_DHCP);
            groupBox_tmpConfig.Controls.Add(textB_gateway_value);
            groupBox_tmpConfig.Controls.Add(l_gateway);
            groupBox_tmpConfig.Controls.Add(textB_netmask_value);
            groupBox_tmpConfig.Controls.Add(l_netmask);
            groupBox_tmpConfig.Controls.Add(l_IP);
            groupBox_tmpConfig.Controls.Add(textB_IP_value);
            groupBox_tmpConfig.Location = new System.Drawing.Point(41, 48);
            groupBox_tmpConfig.Name = "groupBox_tmpConfig";
            groupBox_tmpConfig.RightToLeft = RightToLeft.No;
            groupBox_tmpConfig.Size = new System.Drawing.Size(236, 205);
            groupBox_tmpConfig.TabIndex = 9;
            groupBox_tmpConfig.TabStop = false;
            groupBox_tmpConfig.Text = "Current configuration";
            // 
            // textB_mac_value
            // 
            textB_mac_value.BackColor = System.Drawing.SystemColors.Window;
            textB_mac_value.BorderStyle = BorderStyle.None;
            textB_mac_value.Location = new System.Drawing.Point(124, 172);
            textB_mac_value.Name = "textB_mac_value";
            textB_mac_value.ReadOnly = true;
            textB_mac_value.Size = new System.Drawing.Size(106, 13);
            textB_mac_value.TabIndex = 12;
            textB_mac_value.TabStop = false;
            // 
            // l_mac
            // 
            l_mac.AutoSize = true;
            l_mac.Location = new System.Drawing.Point(21, 172);
            l_mac.Name = "l_mac";
            l_mac.Size = new System.Drawing.Size(70, 13);
            l_mac.TabIndex = 11;
            l_mac.Text = "MAC address";
            // 
            // textB_serial_value
            // 
            textB_serial_value.BackColor = System.Drawing.SystemColors.Window;
            textB_serial_value.BorderStyle = BorderStyle.None;
            textB_serial_value.Location = new System.Drawing.Point(124, 142);
            textB_serial_value.Name = "textB_serial_value";
            textB_serial_value.ReadOnly = true;
            textB_serial_value.Size = new System.Drawing.Size(106, 13);
            textB_serial_value.TabIndex = 10;
            textB_serial_value.TabStop = false;
            // 
            // l_serial
            // 
            l_serial.AutoSize = true;
            l_serial.Location = new System.Drawing.Point(21, 142);
            l_serial.Name = "l_serial";
            l_serial.Size = new System.Drawing.Size(33, 13);
            l_serial.TabIndex = 9;
            l_serial.Text = "Serial";
            // 
            // textB_DHCP_value
            // 
            textB_DHCP_value.BackColor = System.Drawing.SystemColors.Window;
            textB_DHCP_value.BorderStyle = BorderStyle.None;
            textB_DHCP_value.Location = new System.Drawing.Point(124, 22);
            textB_DHCP_value.Name = "textB_DHCP_value";
            textB_DHCP_value.ReadOnly = true;
            textB_DHCP_value.Size = new System.Drawing.Size(106, 13);
            textB_DHCP_value.TabIndex = 2;
            textB_DHCP_value.TabStop = false;
            // 
            // l_DHCP
            // 
            l_DHCP.AutoSize = true;
            l_DHCP.Location = new System.Drawing.Point(21, 22);
            l_DHCP.Name = "l_DHCP";
            l_DHCP.Size = new System.Drawing.Size(37, 13);
            l_DHCP.TabIndex = 1;
            l_DHCP.Text = "DHCP";
            // 
            // textB_gateway_value
            // 
            textB_gateway_value.BackColor = System.Drawing.SystemColors.Window;
            textB_gateway_value.BorderStyle = BorderStyle.None;
            textB_gateway_value.Location = new System.Drawing.Point(124, 112);
            textB_gateway_value.Name = "textB_gateway_value";
            textB_gateway_value.ReadOnly = true;
            textB_gateway_value.Size = new System.Drawing.Size(106, 13);
            textB_gateway_value.TabIndex = 8;
            textB_gateway_value.TabStop = false;
            // 
            // l_gateway
            // 
            l_gateway.AutoSize = true;
            l_gateway.Location = new System.Drawing.Point(21, 112);
            l_gateway.Name = "l_gateway";
            l_gateway.Size = new System.Drawing.Size(49, 13);
            l_gateway.TabIndex = 7;
            l_gateway.Text = "Gateway";
            // 
            // textB_netmask_value
            // 
            textB_netmask_value.BackColor = System.Drawing.SystemColors.Window;
            textB_netmask_value.BorderStyle = BorderStyle.None;
            textB_netmask_value.Location = new System.Drawing.Point(124, 82);
            textB_netmask_value.Name = "textB_netmask_value";
            textB_netmask_value.ReadOnly = true;
            textB_netmask_value.Size = new System.Drawing.Size(106, 13);
            textB_netmask_value.TabIndex = 6;
            textB_netmask_value.TabStop = false;
            // 
            // l_netmask
            // 
            l_netmask.AutoSize = true;
            l_netmask.Location = new System.Drawing.Point(21, 82);
            l_netmask.Name = "l_netmask";
            l_netmask.Size = new System.Drawing.Size(49, 13);
            l_netmask.TabIndex = 5;
            l_netmask.Text = "Netmask";
            // 
            // l_IP
            // 
            l_IP.AutoSize = true;
            l_IP.Location = new System.Drawing.Point(21, 52);
            l_IP.Name = "l_IP";
            l_IP.Size = new System.Drawing.Size(57, 13);
            l_IP.TabIndex = 3;
            l_IP.Text = "IP address";
            // 
            // textB_IP_value
            // 
            textB_IP_value.BackColor = System.Drawing.SystemColors.Window;
            textB_IP_value.BorderStyle = BorderStyle.None;
            textB_IP_value.Location = new System.Drawing.Point(124, 52);
            textB_IP_value.Name = "textB_IP_value";
            textB_IP_value.ReadOnly = true;
            textB_IP_value.Size = new System.Drawing.Size(106, 13);
            textB_IP_value.TabIndex = 4;
            textB_IP_value.TabStop = false;
            // 
            // DS1401Time
            // 
            this.DS1401Time.Controls.Add(button2);
            DS1401Time.Controls.Add(digClock2);
            DS1401Time.Controls.Add(digClock1);
            DS1401Time.Location = new System.Drawing.Point(4, 22);
            DS1401Time.Name = "DS1401Time";
            DS1401Time.Padding = new System.Windows.Forms.Padding(3);
            DS1401Time.Size = new System.Drawing.Size(738, 387);
            DS1401Time.TabIndex = 1;
            DS1401Time.Text = "Time";
            DS1401Time.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(432, 76);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(207, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Write current time to MicroAutoBox II";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button_writeToMABX
            // 
            this.button_writeToMABX.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            this.button_writeToMABX.Location = new System.Drawing.Point(316, 422);
            this.button_writeToMABX.Name = "button_writeToMABX";
            this.button_writeToMABX.Size = new System.Drawing.Size(136, 23);
            this.button_writeToMABX.TabIndex = 12;
            this.button_writeToMABX.Text = "Write to MicroAutoBox II";
            this.button_writeToMABX.UseVisualStyleBackColor = true;
            this.button_writeToMABX.Click += new System.EventHandler(this.button_writeToMABX_Click);
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // digClock2
            // 
            digClock2.BackColor = System.Drawing.Color.Transparent;
            digClock2.DigitColor = System.Drawing.Color.Black;
            digClock2.Location = new System.Drawing.Point(109, 199);
            digClock2.Name = "digClock2";
            digClock2.Size = new System.Drawing.Size(150, 70);
            digClock2.TabIndex = 1;
            // 
            // digClock1
            // 
            digClock1.BackColor = System.Drawing.Color.Transparent;
            digClock1.DigitColor = System.Drawing.Color.Black;
            digClock1.Location = new System.Drawing.Point(109, 76);
            digClock1.Name = "digClock1";
            digClock1.Size = new System.Drawing.Size(150, 70);
            digClock1.TabIndex = 0;
            // 
            // Main_control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(DS1401Tab);
            this.Controls.Add(button_writeToMABX);
            this.Name = "Main_control";
            this.Size = new System.Drawing.Size(752, 519);
            DS1401Tab.ResumeLayout(false);
            DS1401Config.ResumeLayout(false);
            DS1401Config.PerformLayout();
            groupBox_newConfig.ResumeLayout(false);
            groupBox_newConfig.PerformLayout();
            groupBox_tmpConfig.ResumeLayout(false);
            groupBox_tmpConfig.PerformLayout();
            DS1401Time.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// KeyPreview makes the form see key presses before the focused child, so Enter anywhere in
        /// the host form starts a write.
        /// </summary>
        public Main_control(Form parent)
        {
            InitializeComponent();
            _parent = parent;
            _parent.KeyPreview = true;
            _parent.KeyDown += new KeyEventHandler(this.MainDialog_KeyDown);
        }

        /// <summary>
        /// With getTarget true, the device is queried again by serial when one is set, else by IP.
        /// Afterwards each non-null field is copied into the read-only boxes, and a null field
        /// leaves the previous text. A DHCP value of exactly "on" checks DHCP_on; any other value,
        /// null included, checks DHCP_off and fills the edit boxes, with gateway "---" shown as
        /// empty.
        /// </summary>
        public void refresh(bool getTarget = false)
        {
            IPConfig ipcf = MainDialog.getTarget();
            
            if (ipcf != null)
            {
                if (getTarget)
                {
                    Animation.start(_parent);

                    // Keeps the config from before the query so that a lookup returning null still
                    // leaves something to display.
                    IPConfig backupCfg = ipcf;

                    if (ipcf.getSerial() != null && ipcf.getSerial() != "")
                    {
                        ipcf = MainDialog._refTargetSN(ipcf);
                    }
                    else
                    {
                        ipcf = MainDialog._refTargetIP(ipcf);
                    }

                    if (ipcf == null)
                    {
                        ipcf = backupCfg;
                    }
                    Animation.stop();
                }
                if (ipcf.getIP() != null)
                {
                    textB_IP_value.Text = ipcf.getIP();
                }
                if (ipcf.getNetmask() != null)
                {
                    textB_netmask_value.Text = ipcf.getNetmask();
                }
                if (ipcf.getGateway() != null)
                {
                    textB_gateway_value.Text = ipcf.getGateway();
                }
                if (ipcf.getDHCP() != null)
                {
                    textB_DHCP_value.Text = ipcf.getDHCP();
                }
                // Null serial or MAC hides only the label, until a unit with one is shown; the
                // read-only value box stays in place with whatever text it already holds.
                if (ipcf.getSerial() != null)
                {
                    textB_serial_value.Text = ipcf.getSerial();
                    l_serial.Visible = true;
                }
                else
                {
                    l_serial.Visible = false;
                }
                if (ipcf.getMac() != null)
                {
                    textB_mac_value.Text = ipcf.getMac();
                    l_mac.Visible = true;
                }
                else
                {
                    l_mac.Visible = false;
                }
                // CheckedChanged fires only when the state changes, so the explicit fills below
                // are needed when DHCP_off was already checked and its handler does not run.
                if (ipcf.getDHCP() != null && (ipcf.getDHCP().Equals("on")))
                {
                    this.DHCP_on.Checked = true;
                }
                else
                {
                    this.DHCP_off.Checked = true;
                    this.textB_gateway_address.Text = ("---".Equals(ipcf.getGateway())) ? "" : ipcf.getGateway();
                    this.textB_IP.Text = ipcf.getIP();
                    this.textB_netmask.Text = ipcf.getNetmask();
                }
            }
        }

        /// <summary>
        /// Checking enables the edit group and pre-fills it from the target, showing gateway "---"
        /// as empty; unchecking only clears the group's TabStop.
        /// </summary>
        private void DHCP_off_CheckedChanged(object sender, EventArgs e)
        {
            if (this.DHCP_off.Checked)
            {
                IPConfig ipcf = MainDialog.getTarget();
                this.groupBox_newConfig.Enabled = true;

                if (ipcf != null)
                {
                    this.textB_gateway_address.Text = ("---".Equals(ipcf.getGateway())) ? "" : ipcf.getGateway();
                    this.textB_IP.Text = ipcf.getIP();
                    this.textB_netmask.Text = ipcf.getNetmask();
                }
            }
            else
            {
                groupBox_newConfig.TabStop = false;
            }
            
        }

        /// <summary>
        /// Checking disables the edit group and clears IP and netmask but keeps the gateway, so
        /// buildCommand then sends no IP or netmask change.
        /// </summary>
        private void DHCP_on_CheckedChanged(object sender, EventArgs e)
        {
            IPConfig ipcf = MainDialog.getTarget();

            if (this.DHCP_on.Checked)
            {
                this.groupBox_newConfig.Enabled = false;
                
                if (ipcf != null)
                {
                    this.textB_IP.Text = "";
                    this.textB_netmask.Text = "";
                }
            }
            else
            {
                groupBox_newConfig.TabStop = true;
            }
        }

        /// <summary>
        /// Prevents a write that changes nothing. A write counts as unchanged when the target is
        /// already on DHCP and DHCP_on is checked, or when IP, netmask, gateway and DHCP state all
        /// match the boxes. An empty gateway box matches a gateway of "---".
        /// </summary>
        public void checkInput()
        {
            IPConfig ipcf = MainDialog.getTarget();

            if (ipcf == null)
            {
                MessageBox.Show("Please enter target.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
            if ("on".Equals(ipcf.getDHCP()) && this.DHCP_on.Checked
                || (ipcf.getIP().Equals(this.textB_IP.Text)
                    && ipcf.getNetmask().Equals(this.textB_netmask.Text)
                    && (this.textB_gateway_address.Text.Equals(ipcf.getGateway())
                        || ("---".Equals(ipcf.getGateway()) && this.textB_gateway_address.Text == ""))
                    && convertDHCP(ipcf.getDHCP()) == !this.DHCP_off.Checked))
            {
                MessageBox.Show("Nothing to change.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }
            // Only Yes proceeds; No and Cancel leave everything as it was.
            if (MessageBox.Show("You are going to override the Configuration of the MicroAutoBox. Are you sure ?",
                        "Override configuration...",
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Warning) == DialogResult.Yes)
            {

                Animation.start(_parent);

                // buildCommand stops the animation itself on each failure path, so only the
                // success path stops it here.
                if (this.buildCommand())
                {
                    Animation.stop();
                    MessageBox.Show("Please restart the MicroAutoBox to have changes take effect...");
                    this.refresh(true);
                }
            }
        }

        /// <summary>
        /// True only for the exact string "on"; null, "" and "off" all give false.
        /// </summary>
        static private bool convertDHCP(string s)
        {
            if ("on".Equals(s))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null or empty DHCP value counts as unknown.
        /// </summary>
        static private bool isDHCPKnown(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the edit boxes, then issues up to three tool calls, for DHCP, for IP with
        /// netmask, and for the gateway. The result r is true when at least one call exited with 0.
        /// </summary>
        private bool buildCommand()
        {
            IPConfig ipcf = MainDialog.getTarget();

            if (ipcf == null)
            {
                MessageBox.Show("Please enter target.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
            // IP and netmask must be both empty or both filled; exactly one filled is rejected.
            if ((this.textB_IP.Text == "" && this.textB_netmask.Text != "")
                || (this.textB_IP.Text != "" && this.textB_netmask.Text == ""))
            {
                if (Animation.isRunning())
                {
                    Animation.stop();
                }
                MessageBox.Show("Please enter new IP address and new netmask address.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
            if (this.textB_IP.Text != ""
                && this.textB_netmask.Text != "")
            {
                if (!IPConfig.reg_IP.Match(this.textB_IP.Text).Success
                    || !IPConfig.reg_IP.Match(this.textB_netmask.Text).Success)
                {
                    if (Animation.isRunning())
                    {
                        Animation.stop();
                    }
                    MessageBox.Show("IP address or netmask address are bad formated.",
                                    null,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return false;
                }
            }
            // An empty gateway is accepted and later sends " -y".
            if (this.textB_gateway_address.Text != "")
            {
                if (this.textB_gateway_address.Text == null 
                    || !IPConfig.reg_IP.Match(this.textB_gateway_address.Text).Success)
                {
                    if (Animation.isRunning())
                    {
                        Animation.stop();
                    }
                    MessageBox.Show("Gateway address is bad formated.",
                                    null,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return false;
                }
            }
            bool r = false;
            if (ipcf != null)
            {
                // The target's current state is compared with the radio. For example, target "off"
                // with DHCP_on checked gives false != true, and the previous state false sends "
                // -d on".
                if (convertDHCP(ipcf.getDHCP()) != this.DHCP_on.Checked)
                {
                    if (convertDHCP(ipcf.getDHCP()))
                    {
                        if (sendCommand(" -d off") == 0)
                        {
                            r = true;
                        }
                    }
                    else
                    {
                        if (sendCommand(" -d on") == 0)
                        {
                            r = true;
                        }
                    }
                }
                else if (!isDHCPKnown(ipcf.getDHCP()))
                {
                    if (sendCommand(" -d off") == 0)
                        r = true;
                }
                // Both boxes are non-empty here only after passing the format check above, so the
                // pair goes out as one call.
                if (this.textB_IP.Text != "" && this.textB_netmask.Text != "")
                {
                    string arg = " -i " + this.textB_IP.Text
                            + " -n " + this.textB_netmask.Text;
                    if (sendCommand(arg) == 0)
                    {
                        r = true;
                    }
                }
                // An empty or "---" gateway sends " -y"; any other text is re-matched before " -g"
                // is sent.
                if (this.textB_gateway_address.Text.Equals("---")
                    || this.textB_gateway_address.Text.Equals(""))
                {
                    if (sendCommand(" -y") == 0)
                    {
                        r = true;
                    }
                }
                else
                {
                    if (this.textB_gateway_address.Text != null 
                        && IPConfig.reg_IP.Match(this.textB_gateway_address.Text).Success)
                    {
                        if (sendCommand(" -g " + this.textB_gateway_address.Text) == 0)
                        {
                            r = true;
                        }
                    }
                }
            }
            // Also covers the case where no call exited with 0.
            if (!r)
            {
                if (Animation.isRunning())
                {
                    Animation.stop();
                }
                MessageBox.Show("Cannot write configuration to MicroAutoBox II.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            return r;
        }
        
        private void MainDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                checkInput();
            }
        }

        /// <summary>
        /// Re-queries the target by serial or by IP before the call. With MainDialog.ip false, the
        /// unit is addressed as " -s serial -m mac"; otherwise its IP comes first. For example,
        /// with ip true and s " -d on", the arguments are the IP followed by " -d on". The call
        /// runs synchronously on the caller's thread and returns the exit code; callers treat 0 as
        /// success.
        /// </summary>
        public int sendCommand(string s)
        {
            IPConfig ipcf = MainDialog.getTarget();

            if (ipcf == null)
            {
                MessageBox.Show("Please enter target.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return -1;
            }
            if (ipcf.getSerial() != null)
            {
                MainDialog._refTargetSN(ipcf);
            }
            else
            {
                MainDialog._refTargetIP(ipcf);
            }

            string arg;
            if (!MainDialog.ip)
            {
                arg = " -s " + ipcf.getSerial() + " -m " + ipcf.getMac() + s;
            }
            else
            {
                arg = ipcf.getIP() + s;
            }

            var st = new Process();
            st.StartInfo.FileName = "ds1401config.exe";
            st.StartInfo.Arguments = arg;
            st.StartInfo.UseShellExecute = false;
            st.StartInfo.RedirectStandardOutput = true;
            st.StartInfo.CreateNoWindow = true;
            st.Start();
            // Output is read to the end before WaitForExit, so the child cannot stall on a full
            // output pipe while the caller waits.
            st.StandardOutput.ReadToEnd();
            st.WaitForExit();
            int exitCode = st.ExitCode;
            st.Dispose();

            return exitCode;
        }

        /// <summary>
        /// Same path as pressing Enter in the host form.
        /// </summary>
        private void button_writeToMABX_Click(object sender, EventArgs e)
        {
            checkInput();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            updateTime();
        }

        /// <summary>
        /// Enables the timer and starts a read at once, so the clock fills without waiting for the
        /// first tick; each tick calls this again.
        /// </summary>
        public static void updateTime()
        {
            timer1.Enabled = true;          
            getTimeFromMABX();
        }

        /// <summary>
        /// Expects exactly three '/'-separated integers, checking only that the first is from 1 to
        /// 31 and the second from 1 to 12; the third may be any integer. An empty or non-numeric
        /// part, or an overflow, makes Convert throw and the method returns false.
        /// </summary>
        static private bool checkDate(string s)
        {
            string[] tmp;
            int[] date = new int[3];
            tmp = s.Split('/');
            if (tmp.Length != 3)
            {
                return false;
            }
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    date[i] = Convert.ToInt32(tmp[i]);
                }
            }
            catch (Exception)
            {
                return false;
            }
            if (date[0] > 31 || date[0] < 1)
            {
                return false;
            }
            if (date[1] > 12 || date[1] < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Expects h:m:s with hours from 0 to 23 and minutes and seconds from 0 to 59; for example,
        /// "23:59:60" fails on the seconds.
        /// </summary>
        static private bool checkTime(string s)
        {
            string[] tmp;
            int[] time = new int[3];
            tmp = s.Split(':');
            if (tmp.Length != 3)
            {
                return false;
            }
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    time[i] = Convert.ToInt32(tmp[i]);
                }
            }
            catch (Exception)
            {
                return false;
            }
            if (time[0] > 23 || time[0] < 0)
            {
                return false;
            }
            if (time[1] > 59 || time[1] < 0)
            {
                return false;
            }
            if (time[2] > 59 || time[2] < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits the output on CR and LF characters, dropping empty lines. It takes the first line
        /// made of exactly two space-separated tokens, a valid time then a valid date. A double
        /// space produces an empty third token, so that line is skipped. With no match, both
        /// entries are null.
        /// </summary>
        static private string[][] convertTime(string output)
        {
            string[] mTime = null;
            string[] mDate = null;
            foreach (var line in output.Split((Environment.NewLine).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                var tmp = line.Split(' ');
                if (tmp.Length == 2 && checkTime(tmp[0]) && checkDate(tmp[1]))
                {
                    try
                    {
                        mTime = tmp[0].Split(':');
                        mDate = tmp[1].Split('/');
                    }
                    catch (Exception) { }

                    break;
                }
            }

            return new string[][] { mTime, mDate };
        }

        /// <summary>
        /// A missing target stops the timer. Each call starts a new thread, so the tool run never
        /// blocks the UI thread.
        /// </summary>
        static private void getTimeFromMABX()
        {
            IPConfig ipcf = MainDialog.getTarget();
            if (ipcf == null)
            {
                timer1.Enabled = false;
                return;
            }
            try
            {
                var thread1 = new Thread(new ThreadStart(threadFunc));
                thread1.Start();
            }
            catch (Exception)
            {
                timer1.Enabled = false;
            }
        }

        /// <summary>
        /// Arguments are the target IP followed by "  -r". The lock is held until the tool exits. A
        /// target cleared between ticks throws NullReferenceException on getIP, which is caught and
        /// stops the timer.
        /// </summary>
        static private void threadFunc()
        {
            IPConfig ipcf = MainDialog.getTarget();
            // A read that is still running holds the shared process; a tick that comes meanwhile
            // is skipped.
            if (!Monitor.TryEnter(timeProcessLock))
            {
                return;
            }
            try
            {
                timeProcess.StartInfo.FileName = "ds1401config.exe";
                timeProcess.StartInfo.Arguments = ipcf.getIP() + "  -r";
                timeProcess.StartInfo.UseShellExecute = false;
                timeProcess.StartInfo.RedirectStandardOutput = true;
                timeProcess.StartInfo.CreateNoWindow = true;
                timeProcess.EnableRaisingEvents = true;
                // The process object is reused on every tick, so its handler is registered once.
                timeProcess.Exited -= getTime_Exited;
                timeProcess.Exited += getTime_Exited;
                timeProcess.Start();
                timeProcess.WaitForExit();
            }
            catch (Exception)
            {
                timer1.Enabled = false;
            }
            finally
            {
                Monitor.Exit(timeProcessLock);
            }
        }

        /// <summary>
        /// Raised once the process exits. It reads the remaining output and updates both clocks
        /// only when the time and the date both parsed; otherwise the clocks keep their previous
        /// text. For example, time parts "12", "05" and "09" show as "12:05:09", and date parts are
        /// joined with ".".
        /// </summary>
        static private void getTime_Exited(object sender, EventArgs e)
        {
            try
            {
                string output = timeProcess.StandardOutput.ReadToEnd();
                result = convertTime(output);
                if (result != null && result[0] != null && result[1] != null)
                {
                    digClock1.DigitText = string.Join(":", result[0]);
                    digClock2.DigitText = string.Join(".", result[1]);
                }
            }
            catch (InvalidOperationException)
            {
                timer1.Enabled = false;
            }
        }

        /// <summary>
        /// Always addresses the unit by IP, whatever MainDialog.ip says, and reports success only
        /// for exit code 0. It runs synchronously and reads all output before waiting.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            IPConfig ipcf = MainDialog.getTarget();
            string arg;

            if (ipcf == null)
            {
                MessageBox.Show("Please enter target.",
                                null,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }

            arg = ipcf.getIP() + " -t";
            var st = new Process();
            st.StartInfo.FileName = "ds1401config.exe";
            st.StartInfo.Arguments = arg;
            st.StartInfo.UseShellExecute = false;
            st.StartInfo.RedirectStandardOutput = true;
            st.StartInfo.CreateNoWindow = true;
            st.Start();
            st.StandardOutput.ReadToEnd();
            st.WaitForExit();
            if (st.ExitCode == 0)
            {
                MessageBox.Show("Write current time to MicroAutoBox II complete.");
            }
            else
            {
                MessageBox.Show("Cannot write current time to MicroAutoBox II.");
            }
            st.Dispose();
        }

    }
}
