namespace DS1401_Config {
    /// <summary>
    /// Wizard page for a netmask filter, e.g. "f1 netmask = 255.255.*.0".
    /// </summary>
    public class UserControl_Netmask : UserControl_Filter_Value {
        public UserControl_Netmask()
            : base("Netmask", "netmask", new object[] { "=", "!" }, IPConfig.reg_IP_WildCast, "255.255.*.0") {
        }
    }
}
