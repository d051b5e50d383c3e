using System;
using System.IO;
using System.Windows.Forms;
using DS1401_Config;
using DS1401_Config.Main_controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DS1401_Config.Tests
{
    /// <summary>
    /// The program's jobs, run through the main window against the stand-in tool, each on a fresh
    /// copy of the shipped units.
    /// </summary>
    public class JobTests : IDisposable
    {
        private readonly MainDialog dialog;

        public JobTests()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(dir);
            string units = Path.GetTempFileName();
            File.Copy(Path.Combine(dir, "units.txt"), units, true);
            Environment.SetEnvironmentVariable("UNITS_FILE", units);
            MainDialog.filterList = new FilterList();
            dialog = new MainDialog();
            dialog.Show();
        }

        public void Dispose()
        {
            dialog.Dispose();
            File.Delete(Environment.GetEnvironmentVariable("UNITS_FILE"));
        }

        private T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private ListBox Search()
        {
            Find<Button>(dialog, "button_search").PerformClick();
            return Find<ListBox>(dialog, "listBox2");
        }

        private void Pick(int index)
        {
            Search().SelectedIndex = index;
        }

        [Fact]
        public void SearchListsTheShippedUnits()
        {
            ListBox found = Search();

            Assert.Equal(3, found.Items.Count);
            Assert.StartsWith("192.0.2.10 ", (string)found.Items[0]);
            Assert.StartsWith("203.0.113.30 ", (string)found.Items[2]);
        }

        [Fact]
        public void PickingAUnitShowsItsConfiguration()
        {
            Pick(0);

            Assert.Equal("192.0.2.10", Find<TextBox>(dialog, "textB_IP_value").Text);
            Assert.Equal("255.255.255.0", Find<TextBox>(dialog, "textB_netmask_value").Text);
            Assert.Equal("192.0.2.1", Find<TextBox>(dialog, "textB_gateway_value").Text);
            Assert.Equal("off", Find<TextBox>(dialog, "textB_DHCP_value").Text);
            Assert.Equal("990156", Find<TextBox>(dialog, "textB_serial_value").Text);
            Assert.Equal("00:24:8C:87:C0:4F", Find<TextBox>(dialog, "textB_mac_value").Text);
        }

        [Fact]
        public void SendCommandChangesAUnitBySerialAndByIP()
        {
            Main_control main = Find<Main_control>(dialog, "main_control");
            Pick(0);
            Assert.Equal(0, main.sendCommand(" -d on"));
            Assert.False(MainDialog.ip);
            main.refresh(true);
            Assert.Equal("on", Find<TextBox>(dialog, "textB_DHCP_value").Text);

            Pick(2);
            Assert.Equal(0, main.sendCommand(" -y"));
            Assert.True(MainDialog.ip);
            main.refresh(true);
            Assert.Equal("---", Find<TextBox>(dialog, "textB_gateway_value").Text);
        }

        [Fact]
        public void TimeTabShowsTheUnitsClock()
        {
            // The third unit's clock runs two minutes ahead of the PC clock.
            Pick(2);
            DigClock time = Find<DigClock>(dialog, "digClock1");
            Func<double> ahead = () =>
            {
                TimeSpan shown;
                return TimeSpan.TryParse(time.DigitText, out shown) ? ((shown - DateTime.Now.TimeOfDay).TotalSeconds + 86400) % 86400 : -1;
            };
            // A read for a unit picked before may still land first, so wait for this unit's time.
            DateTime until = DateTime.Now.AddSeconds(20);
            while ((ahead() < 110 || ahead() > 130) && DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            Assert.InRange(ahead(), 110, 130);
            Assert.Equal(DateTime.Now.AddSeconds(120).ToString("d.M.yyyy"), Find<DigClock>(dialog, "digClock2").DigitText);
        }

        [Fact]
        public void WizardAddsAFilterThatFiltersTheSearch()
        {
            Search();
            Timer driver = new Timer();
            driver.Tick += (sender, e) =>
            {
                AFW_Wizard_Dialog wizard = Application.OpenForms["AFW_Wizard_Dialog"] as AFW_Wizard_Dialog;
                if (wizard == null)
                {
                    return;
                }
                driver.Stop();
                Find<ComboBox>(wizard, "comboBox1").SelectedItem = "IP address";
                UserControl_Filter_Main.textBox1.Text = "f1";
                AFW_Wizard_Dialog.afw_main_next.PerformClick();
                TextBox value = Find<TextBox>(wizard, "textBox_value");
                value.Text = "192.0.2.300";
                Assert.False(AFW_Wizard_Dialog.afw_main_next.Enabled);
                value.Text = "192.0.2.*";
                AFW_Wizard_Dialog.afw_main_next.PerformClick();
            };
            driver.Start();

            Find<Button>(dialog, "button_addFilter").PerformClick();

            Assert.Equal(new[] { "f1 (ip = 192.0.2.*)" }, MainDialog.getFilterListNames());
            Assert.Equal("f1 (ip = 192.0.2.*)", Search_All_Control.listBox1.Items[0]);
            ListBox found = Find<ListBox>(dialog, "listBox2");
            Assert.StartsWith("192.0.2.10 ", (string)Assert.Single(found.Items));
        }
    }
}
