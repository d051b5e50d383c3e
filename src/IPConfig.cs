/*
 * Holds one device's network settings as strings (address, netmask, gateway, DHCP state, serial
 * and MAC), builds them from a space-separated status line, and tests them against a Filter.
 * createIPConfig checks each token against the static patterns, returns null at the first bad one,
 * and records in MainDialog.ip whether the serial or MAC check failed. checkFilter switches on the
 * filter's type, compares the matching field part by part and skips '*' parts. equals compares all
 * six fields at once.
 */
using System;
using System.Text.RegularExpressions;

namespace DS1401_Config
{
    /// <summary>
    /// This class represents the IP configuration of a device.
    /// </summary>
    public class IPConfig
    {

        /// <summary>
        /// Four dot-separated octets, each 0 to 255: [01]?\d\d? covers 0 to 199 (leading zeros
        /// allowed, so 010 passes), 2[0-4]\d covers 200 to 249 and 25[0-5] covers 250 to 255, so
        /// 256 fails.
        /// </summary>
        public static Regex reg_IP = new Regex("^([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])$", RegexOptions.Compiled);
        /// <summary>
        /// Same as reg_IP, but any octet may instead be a single '*', as in 10.0.*.5.
        /// </summary>
        public static Regex reg_IP_WildCast = new Regex("^([01]?\\d\\d?|2[0-4]\\d|25[0-5]|\\*)\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5]|\\*)\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5]|\\*)\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5]|\\*)$", RegexOptions.Compiled);
        /// <summary>
        /// Either a dotted quad as in reg_IP or exactly "---", a value checkFilter handles
        /// separately because it is not numeric.
        /// </summary>
        public static Regex reg_Gateway = new Regex("(^([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])$|^---$)", RegexOptions.Compiled);
        /// <summary>
        /// Only lowercase "on" or "off".
        /// </summary>
        public static Regex reg_DHCP = new Regex("(^on$|^off$)", RegexOptions.Compiled);
        /// <summary>
        /// Six to ten decimal digits and nothing else.
        /// </summary>
        public static Regex reg_Serial = new Regex("^\\d{6,10}$", RegexOptions.Compiled);
        /// <summary>
        /// Six two-digit hex pairs joined by colons, in either letter case, e.g. 00:11:22:aa:BB:cc.
        /// </summary>
        public static Regex reg_MAC = new Regex("^(([0-9a-fA-F]{2}:){5}[0-9a-fA-F]{2})$", RegexOptions.Compiled);
        /// <summary>
        /// Like reg_MAC, but any pair may be '*'.
        /// </summary>
        public static Regex reg_MAC_WildCast = new Regex("^((([0-9a-fA-F]{2}|\\*):){5}([0-9a-fA-F]{2}|\\*))$", RegexOptions.Compiled);

        /// <summary>
        /// createIPConfig fills these from the default constructor's "" values; the four-argument
        /// constructor leaves serial and mac null.
        /// </summary>
        private string ip, netmask, gateway, dhcp, serial, mac;
        // default constructor where all variables are set to empty string
        public IPConfig() {
            ip = "";
            netmask = "";
            gateway = "";
            dhcp = "";
            serial = "";
            mac = "";
        }

        /// <summary>
        /// Delegates the first four fields to the four-argument constructor, then sets serial and
        /// mac.
        /// </summary>
        public IPConfig(string ip, string netmask, string gateway, string dhcp, string serial, string mac) : this (ip, netmask, gateway, dhcp)
        {
            this.serial = serial;
            this.mac = mac;
        }

        public IPConfig(string ip, string netmask, string gateway, string dhcp)
        {
            this.ip = ip;
            this.netmask = netmask;
            this.gateway = gateway;
            this.dhcp = dhcp;
        }

