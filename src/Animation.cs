using System;
using System.Windows.Forms;

namespace DS1401_Config
{
    /// <summary>
    /// A small busy window shown over a form while a call to the tool runs.
    /// </summary>
    public class Animation : Form
    {
        private Label l_wait;
        private ProgressBar progressBar1;

        private static Animation window;

        private void InitializeComponent()
        {
            this.l_wait = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // l_wait
            // 
            this.l_wait.AutoSize = true;
            this.l_wait.Location = new System.Drawing.Point(12, 9);
            this.l_wait.Name = "l_wait";
            this.l_wait.Size = new System.Drawing.Size(70, 13);
            this.l_wait.TabIndex = 0;
            this.l_wait.Text = "Please wait...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 28);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(176, 16);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // Animation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 56);
            this.ControlBox = false;
            this.Controls.Add(this.l_wait);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Animation";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Animation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the busy window in the middle of the form and paints it at once, since the tool
        /// call that follows holds the form's thread.
        /// </summary>
        public static void start(Form parent)
        {
            stop();
            window = new Animation();
            window.Location = new System.Drawing.Point(parent.Left + (parent.Width - window.Width) / 2,
                                                       parent.Top + (parent.Height - window.Height) / 2);
            window.Show(parent);
            Application.DoEvents();
        }

        public static void stop()
        {
            if (window != null)
            {
                window.Close();
                window = null;
            }
        }

        public static bool isRunning()
        {
            return window != null;
        }
    }
}
