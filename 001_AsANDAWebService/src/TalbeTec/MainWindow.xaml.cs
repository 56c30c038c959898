/*
 * Does its work once when the window loads, then shuts the application down. Window_Loaded first
 * starts AsRegSchedule.exe from the program folder and waits two seconds, then UploadData starts a
 * worker thread that reads the region, OS name, model, IP, MAC, SMBIOS family, serial number and
 * UUID. Only if the tag.log INI file exists does that thread read the install time and version
 * from its Main section, call SaveAGData on the DTSoftUsage web service, and delete the file. If
 * the call throws, the delete is skipped and the tag stays for the next run.
 */
using System;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Net;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using System.Text;
using System.Runtime.InteropServices;
using TortaLix;

namespace TalbeTec
{
    /// <summary>
    /// Mirrors fields of SMBIOS structure type 0, the BIOS information record.
    /// </summary>
    public struct SMBIOS_Type_0
    {
        public string BIOSVendor;
        public string BIOSVersion;
        public string BIOSReleaseDate;
        public byte ROMSize;
    };

    /// <summary>
    /// Mirrors fields of SMBIOS structure type 1, the system information record, which holds the
    /// manufacturer, product, serial and family strings.
    /// </summary>
    public struct SMBIOS_Type_1
    {
        public string Manufacturer;
        public string ProductName;
        public string Version;
        public string SerialNumber;
        public string SKUNumber;
        public string Family;
        public byte UUID;
    };

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Size in characters of the buffer for the Version value; GetPrivateProfileString cuts
        /// longer values to fit it.
        /// </summary>
        private const int g_nMAX_SIZE = 260;

        // Import dll
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern uint GetPrivateProfileString(
          string lpAppName,
          string lpKeyName,
          string lpDefault,
          StringBuilder lpReturnedString,
          uint nSize,
          string lpFileName);

        // Import dll
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern Int32 GetPrivateProfileInt(
            string lpAppName,
            string lpKeyName,
            UInt32 lpDefault,
            string lpFileName);

        // Import dll
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern void OutputDebugString(string lpOutputstring);

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the steps in order: the schedule tool gets its two-second head start before
        /// collection begins. Shutdown comes right after the worker thread starts, but a new Thread
        /// is a foreground thread by default, so the process stays alive until the upload lambda
        /// returns.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                OutputDebugString("AsANDAWebService (before clear schedule).");
                DeleteSchedule();
                OutputDebugString("AsANDAWebService (after clear schedule).");

                UploadData();