        public string getIP() {
            return ip;
        }
        public void setIP(string s) {
            ip = s;
        }
        public string getNetmask() {
            return netmask;
        }
        public void setNetmask(string s) {
            netmask = s;
        }
        public string getGateway() {
            return gateway;
        }
        public void setGateway(string s) {
            gateway = s;
        }
        public string getDHCP() {
            return dhcp;
        }
        public void setDHCP(string s) {
            dhcp = s;
        }
        public string getSerial() {
            return serial;
        }
        public void setSerial(string s) {
            serial = s;
        }
        public string getMac() {
            return mac;
        }
        public void setMac(string s) {
            mac = s;
        }

        /// <summary>
        /// This methods tests if this IPConfig object matches with the IPConfig parameter.
        /// IP, Netmask, Gateway, DHCP, Serial and MAC are compared all together.
        /// </summary>
        /// <param name="ip"> The IP configuration that this method compare with this object.</param>
        /// <returns>True if both IP's are identical </returns>
        public bool equals(IPConfig ip) {

            // string.Equals is ordinal and case-sensitive, so "00:aa:..." and "00:AA:..." differ;
            // a null field on this object gives false even when the other field is also null.
            if (this.ip != null && this.ip.Equals(ip.ip) && netmask != null && netmask.Equals(ip.netmask) &&
                gateway != null && gateway.Equals(ip.gateway) && dhcp != null && dhcp.Equals(ip.dhcp) && serial != null && serial.Equals(ip.serial) && mac != null && mac.Equals(ip.mac)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This methods creates a new IPConfig object with the configuration string s.
        /// </summary>
        /// <param name="s">IP configuration string e.g. "203.0.113.1 255.0.0.0 --- on 990156 00:24:8C:87:C0:4F</param>
        /// <returns>IPConfig object if the s string has the right match, if not the it returns null</returns>
        public static IPConfig createIPConfig(string s) {
            IPConfig ipc = new IPConfig();
            // RemoveEmptyEntries lets runs of spaces separate tokens, so the count below reflects
            // only values.
            string[] tokens = s.Split(new char[]{ ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Echoes every line passed in to the console.
            Console.WriteLine(s);
            if (tokens.Length == 6)
            {
                if (reg_IP.Match(tokens[0]).Success)
                {
                    ipc.ip = tokens[0];
                }
                else
                {
                    return null;
                }

                if (reg_IP.Match(tokens[1]).Success)
                {
                    ipc.netmask = tokens[1];
                }
                else
                {
                    return null;
                }

                if (reg_Gateway.Match(tokens[2]).Success)
                {
                    ipc.gateway = tokens[2];
                }
                else
                {
                    return null;
                }

                if (reg_DHCP.Match(tokens[3]).Success)
                {
                    ipc.dhcp = tokens[3];
                }
                else
                {
                    return null;
                }

                // MainDialog.ip reflects only the serial and MAC checks: false after a serial
                // match, true on a serial or MAC failure; for example, the five-digit serial 12345
                // sets it true and returns null. Failures in the first four tokens return before
                // it is written, so it keeps its previous value.
                if (reg_Serial.Match(tokens[4]).Success)
                {
                    ipc.serial = tokens[4];
                    MainDialog.ip = false;
                }
                else
                {
                    MainDialog.ip = true;
                    return null;
                }

                if (reg_MAC.Match(tokens[5]).Success)
                {
                    MainDialog.ip = false;
                    ipc.mac = tokens[5];
                }
                else
                {
                    MainDialog.ip = true;
                    return null;
                }
                return ipc;


            }

            // Some devices only report ip, netmask, gateway and DHCP
            else if(tokens.Length == 4)
            {
                // Four tokens get the same checks on the first four fields; serial and mac keep
                // the "" set by the default constructor.
                if (reg_IP.Match(tokens[0]).Success)
                {
                    ipc.ip = tokens[0];
                }
                else
                {
                    return null;
                }

                if (reg_IP.Match(tokens[1]).Success)
                {
                    ipc.netmask = tokens[1];
                }
                else
                {
                    return null;
                }

                if (reg_Gateway.Match(tokens[2]).Success)
                {
                    ipc.gateway = tokens[2];
                }
                else
                {
                    return null;
                }

                if (reg_DHCP.Match(tokens[3]).Success)
                {
                    ipc.dhcp = tokens[3];
                }
                else
                {
                    return null;
                }
                return ipc;
            }
            // Any other token count, such as 5 or 7, returns null without writing MainDialog.ip.
            return null;
        }



        public string print() {
            // A null serial or mac prints as a single space; the "" values left by the four-token
            // parse print as nothing.
            return ip + " " + netmask + " " + gateway + " " + dhcp + " " + (serial!=null?serial:" ") + " " + (mac!=null?mac:" ");
        }


        /// <summary>
        /// This Method checks if this IPConfig objects matches the definition of the passed filter object.
        /// </summary>
        /// <param name="f">Filter object</param>
        /// <returns>True if this IPConfig matches the filter.</returns>
        public bool checkFilter(Filter f) {
            // found starts true and is cleared only by a '!' comparison whose parts are equal;
            // every other failing check returns false at once, so reaching the end with found
            // still true means a match.
            bool found = true;
            // A type with no case here matches every configuration, since nothing runs and found
            // stays true.
            switch(f.getType()) {
                case "ip":
                    string[] ipVal = ip.Split(new char[] { '.' });
                    string[] fipVal = f.getFilterTypes();
                    for(int i=0;i<fipVal.Length;i++) {
                        if(!fipVal[i].Equals("*")) {
                            switch(f.getFilter()) {
                                // '*' compares nothing, and neither does any operator without a
                                // case, so such filters match.
                                case "*": 
                                    break;
                                case "=":
                                    // Parts are compared as numbers, so 010 equals 10. An
                                    // unparsable or missing configuration part, such as an empty
                                    // ip that splits into one empty string, throws inside the try
                                    // and returns false.
                                    try {
                                        if(Convert.ToDecimal(ipVal[i]) != Convert.ToDecimal(fipVal[i])) {
                                            return false;
                                        }
                                    }
                                    catch (Exception e) {
                                        return false;
                                    }
                                    break;
                                case "!":
                                    try {
                                        if(Convert.ToDecimal(ipVal[i]) == Convert.ToDecimal(fipVal[i])) {
                                            found = false;
                                        }
                                        else {
                                            return true;
                                        }
                                    }
                                    catch (Exception e) {
                                        return false;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // Same part-wise '!' and '=' logic as the ip case, applied to the netmask.
                case "netmask":
                    string[] netmaskVal = netmask.Split(new char[] { '.' });
                    string[] fnetmaskVal = f.getFilterTypes();
                    for(int i=0;i<fnetmaskVal.Length;i++) {
                        if(!fnetmaskVal[i].Equals("*")) {
                            switch(f.getFilter()) {
                                case "*": 
                                    break;
                                case "!":
                                    try {
                                        if(Convert.ToDecimal(netmaskVal[i]) == Convert.ToDecimal(fnetmaskVal[i])) {
                                            found = false;
                                        }
                                        else {
                                            return true;
                                        }
                                    }
                                    catch (Exception e) {
                                        return false;
                                    }
                                    break;
                                case "=":
                                    try {
                                        if(Convert.ToDecimal(netmaskVal[i]) != Convert.ToDecimal(fnetmaskVal[i])) {
                                            return false;
                                        }
                                    }
                                    catch (Exception e) {
                                        return false;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "gateway":
                    string[] gateV = gateway.Split(new char[] { '.' });
                    string[] fgateV = f.getFilterTypes();
                    for(int i=0;i<fgateV.Length;i++) {
                        if(!fgateV[i].Equals("*")) {
                            switch (f.getFilter())
                            {
                                case "*":
                                    break;
                                case "!":
                                    try
                                    {
                                        // A "---" gateway cannot be parsed as a number. It is
                                        // handled here, so "!" matches only when one side is
                                        // "---" and the other is not.
                                        if (gateV[0].Equals("---") || fgateV[0].Equals("---"))
                                        {
                                            return !gateV[0].Equals(fgateV[0]);
                                        }
                                        else if (Convert.ToDecimal(gateV[i]) == Convert.ToDecimal(fgateV[i]))
                                        {
                                            found = false;
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        return false;
                                    }
                                    break;
                                case "=":
                                    try
                                    {
                                        // For '=', "---" on either side matches only when both
                                        // sides are "---"; like '!', this returns at the first
                                        // non-wildcard part.
                                        if (gateV[0].Equals("---") || fgateV[0].Equals("---"))
                                        {
                                            return gateV[0].Equals(fgateV[0]);
                                        }
                                        else if (Convert.ToDecimal(gateV[i]) != Convert.ToDecimal(fgateV[i]))
                                        {
                                            return false;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        return false;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "dhcp":
                    // The operator is ignored: the value must equal the dhcp field exactly, so
                    // "on" matches only "on".
                    string fDhcp = f.getFilterTypes()[0];
                    if(!dhcp.Equals(fDhcp)) {
                        return false;
                    }
                    break;
                case "serial":
                    string fSerial = f.getFilterTypes()[0];
                    // A '*' value matches every serial whatever the operator.
                    if(fSerial.Equals("*")) {
                        return true;
                    }
                    else {
                        int n;
                        // A value Int32.TryParse rejects also matches every serial, including
                        // digit strings above 2147483647 such as 9999999999; values that parse are
                        // compared as decimals below.
                        if(Int32.TryParse(fSerial, out n) == false) {
                            return true;
                        }
                        switch(f.getFilter()) {
                            case "*":
                                break;
                            // '<' and '>' are strict: with '< 500000', serial 499999 matches and
                            // 500000 does not. An empty or non-numeric serial throws in
                            // Convert.ToDecimal and returns false.
                            case "<":
                                try {
                                    if(Convert.ToDecimal(serial) >= Convert.ToDecimal(fSerial)) {
                                        return false;
                                    }
                                }
                                catch (Exception e) {
                                    return false;
                                }
                                break;
                            case ">":
                                try {
                                    if(Convert.ToDecimal(serial) <= Convert.ToDecimal(fSerial)) {
                                        return false;
                                    }
                                }
                                catch (Exception e) {
                                    return false;
                                }
                                break;
                            // Unlike the part-wise cases, '!' here only clears found on equality
                            // and never returns true early, so the result is simply serial !=
                            // value.
                            case "!":
                                try {
                                    if(Convert.ToDecimal(serial) == Convert.ToDecimal(fSerial)) {
                                        found = false;
                                    }
                                }
                                catch (Exception e) {
                                    return false;
                                }
                                break;
                            case "=":
                                try {
                                    if(Convert.ToDecimal(serial) != Convert.ToDecimal(fSerial)) {
                                        return false;
                                    }
                                }
                                catch (Exception e) {
                                    return false;
                                }
                                break;
                        }
                    }
                    break;
                case "mac":
                    // Pairs are compared as hex numbers through Convert.ToInt32(part, 16), so
                    // letter case does not matter ("aB" equals "AB"); '!' and '=' work as in the
                    // ip case.
                    string[] macV = mac.Split(new char[] { ':' });
                    string[] fmac = f.getFilterTypes();
                    for(int i=0;i<fmac.Length;i++) {
                        if(!fmac[i].Equals("*")) {
                            switch(f.getFilter()) {
                                case "*": 
                                    break;
                                case "!":
                                    try {
                                        if(Convert.ToInt32(macV[i], 16) == Convert.ToInt32(fmac[i], 16)) {
                                            found = false;
                                        }
                                        else {
                                            return true;
                                        }
                                    }
                                    catch (Exception) {
                                        return false;
                                    }
                                    break;
                                case "=":
                                    try {
                                        if(Convert.ToInt32(macV[i], 16) != Convert.ToInt32(fmac[i], 16)) {
                                            return false;
                                        }
                                    }
                                    catch (Exception e) {
                                        return false;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }
            return found;
        }
    }
}
