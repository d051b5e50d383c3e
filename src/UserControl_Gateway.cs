namespace DS1401_Config {
    /// <summary>
    /// Wizard page for a gateway filter, e.g. "f1 gateway ! 192.168.0.*".
    /// </summary>
    public class UserControl_Gateway : UserControl_Filter_Value {
        public UserControl_Gateway()
            : base("Gateway", "gateway", new object[] { "=", "!" }, IPConfig.reg_IP_WildCast, "192.168.0.*") {
        }
    }
}
