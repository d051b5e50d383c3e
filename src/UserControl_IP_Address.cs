namespace DS1401_Config {
    /// <summary>
    /// Wizard page for an IP address filter, e.g. "f1 ip = 192.168.*.1".
    /// </summary>
    public class UserControl_IP_Address : UserControl_Filter_Value {
        public UserControl_IP_Address()
            : base("IP address", "ip", new object[] { "=", "!" }, IPConfig.reg_IP_WildCast, "192.168.*.1") {
        }
    }
}
