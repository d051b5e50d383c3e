using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using DS1401_Config.Main_controls;

namespace DS1401_Config
{
    /// <summary>
    /// The main window: the search on the left, the target's configuration and clock on the right.
    /// The target and the lists are static, so the controls and the wizard reach them without a
    /// reference to this window.
    /// </summary>
    public class MainDialog : Form
    {
        private Search_All_Control search_All_Control;
        private Main_control main_control;

        /// <summary>
        /// True when the tool addresses the target by its IP address, false when by serial and MAC.
        /// </summary>
        public static bool ip;
        public static FilterList filterList = new FilterList();
        public static TargetList targetList = new TargetList();
        private static IPConfig target;

        private void InitializeComponent()
        {
            this.search_All_Control = new DS1401_Config.Main_controls.Search_All_Control(this);
            this.main_control = new DS1401_Config.Main_controls.Main_control(this);
            this.SuspendLayout();
            // 
            // search_All_Control
            // 
            this.search_All_Control.Location = new System.Drawing.Point(12, 12);
            this.search_All_Control.Name = "search_All_Control";
            this.search_All_Control.TabIndex = 0;
            // 
            // main_control
            // 
            this.main_control.Location = new System.Drawing.Point(398, 12);
            this.main_control.Name = "main_control";
            this.main_control.TabIndex = 1;
            // 
            // MainDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1162, 543);
            this.Controls.Add(this.main_control);
            this.Controls.Add(this.search_All_Control);
            this.Name = "MainDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DS1401 Config";
            this.ResumeLayout(false);
        }

        public MainDialog()
        {
            InitializeComponent();
        }

        /// <returns>The unit picked in the search list, or null before one is picked.</returns>
        public static IPConfig getTarget()
        {
            return target;
        }

        /// <summary>
        /// Makes the unit the target: its configuration is queried and shown, and its clock is read.
        /// </summary>
        public void setTarget(IPConfig ipcf)
        {
            target = ipcf;
            main_control.refresh(true);
            Main_control.updateTime();
        }

        public static string[] getFilterListNames()
        {
            List<string> names = new List<string>();
            foreach (Filter f in filterList)
            {
                names.Add(f.getString());
            }
            return names.ToArray();
        }

        public static IPConfig _refTargetSN(IPConfig ipcf)
        {
            return refTarget(ipcf, " -s " + ipcf.getSerial() + " -m " + ipcf.getMac());
        }

        public static IPConfig _refTargetIP(IPConfig ipcf)
        {
            return refTarget(ipcf, ipcf.getIP());
        }

        /// <summary>
        /// Asks the tool for the unit and copies its answer into ipcf, so the target stays current.
        /// The unit is then addressed by IP, unless its answer holds a serial and MAC
        /// (IPConfig.createIPConfig sets ip to false for those).
        /// </summary>
        /// <returns>ipcf if the unit answers, else null.</returns>
        private static IPConfig refTarget(IPConfig ipcf, string arg)
        {
            ip = true;
            foreach (string line in runTool(arg))
            {
                IPConfig answer = IPConfig.createIPConfig(line);
                if (answer != null)
                {
                    ipcf.setIP(answer.getIP());
                    ipcf.setNetmask(answer.getNetmask());
                    ipcf.setGateway(answer.getGateway());
                    ipcf.setDHCP(answer.getDHCP());
                    ipcf.setSerial(answer.getSerial());
                    ipcf.setMac(answer.getMac());
                    return ipcf;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs ds1401config.exe with the arguments and returns the lines it prints.
        /// </summary>
        public static string[] runTool(string arg)
        {
            var st = new Process();
            st.StartInfo.FileName = "ds1401config.exe";
            st.StartInfo.Arguments = arg;
            st.StartInfo.UseShellExecute = false;
            st.StartInfo.RedirectStandardOutput = true;
            st.StartInfo.CreateNoWindow = true;
            st.Start();
            string output = st.StandardOutput.ReadToEnd();
            st.WaitForExit();
            st.Dispose();
            return output.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
