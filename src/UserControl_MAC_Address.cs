namespace DS1401_Config {
    /// <summary>
    /// Wizard page for a MAC address filter, e.g. "f1 mac = 00:24:*:*:C0:4F".
    /// </summary>
    public class UserControl_MAC_Address : UserControl_Filter_Value {
        public UserControl_MAC_Address()
            : base("MAC address", "mac", new object[] { "=", "!" }, IPConfig.reg_MAC_WildCast, "00:24:*:*:C0:4F") {
        }
    }
}
