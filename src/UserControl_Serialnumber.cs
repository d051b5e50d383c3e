using System.Text.RegularExpressions;

namespace DS1401_Config {
    /// <summary>
    /// Wizard page for a serial number filter, e.g. "f1 serial > 500000". The value is digits, or * for every unit.
    /// </summary>
    public class UserControl_Serialnumber : UserControl_Filter_Value {
        public UserControl_Serialnumber()
            : base("Serial", "serial", new object[] { "=", "!", "<", ">" }, new Regex("^(\\d+|\\*)$"), "500000") {
        }
    }
}