                // Shut down application when first execute.
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does nothing when AsRegSchedule.exe is missing from the entry assembly's folder. Any
        /// exception, such as a failed start, is swallowed so that UploadData still runs.
        /// </summary>
        private void DeleteSchedule()
        {
            try
            {
                string _szPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                // Step 1: Clear schedule
                string _szFullPath = _szPath + "\\" + "AsRegSchedule.exe";
                if (true == File.Exists(_szFullPath))
                {
                    // The escaped quotes keep the task name, which contains spaces, as a single
                    // argument.
                    string _szArg = "-D -T:\"BRIVERIA ANDA WebService\"";

                    // Step 1: Create process.
                    Process _nProcess = new Process();
                    _nProcess.StartInfo.FileName = _szFullPath;
                    _nProcess.StartInfo.Arguments = _szArg;
                    _nProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(_nProcess.StartInfo.FileName);
                    _nProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    _nProcess.StartInfo.CreateNoWindow = true;
                    // CreateNoWindow only takes effect when UseShellExecute is false, so here the
                    // Hidden window style is what keeps the tool out of view.
                    _nProcess.StartInfo.UseShellExecute = true;

                    // Step 2: Start a process.
                    _nProcess.Start();

                    // Start returns without waiting for the tool, and its exit code is never read,
                    // so this fixed pause is the only delay before collection.
                    Thread.Sleep(2000);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns as soon as the worker thread starts. All collection and upload happen on that
        /// thread, so this catch only sees failures in creating or starting it.
        /// </summary>
        private void UploadData()
        {
            try
            {
                OutputDebugString("AsANDAWebService (UploadData)");

                // Create a thread.
                Thread _nThread = new Thread(() => {
                    string _szKey = "YOUR_SERVICE_KEY";
                    string _szProjectKey = "YOUR_PROJECT_KEY";
                    // The English name of the region from the current regional settings, e.g.
                    // "United States".
                    string _szMarket = RegionInfo.CurrentRegion.EnglishName;
                    OutputDebugString(_szMarket);

                    // System Version(8.1, 10, xx)
                    string _szRegFolder = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
                    // The ProductName value under HKLM, e.g. "Windows 10 Pro".
                    string _szSystemVersion = (string)Registry.LocalMachine.OpenSubKey(_szRegFolder).GetValue("ProductName");
                    OutputDebugString(_szSystemVersion);

                    // Model Name
                    string _szModelName = "";
                    ManagementClass _nManagementClass = new ManagementClass("Win32_ComputerSystemProduct");
                    ManagementObjectCollection _nManagementObjects = _nManagementClass.GetInstances();
                    foreach (ManagementObject _nMO in _nManagementObjects)
                    {
                        // If WMI returns several instances, the last one wins. A null Name becomes
                        // "N/A".
                        _szModelName = _nMO["Name"] == null ? "N/A" : _nMO["Name"].ToString();
                    }
                    OutputDebugString(_szModelName);

                    // IP (it must be only 1)
                    string _szIP = "";
                    // AddressList can hold both IPv6 and IPv4 entries, and the loop keeps
                    // whichever comes last.
                    IPHostEntry _nHost = Dns.GetHostEntry(Dns.GetHostName());
                    foreach (IPAddress _nIPs in _nHost.AddressList)
                    {
                        _szIP = _nIPs.ToString();
                    }
                    OutputDebugString(_szIP);

                    // MAC (support 1 Ethernet only)
                    string _szMAC = "";
                    NetworkInterface[] _nNicArray = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface _nNic in _nNicArray)
                    {
                        // The loop stops at the first Ethernet adapter. PhysicalAddress.ToString
                        // gives hex digits without separators, e.g. "001A2B3C4D5E". The string
                        // stays empty if there is no Ethernet adapter.
                        if (_nNic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                        {
                            _szMAC = _nNic.GetPhysicalAddress().ToString();
                            break;
                        }
                    }
                    OutputDebugString(_szMAC);

                    // SMBIOS
                    bool _bIsUseMBSerial = false;
                    // This is called before Family is read. Family decides the serial source below
                    // and is also the last argument to SaveAGData.
                    SMBiosReader.SMBiosRead();
                    string _szModelFamily = SMBiosReader.Type1.Family;
                    OutputDebugString(_szModelFamily);
                    // An empty family, a null one, or the "To be filled by O.E.M." placeholder
                    // (compared case-insensitively) means the firmware names no family. The label
                    // "MotherBoard" is then sent instead, and the serial comes from
                    // Win32_BaseBoard.
                    if (0 == String.Compare(_szModelFamily, "") || null == _szModelFamily || 0 == String.Compare(_szModelFamily, "To be filled by O.E.M.", true))
                    {
                        _bIsUseMBSerial = true;
                        _szModelFamily = "MotherBoard";
                        OutputDebugString(_szModelFamily);
                    }

                    // Serial Number
                    string _szSerialNumber = "";
                    if (_bIsUseMBSerial)
                    {
                        _nManagementClass = new ManagementClass("Win32_BaseBoard");
                        _nManagementObjects = _nManagementClass.GetInstances();
                        foreach (ManagementObject _nMO in _nManagementObjects)
                        {
                            // Only the first board instance is used.
                            _szSerialNumber = Convert.ToString(_nMO.Properties["SerialNumber"].Value);
                            break;
                        }
                    }
                    else
                    {
                        _nManagementClass = new ManagementClass("Win32_ComputerSystemProduct");
                        _nManagementObjects = _nManagementClass.GetInstances();
                        foreach (ManagementObject _nMO in _nManagementObjects)
                        {
                            // IdentifyingNumber is the system's own serial number as WMI reports
                            // it; only the first instance is used.
                            _szSerialNumber = Convert.ToString(_nMO.Properties["IdentifyingNumber"].Value);
                            break;
                        }
                    }
                    OutputDebugString(_szSerialNumber);

                    // UUID
                    string _szUUID = "";
                    _nManagementClass = new ManagementClass("Win32_ComputerSystemProduct");
                    _nManagementObjects = _nManagementClass.GetInstances();
                    foreach (ManagementObject _nMO in _nManagementObjects)
                    {
                        // Unlike the serial, this keeps the last instance's UUID.
                        _szUUID = _nMO.Properties["UUID"].Value.ToString();
                    }
                    OutputDebugString(_szUUID);

                    //tag path
                    string _szTagPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BRIVERIA\ANDA Installation\tag.log";
                    OutputDebugString(_szTagPath);

                    // check tag value
                    if (File.Exists(_szTagPath))
                    {
                        //tag
                        int nMonth = GetPrivateProfileInt("Main", "TagM", 1, _szTagPath);
                        int nDay = GetPrivateProfileInt("Main", "TagD", 1, _szTagPath);
                        int nYear = GetPrivateProfileInt("Main", "TagY", 1601, _szTagPath);
                        int nHour = GetPrivateProfileInt("Main", "TagH", 0, _szTagPath);
                        int nMin = GetPrivateProfileInt("Main", "TagMin", 0, _szTagPath);
                        int nSecond = GetPrivateProfileInt("Main", "TagS", 0, _szTagPath);
                        // A missing key falls back to the default passed in its call, so a file
                        // without time keys still gives a valid DateTime. Values out of range,
                        // such as TagM=13, make this constructor throw, which ends the thread
                        // before the upload.
                        DateTime _DTagDT = new DateTime(nYear, nMonth, nDay, nHour, nMin, nSecond);
                        OutputDebugString(_DTagDT.ToString());

                        //Version
                        StringBuilder _OSzVersion = new StringBuilder(g_nMAX_SIZE);
                        // Fills the buffer with the Version value, or with "1.00.01" when the key
                        // or the section is missing.
                        GetPrivateProfileString("Main", "Version", "1.00.01", _OSzVersion, (uint)_OSzVersion.Capacity, _szTagPath);
                        string _szVersion = _OSzVersion.ToString();
                        OutputDebugString(_szVersion);

                        try
                        {
                            //Sync Data
                            AsANDAWebService.com.briveria.apservice.DTSoftUsage _szDTSoftUsage = new AsANDAWebService.com.briveria.apservice.DTSoftUsage();
                            // A synchronous SOAP call that blocks the worker thread until the service
                            // replies. It sends the two keys set at the top of the lambda, the UUID,
                            // the version, a fixed code, the current local time, the tag time, the
                            // serial, the MAC and the family label.
                            string _szResult = _szDTSoftUsage.SaveAGData(_szKey, _szProjectKey, _szUUID, _szVersion, "0004", DateTime.Now, _DTagDT, _szSerialNumber, _szMAC, _szModelFamily);
                            OutputDebugString(_szResult);

                            //remove tag file
                            File.Delete(_szTagPath);
                        }
                        catch (Exception ex)
                        {
                            // The service could not be reached: the tag stays for the next run.
                            OutputDebugString("AsANDAWebService Exception");
                            OutputDebugString(ex.Message);
                        }
                    }
                    // When the lambda returns, the last foreground thread ends and the process can
                    // exit after the earlier Shutdown.
                    return;
                });

                // Start a thread. -> run until upload finish
                _nThread.Start();
            }
            catch (Exception ex)
            {
                // Only exceptions thrown on the calling thread reach here; failures inside the
                // lambda happen on the worker thread.
                OutputDebugString("AsANDAWebService Exception");
                OutputDebugString(ex.Message);
            }
        }
    }
}
