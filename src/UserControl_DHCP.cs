namespace DS1401_Config {
    /// <summary>
    /// Wizard page for a DHCP filter, e.g. "f1 dhcp = on". checkFilter ignores the operator, but Filter needs all four parts, so "=" is written.
    /// </summary>
    public class UserControl_DHCP : UserControl_Filter_Value {
        public UserControl_DHCP()
            : base("DHCP", "dhcp", new object[] { "=" }, IPConfig.reg_DHCP, "on or off") {
        }
    }
}
