/*
 * Checks the rules behind finding and filtering units: how a filter string is split and printed,
 * which unit lines a filter accepts, which unit lines parse into an IPConfig, and how TargetList
 * handles repeats, lookups and removal. Each check builds fresh IPConfig objects from text, so
 * equality in the list tests comes from content, not from instance identity.
 */
using System;
using DS1401_Config;
using Xunit;

namespace DS1401_Config.Tests
{
    /// <summary>
    /// The rules that finding and filtering the units rest on.
    /// </summary>
    public class RuleTests
    {
        private const string Unit = "192.168.1.10 255.255.255.0 192.168.1.1 on 500100 00:24:8C:87:C0:4F";

        [Theory]
        [InlineData("f1 ip = 192.168.*.1", "f1 (ip = 192.168.*.1)", new[] { "192", "168", "*", "1" })]
        [InlineData("f2 dhcp = on", "f2 (dhcp on)", new[] { "on" })]
        [InlineData("f4 mac ! 00:*:*:*:*:4f", "f4 (mac ! 00:*:*:*:*:4f)", new[] { "00", "*", "*", "*", "*", "4f" })]
        public void FilterParsesAndPrints(string s, string shown, string[] parts)
        {
            Filter f = new Filter(s);

            // The filter's second and third words are returned unchanged as its type and operator,
            // so the leading name (f1, f2, f4) is only a label.
            Assert.Equal(s.Split(' ')[1], f.getType());
            Assert.Equal(s.Split(' ')[2], f.getFilter());
            Assert.Equal(parts, f.getFilterTypes());
            // The printed form wraps the rest in parentheses, and a dhcp filter prints without its
            // "=", as in "f2 (dhcp on)".
            Assert.Equal(shown, f.getString());
        }

        /// <summary>
        /// Here "*" matches any octet or MAC byte, and "!" inverts a match. Serial uses "&gt;" and
        /// "&lt;" as numeric comparisons, and "serial &lt; *" passes. A "---" gateway compares as
        /// plain text. MAC matching ignores case, since "8c" matches the unit's "8C".
        /// </summary>
        [Theory]
        [InlineData(Unit, "f ip = 192.168.*.10", true)]
        [InlineData(Unit, "f ip = 192.168.*.11", false)]
        [InlineData(Unit, "f ip ! 192.168.1.11", true)]
        [InlineData(Unit, "f ip ! 192.168.1.10", false)]
        [InlineData(Unit, "f netmask = 255.255.*.0", true)]
        [InlineData(Unit, "f netmask ! 255.255.255.0", false)]
        [InlineData(Unit, "f gateway = 192.168.1.1", true)]
        [InlineData(Unit, "f gateway ! 192.168.1.1", false)]
        [InlineData("192.168.1.10 255.255.255.0 --- on", "f gateway = 192.168.1.1", false)]
        [InlineData("192.168.1.10 255.255.255.0 --- on", "f gateway ! 192.168.1.1", true)]
        [InlineData("192.168.1.10 255.255.255.0 --- on", "f gateway = ---", true)]
        [InlineData("192.168.1.10 255.255.255.0 --- on", "f gateway ! ---", false)]
        [InlineData(Unit, "f dhcp = on", true)]
        [InlineData(Unit, "f dhcp = off", false)]
        [InlineData(Unit, "f serial > 500000", true)]
        [InlineData(Unit, "f serial < 500000", false)]
        [InlineData(Unit, "f serial = 500100", true)]
        [InlineData(Unit, "f serial ! 500100", false)]
        [InlineData(Unit, "f serial < *", true)]
        [InlineData(Unit, "f serial < 99999999999", true)]
        [InlineData(Unit, "f mac = 00:24:*:*:c0:4f", true)]
        [InlineData(Unit, "f mac ! 00:24:8c:87:c0:4f", false)]
        [InlineData(Unit, "f mac ! 00:*:*:*:*:4e", true)]
        public void CheckFilter(string unit, string filter, bool passes)
        {
            Assert.Equal(passes, IPConfig.createIPConfig(unit).checkFilter(new Filter(filter)));
        }

        [Fact]
        public void CreateIPConfigTakesSixOrFourFields()
        {
            IPConfig six = IPConfig.createIPConfig(Unit);
            Assert.Equal(new[] { "192.168.1.10", "255.255.255.0", "192.168.1.1", "on", "500100", "00:24:8C:87:C0:4F" },
                         new[] { six.getIP(), six.getNetmask(), six.getGateway(), six.getDHCP(), six.getSerial(), six.getMac() });
            // A double space between fields still parses. A four-field unit has an empty serial.
            IPConfig four = IPConfig.createIPConfig("203.0.113.30  255.255.0.0 --- off");
            Assert.Equal("---", four.getGateway());
            Assert.Equal("", four.getSerial());

            // A null result comes from an octet above 255 or from five fields, since only six or
            // four fields are accepted.
            Assert.Null(IPConfig.createIPConfig("192.168.1.256 255.255.255.0 192.168.1.1 on"));
            Assert.Null(IPConfig.createIPConfig("192.168.1.10 255.255.255.0 192.168.1.1 on 500100"));
        }

        [Fact]
        public void TargetListDropsDuplicatesFindsAndRemoves()
        {
            TargetList list = new TargetList();
            Assert.True(list.add(IPConfig.createIPConfig(Unit)));
            // Adding a separately parsed but equal unit is refused, so duplicates are found by
            // content.
            Assert.False(list.add(IPConfig.createIPConfig(Unit)));
            IPConfig other = IPConfig.createIPConfig("192.168.1.20 255.255.0.0 192.168.1.1 off");
            Assert.True(list.add(other));
            // The count is returned as a string, not a number.
            Assert.Equal("2", list.length());

            // The lookup matches the netmask field and returns the stored instance itself.
            Assert.Same(other, list.getWhere("255.255.0.0"));
            Assert.Null(list.getWhere("10.0.0.1"));

            // Removal also matches by content. The second attempt fails, and the remaining unit
            // moves to index 0.
            Assert.True(list.removeIPConfig(IPConfig.createIPConfig(Unit)));
            Assert.False(list.removeIPConfig(IPConfig.createIPConfig(Unit)));
            Assert.Same(other, list.get(0));
        }
    }
}
