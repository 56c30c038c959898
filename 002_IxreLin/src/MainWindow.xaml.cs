/*
 * Asks the user once whether to join the BRIVERIA UI Improvement Program. Either button sends the
 * answer with this PC's board serial, SMBIOS family, model, OS and language to the DTSoftUsage web
 * service (SaveClientData), then shuts the application down; a failed send is swallowed.
 */
using System;
using System.Management;
using System.Windows;
using Microsoft.Win32;
using IxreLin.com.briveria.apservice;

namespace IxreLin
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// PID and PPW are always sent as the first two arguments of SaveClientData, whichever
        /// button was pressed.
        /// </summary>
        private const string PID = "YOUR_PID";
        private const string PPW = "YOUR_PASSWORD";

        public MainWindow()
        {
            // InitializeComponent has to run before the next lines, because it creates
            // MessageText, JoinButton and DeclineButton; setting their text earlier would
            // dereference null.
            InitializeComponent();

            MultiLanguage.IniInitial();
            Title = MultiLanguage.Translate("BRIVERIA UI Improvement Program");
            MessageText.Text = MultiLanguage.Translate("Do you want to join the BRIVERIA UI Improvement Program?");
            JoinButton.Content = MultiLanguage.Translate("Join");
            DeclineButton.Content = MultiLanguage.Translate("Decline");
        }

        private void JoinButton_Click(object sender, RoutedEventArgs e)
        {
            SendAnswer(true);
        }

        private void DeclineButton_Click(object sender, RoutedEventArgs e)
        {
            SendAnswer(false);
        }

        /// <summary>
        /// Both buttons end here, and bJoin is the only thing that differs between them. Every
        /// step, from gathering the machine data to sending it, sits inside one try, so any
        /// exception skips the rest and goes straight to shutdown.
        /// </summary>
        private void SendAnswer(bool bJoin)
        {
            try
            {
                string szSerialNumber = "";
                // With several board instances, the last one's serial is kept; with none, the
                // serial stays empty. Convert.ToString turns a null value into "".
                foreach (ManagementObject mcBoard in new ManagementClass("Win32_BaseBoard").GetInstances())
                {
                    szSerialNumber = Convert.ToString(mcBoard.Properties["SerialNumber"].Value);
                }

                // SMBiosRead fills SMBiosReader.Type1, whose Family is passed below. Its bool
                // result is ignored, so a failed read sends an empty family.
                SMBiosReader.SMBiosRead();

                string szModelName = "";
                foreach (ManagementObject mcProduct in new ManagementClass("Win32_ComputerSystemProduct").GetInstances())
                {
                    // Again the last instance wins, and a null Name is sent as "N/A".
                    szModelName = mcProduct["Name"] == null ? "N/A" : mcProduct["Name"].ToString();
                }

                // If the key is absent, OpenSubKey returns null and GetValue throws, so nothing is
                // sent.
                string szOS = (string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").GetValue("ProductName");

                // The board serial goes out as MachineID, the SMBIOS family as ModelFamily and
                // bJoin as ReturnStatus; the tests show these request elements.
                new DTSoftUsage().SaveClientData(PID, PPW, szSerialNumber, SMBiosReader.Type1.Family, szModelName, szOS,
                    MultiLanguage.GetCountryName(), DateTime.Now, bJoin);
            }
            catch (Exception)
            {
            }
            // Runs after the catch, so the window closes whether or not the send succeeded.
            Application.Current.Shutdown();
        }
    }
}
