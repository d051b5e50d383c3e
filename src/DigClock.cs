using System;
using System.Drawing;
using System.Windows.Forms;

namespace DS1401_Config
{
    /// <summary>
    /// Draws DigitText in DigitColor, as large as it fits, like a digital clock.
    /// </summary>
    public class DigClock : UserControl
    {
        private string digitText = "";
        private Color digitColor = Color.Black;

        public DigClock()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Color DigitColor
        {
            get { return digitColor; }
            set { digitColor = value; Invalidate(); }
        }

        /// <summary>
        /// Set from the thread that reads the unit's clock, so the repaint is handed to the
        /// control's own thread.
        /// </summary>
        public string DigitText
        {
            get { return digitText; }
            set
            {
                digitText = value;
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Invalidate));
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = digitText;
            float size = Math.Min(Height * 0.6F, Width * 1.6F / Math.Max(text.Length, 1));
            using (Font font = new Font(FontFamily.GenericMonospace, size, FontStyle.Bold, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(digitColor))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(text, font, brush, ClientRectangle, format);
            }
        }
    }
}
