/*
 * Runs hidden at startup, reads the motherboard serial through WMI, then downloads an XML index of
 * monitored applications from the release server into a temp file. When the download completes,
 * DownloadIdxCompleted copies the temp file over the local index. ParsingMonitorItem then fills
 * IdxList, checks each item against the uninstall registry, and creates or flags the
 * per-application monthly INI logs under Log. ChangeIdxToIni rewrites IdxList as MonitorList.ini,
 * so it must run after parsing. UploadData then sends each finished month's log, tagged with the
 * board serial, to the web service and schedules follow-up tasks through ScheduleTaskHelper.exe.
 * The application then shuts down, whether or not the download worked.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using TortaLix.com.briveria.apservice;
using System.Diagnostics;

namespace TortaLix
{
    public partial class MainWindow : Window
    {
        

        /// <summary>
        /// PID and PPW are passed as the first two arguments of every SaveSWDataEZ call.
        /// </summary>
        private const string PID = "YOUR_PID";
        private const string PPW = "YOUR_PASSWORD";
        /// <summary>
        /// An upload counts as successful only when the service reply equals this exact string; any
        /// other reply, even one differing only in case or whitespace, takes the retry-scheduling
        /// branch.
        /// </summary>
        private const string UPLOAD_SUCCESS = "<STATUS>SUCCESS</STATUS>";
        private const string URL_BRIVERIA = "http://liveupdate.example/";
        private const string URL_BRIVERIA_HTTP_RELEASE = "http://liveupdate.example/pub/Vendor/LiveUpdate/Release/";


        private const string BASE_SUB_KEY = @"SOFTWARE\BRIVERIA\BRIVERIA UI Improvement Program";
        private const string BASE_VALUE_LAST_TIME = "LastUploadTime";
        private const string BASE_MONITOR_NAME = "TortaLix.exe";
        private const string BASE_BACKGROUND_NAME = "UIImprovementBackground.exe";
        /// <summary>
        /// The download lands in the temp name and is copied over MonitorList.idx only after it
        /// succeeds, so a failed download leaves the previous index in place.
        /// </summary>
        private const string _IdxFileName = "MonitorList.idx";
        private const string _IdxIniFileName = "MonitorList.ini";
        private const string _IdxFileTempName = "TempMonitorList.idx";

        /// <summary>
        /// Names of the child elements of each item in the index XML; ChangeIdxToIni reuses the
        /// same strings as key names in MonitorList.ini.
        /// </summary>
        private const string _os = "os";
        private const string _ver = "version";
        private const string _3rd = "thirdparty";
        private const string _exe = "exe";
        private const string _apname = "apname";
        /// <summary>
        /// Key names inside each application's section of a monthly log INI. Upload reads Version
        /// as a string, Initial and Remove as booleans (nonzero means true), and the rest as
        /// integers.
        /// </summary>
        private const string _INIVersion = "Version";
        private const string _INIUseCount = "UseCount";
        private const string _INIUseTime = "UseTime";
        private const string _ININotice = "Notice";
        private const string _INIInitial = "Initial";
        private const string _INIRemove = "Remove";
        private const string _INICheckCount = "CheckCount";

        private DTSoftUsage _Service = new DTSoftUsage();
        /// <summary>
        /// Directory of the entry executable; the Log folder, the index files and
        /// ScheduleTaskHelper.exe are all resolved relative to it.
        /// </summary>
        string szCurrentPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        string szSystemAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// Used as a path segment of the remote index URL, giving
        /// Release/Motherboard/MonitorList.idx.
        /// </summary>
        string szFamily = "Motherboard";
        /// <summary>
        /// Set in the constructor from Win32_BaseBoard and sent as the machine identifier in every
        /// upload; it stays empty if WMI reports no board.
        /// </summary>
        string szSerialNumber = "";

        DebugHelper debugHelper = new DebugHelper();
        /// <summary>
        /// Filled by ParsingMonitorItem and read by ChangeIdxToIni; nothing in this class clears
        /// it.
        /// </summary>
        List<IdxAP> IdxList = new List<IdxAP>();

        public MainWindow()
        {
            InitializeComponent();

            Debug.WriteLine("BRIVERIA Monitor Start");
            string[] args = System.Environment.GetCommandLineArgs();
            // The process never shows UI; it ends through Application.Current.Shutdown in
            // DownloadIdxCompleted.
            Visibility = Visibility.Hidden;
            ShowInTaskbar = false;
            // The monthly INI logs are written into Log, so the folder must exist before parsing
            // runs.
            if (!Directory.Exists(szCurrentPath + "\\Log"))Directory.CreateDirectory(szCurrentPath + "\\Log");

            // Find Board
            ManagementClass mc = new ManagementClass("Win32_BaseBoard");
            ManagementObjectCollection moc = mc.GetInstances();

            // If several baseboard instances are returned, the serial of the last one is kept.
            foreach (ManagementObject mcBoard in moc)
            {
                szSerialNumber = Convert.ToString(mcBoard.Properties["SerialNumber"].Value);
            }
            Debug.WriteLine("szSerialNumber :" + szSerialNumber);
            SMBiosReader.SMBiosRead();

            Debug.WriteLine("bNeedDownload");
            // Download File
            string szRemotePath = URL_BRIVERIA_HTTP_RELEASE + szFamily + "/" + _IdxFileName;
            string szLocalTempPath = szCurrentPath + "\\" + _IdxFileTempName;
            Debug.WriteLine(szRemotePath);
            Debug.WriteLine(szLocalTempPath);

            WebClient client = new WebClient();
            client.Proxy = null;
            client.DownloadFileCompleted += DownloadIdxCompleted;
            // DownloadFileAsync returns at once, so the constructor finishes and all remaining
            // work happens in DownloadIdxCompleted; with Proxy null the request bypasses the
            // system proxy.
            client.DownloadFileAsync(new Uri(szRemotePath), szLocalTempPath);
        }

        private void DownloadIdxCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // The index is parsed only when the download had no error, was not cancelled and the
            // copy over the old index succeeded.
            bool bSuccess = true;
            try
            {
                bSuccess = e.Error == null && !e.Cancelled;
                if (bSuccess) File.Copy(szCurrentPath + "\\" + _IdxFileTempName, szCurrentPath + "\\" + _IdxFileName, true);
            }
            catch (Exception err)
            {
                bSuccess = false;
            }

            try
            {
                if( bSuccess == true)
                {
                    // Confirm that compare our Monitor package and system environment
                    ParsingMonitorItem(szCurrentPath + "\\" + _IdxFileName);
                    // Both steps are skipped on a failed download, but UploadData below still
                    // runs, so logs finished in earlier months go up even without a fresh index.
                    ChangeIdxToIni();
                }
            }
            catch (Exception err)
            {

            }
            UploadData();
            Application.Current.Shutdown();
        }


        /// <summary>
        /// Loads the index into IdxList, then, for each item, checks the uninstall registry for the
        /// product. An installed product that meets its requirements gets this month's log created
        /// with zeroed counters. A product no longer installed has its existing log marked Remove=1
        /// and uploaded at once. Any exception stops the loop and is swallowed; the items added to
        /// IdxList before that point remain.
        /// </summary>
        private bool ParsingMonitorItem(string szIdxFilePath)
        {
            bool bResult = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities referenced
                // by the downloaded file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(szIdxFilePath);
                XmlNodeList xItems = xmlDoc.SelectNodes("//item");
                foreach (XmlNode xItem in xItems)
                {
                    IdxAP idxAp = new IdxAP();
                    // An item without a name attribute throws here, and the catch below ends
                    // parsing for all later items.
                    idxAp.szName = xItem.Attributes["name"].Value;
                    foreach (XmlElement childNode in xItem)
                    {
                        // Child elements with other names are ignored, and a missing element
                        // leaves its field null.
                        switch (childNode.Name)
                        {
                            case _os:
                                idxAp.szOS = childNode.InnerText;
                                break;
                            case _ver:
                                idxAp.szMinVersion = childNode.InnerText;
                                break;
                            case _3rd:
                                idxAp.szIsThirdParty = childNode.InnerText;
                                break;
                            case _exe:
                              idxAp.szExe = childNode.InnerText;
                                break;
                            case _apname:
                                idxAp.szAPname = childNode.InnerText;
                                break;
                        }
                    }
                    IdxList.Add(idxAp);
                }

                // Start Compare From Registry
                List<InstalledAP> AP_List = new List<InstalledAP>();
                string uninstkey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(uninstkey))
                {
                }


                // Compare OS First
                OperatingSystem os = Environment.OSVersion;
                Version ver = os.Version;
                foreach (IdxAP idxAp in IdxList)
                {
                    // Has Install this Monitor AP
                    bool bInstall = false;
                    // The log name is apname, an underscore, then the current year, a dash and the
                    // unpadded month; for example Foo in month 3 gives Log\Foo_YYYY-3.ini.
                    string szINIPath = szCurrentPath + "\\Log\\"+ idxAp.szAPname + "_" + DateTime.Now.Year + "-" + DateTime.Now.Month + ".ini";
                    // The apname comes from the downloaded index, so an item whose computed path
                    // does not resolve inside the Log folder is skipped entirely.
                    if (!IsInLogFolder(szINIPath)) continue;
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(uninstkey))
                    {
                        string newuninstKey = null;
                        // A 36-character name is taken as a GUID without braces and is wrapped in
                        // braces to match uninstall subkey names such as {xxxxxxxx-xxxx-...};
                        // other names are used as they are.
                        if (idxAp.szName.Length == 36) newuninstKey = "{" + idxAp.szName + "}"; else newuninstKey = idxAp.szName;
                        using (RegistryKey innerkey = key.OpenSubKey(newuninstKey))
                        {
                            if (innerkey != null)
                            {
                                bInstall = true;
                                // A thirdparty value of "2" bypasses both the OS check and the
                                // version check below.
                                if ( true == OSCompare(ver, idxAp.szOS) || idxAp.szIsThirdParty.Equals("2"))
                                {
                                    object oRegValue = innerkey.GetValue("DisplayVersion", "v0.0.0.0");

                                    if (VersionCompare((string)oRegValue, idxAp.szMinVersion) || idxAp.szIsThirdParty.Equals("2"))
                                    {
                                        // Correct Version compare ok, Checking ini file exist
                                        if (File.Exists(szINIPath) == false)
                                        {
                                            /* Default Setting */
                                            WritePrivateProfileString(idxAp.szAPname, _INIVersion, idxAp.szMinVersion, szINIPath);
                                            WritePrivateProfileString(idxAp.szAPname, _INIUseCount, "0", szINIPath);
                                            WritePrivateProfileString(idxAp.szAPname, _INIUseTime, "0", szINIPath);
                                            WritePrivateProfileString(idxAp.szAPname, _INIInitial, "0", szINIPath);
                                            WritePrivateProfileString(idxAp.szAPname, _INIRemove, "0", szINIPath);
                                            WritePrivateProfileString(idxAp.szAPname, _ININotice, "0", szINIPath);
                                            WritePrivateProfileString(idxAp.szAPname, _INICheckCount, "0", szINIPath);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // For a product missing from the registry, no file is created, but an existing
                    // log for this month is flagged and uploaded immediately instead of waiting
                    // for the month to end.
                    if( bInstall == false)
                    {
                        // AP is not in regsistry
                        string szName = idxAp.szAPname;
                        if( File.Exists(szINIPath) == true)
                        {
                            WritePrivateProfileString(szName, _INIRemove, "1", szINIPath);
                            // Year and month are parsed back from the text after the last
                            // underscore: ...\Foo_YYYY-3.ini gives "YYYY-3.ini", then "YYYY-3",
                            // then year and 3.
                            string[] sArrayMonth = szINIPath.Split('_');
                            string[] sArrayDot = sArrayMonth[sArrayMonth.Length - 1].Split('.');
                            string[] sArrayDash = sArrayDot[0].Split('-');

                            int year = Convert.ToInt32(sArrayDash[0]);
                            int month = Convert.ToInt32(sArrayDash[1]);
                            string szNextFileName = szName+ "_" + DateTime.Now.Year + "-" + DateTime.Now.Month + ".ini";
                            Upload(szINIPath, szNextFileName , szName, year, month);
                        }
                    }
                }

            }
            catch (Exception err)
            {
                return bResult;
            }
            return bResult;
        }
        /// <summary>
        /// Deleting first keeps sections from items dropped out of the index from surviving. Each
        /// item becomes one section named by its name attribute, so duplicate names merge into one
        /// section and later values overwrite earlier ones.
        /// </summary>
        private void ChangeIdxToIni()
        {
            try
            {
                string szINIPath = szCurrentPath + "\\" + _IdxIniFileName;

                // Delete Ini if exist
                File.Delete(szINIPath);
                foreach (IdxAP item in IdxList)
                {
                    WritePrivateProfileString(item.szName, _os, item.szOS, szINIPath);
                    WritePrivateProfileString(item.szName, _ver, item.szMinVersion, szINIPath);
                    WritePrivateProfileString(item.szName, _3rd, item.szIsThirdParty, szINIPath);
                    WritePrivateProfileString(item.szName, _exe, item.szExe, szINIPath);
                    WritePrivateProfileString(item.szName, _apname, item.szAPname, szINIPath);
                }
               }
            catch
            {

            }
        }
        /// <summary>
        /// Does nothing unless wininet reports a connection; otherwise it hands every *.ini in Log
        /// to UploadFile, and any exception ends the loop quietly.
        /// </summary>
        private void UploadData()
        {
            try
            {
                InternetConnectionState_e flag = 0;
                // Checking network first

                if (true == InternetGetConnectedState(ref flag, 0))
                {
                    // Enum Log folder
                    string szLogPath = szCurrentPath + "\\Log";
                    if (Directory.Exists(szLogPath))
                    {
                        IEnumerable<string> files = Directory.EnumerateFiles(szLogPath, "*.ini");
                        foreach (string currentFile in files)
                        {
                            Debug.WriteLine(currentFile);
                            // The second argument is the bare file name, with the folder and its
                            // separator cut off, for example "Foo_YYYY-3.ini".
                            UploadFile(currentFile, currentFile.Substring(szLogPath.Length + 1));
                        }
                    }
                }
            }
            catch( Exception err)
            {

            }

        }
        /// <summary>
        /// Uploads only logs from a finished month, meaning a file year before the current year, or
        /// the same year with an earlier month. For example, in month 3 a -2 file is sent and a -3
        /// file is left to keep accumulating. A malformed name throws and the file is skipped.
        /// </summary>
        private void UploadFile(string szFullName,string szFileName)
        {
            /*
                * 1. Check TimeStamp Is or Not Match
                * 2. Load From File
                * 3. Upload whole data
                */
            try
            {
                {//Checking TimeStamp
                    string[] sArray = szFileName.Split('_');
                    string[] sArrayMonth = sArray[sArray.Length -1].Split('.');
                    string[] sArrayDash = sArrayMonth[0].Split('-');

                    int year = Convert.ToInt32(sArrayDash[0]);
                    int month = Convert.ToInt32(sArrayDash[1]);

                    if(DateTime.Now.Year > year)
                    {
                        // The INI section name is taken as the text before the first underscore,
                        // while year and month come from the text after the last one.
                        Upload(szFullName,szFileName,sArray[0], year, month);
                        return;
                    }
                    if (DateTime.Now.Year == year)
                    {
                        if (DateTime.Now.Month > month) 
                        { 
                            Upload(szFullName, szFileName, sArray[0], year, month);
                            return;
                        }
                    }
                }
            }
            catch (Exception err)
            {

            }
        }
        /// <summary>
        /// Reads the application's counters from its log section and sends them with the board
        /// serial. Nothing is sent when Version is empty, which is what an absent section yields.
        /// An exception from the service call is only logged, so the file stays for the next run
        /// and no task is scheduled.
        /// </summary>
        private void Upload(string szFullFileName, string szFile, string szAPName, int iYear, int Month)
        {
            StringBuilder szTemp = new StringBuilder(64);
            try
            {
                GetPrivateProfileString(szAPName, _INIVersion, "", szTemp, 64, szFullFileName);
                string szVersion = szTemp.ToString();
                int iUseCount = GetPrivateProfileInt(szAPName, _INIUseCount, 0, szFullFileName);
                int iUseTime = GetPrivateProfileInt(szAPName, _INIUseTime, 0, szFullFileName);
                int iNotice = GetPrivateProfileInt(szAPName, _ININotice, 0, szFullFileName);
                int iCheckCount = GetPrivateProfileInt(szAPName, _INICheckCount, 0, szFullFileName);
                bool bInitial = GetPrivateProfileInt(szAPName, _INIInitial, 0, szFullFileName) == 0? false:true ;
                bool bRemove = GetPrivateProfileInt(szAPName, _INIRemove, 0, szFullFileName) == 0 ? false : true;
                // szRunningTime is read from the CheckCount key, the same key as iCheckCount, and
                // is sent as the last service argument.
                GetPrivateProfileString(szAPName, _INICheckCount, "0", szTemp, 64, szFullFileName);
                string szRunningTime = szTemp.ToString();
                // The record date is the first day of the month encoded in the file name.
                DateTime recordTime = new DateTime(iYear, Month, 1);
                if( szVersion != "" )
                {
                    Debug.WriteLine("Upload : " + szSerialNumber + " || "
                        + szAPName + " || "
                        + szVersion + " || "
                        + iUseCount.ToString());

                     string szResult = _Service.SaveSWDataEZ(
                            PID,
                            PPW,
                            szSerialNumber,
                            szAPName,
                            szVersion,
                            iUseCount,
                            iUseTime,
                            bInitial,
                            bRemove,
                            recordTime,
                            iNotice,
                            "",
                            szRunningTime
                            );
                    if( szResult.Equals(UPLOAD_SUCCESS))
                    {
                        // Delete File
                        File.Delete(szFullFileName);
                        String szPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                        String szArgumentString = "\"-d\" \"BRIVERIA UI Improvement Monitor Fixed Time\"";
                        SetSchedule(szArgumentString);
                        // The next month rolls over at year end: current month 12 gives the
                        // following year and month 1, while month 5 gives the same year and month
                        // 6.
                        string sYear = (DateTime.Now.Month + 1) > 12 ? (DateTime.Now.Year + 1).ToString() : DateTime.Now.Year.ToString();
                        string sMonth = (DateTime.Now.Month + 1) > 12 ? "1" : (DateTime.Now.Month + 1).ToString();
                        szArgumentString = "\"-m\" \"BRIVERIA UI Improvement Monitor Fixed Time\" \"" + szPath + "\\TortaLix.exe\" " + sYear + " " + sMonth;
                        SetSchedule(szArgumentString);
                    }
                    else
                    {
                        // Upload Fail Notice system after 5 hours
                        String szPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                        // The log file is kept, so a later run uploads it again.
                        String szArgumentString = "\"-s\" \"BRIVERIA UI Improvement Monitor Fixed Time\" \"" + szPath + "\\TortaLix.exe\" 1 5";

                        SetSchedule(szArgumentString);

                    }

                }
            }
            catch(Exception err)
            {
                Debug.WriteLine(" ======= Upload Exception ========" + err.ToString() );
            }
        }
         
        /// <summary>
        /// Both paths are made absolute and the folder gets a trailing separator, so a sibling such
        /// as Log2 does not match Log. The match ignores case, and an invalid path returns false.
        /// </summary>
        private bool IsInLogFolder(string szPath)
        {
            try
            {
                string szLogFolder = Path.GetFullPath(Path.Combine(szCurrentPath, "Log")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(szPath).StartsWith(szLogFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the required "major.minor" OS version is not above the running one.
        /// For example, "6.1" on 10.0 gives true, "10.0" on 6.1 gives false, and an equal major
        /// falls back to comparing minors. A value with only a major equal to the OS major, or
        /// non-numeric text, throws and yields false.
        /// </summary>
        private bool OSCompare(Version os, string sAPVersion)
        {
            Debug.WriteLine("Compare OS: " + sAPVersion);
            Debug.WriteLine("Compare OS Major: " + os.Major.ToString());
            Debug.WriteLine("Compare OS Minor: " + os.Minor.ToString());
            bool bCompare = false;
            try
            {
                string[] sArray = sAPVersion.Split('.');
                int iMajor = Convert.ToInt32(sArray[0]);
                if (iMajor < os.Major)
                {
                    bCompare = true;
                }
                else if (iMajor == os.Major)
                {
                    if (Convert.ToInt32(sArray[1]) <= os.Minor)
                    {
                        bCompare = true;
                    }
                }
            }
            catch(Exception err)
            {
                bCompare = false;
            }
            return bCompare;
        }
        /// <summary>
        /// Returns true when version A is greater than or equal to B. A leading v or V is stripped,
        /// parts are split on ',' or '.', and a missing part counts as 0, so "1.2" against "1.2.0"
        /// gives true. Parts are compared as numbers, so "1.10" beats "1.9", while "v2.1.5" against
        /// "2.1.10" gives false. An empty string or a non-numeric part throws and gives false.
        /// </summary>
        private bool VersionCompare(string szVersionA , string szVersionB)
        {
            Debug.WriteLine("Compare Version: " + szVersionA + ":" + szVersionB);
            try
            {
                if ( szVersionA[0] == 'V' || szVersionA[0] == 'v')
                   szVersionA =  szVersionA.Substring(1,szVersionA.Length - 1);
                if (szVersionB[0] == 'V' || szVersionB[0] == 'v')
                    szVersionB = szVersionB.Substring(1, szVersionB.Length - 1);

                string [] sArrayVersionA = szVersionA.Split(new char [] {',','.'});
                string [] sArrayVersionB = szVersionB.Split(new char [] {',','.'});



                for (int i = 0; i < Math.Max(sArrayVersionA.Count(), sArrayVersionB.Count()); i++)
                {
                    double dblCompareA = i < sArrayVersionA.Count() ? Convert.ToDouble( sArrayVersionA[i]) : 0;
                    double dblCompareB = i < sArrayVersionB.Count() ? Convert.ToDouble( sArrayVersionB[i]) : 0;

                    if (dblCompareA > dblCompareB) return true;
                    else if (dblCompareA < dblCompareB) return false;
                }

            }
            catch(Exception err)
            {
                return false;
            }
            return true;
        }

       
        /// <summary>
        /// Starts ScheduleTaskHelper.exe from the executable's folder with the given arguments and
        /// does not wait for it, so true only means the process was started.
        /// </summary>
        private bool SetSchedule(String szCommandLine)
        {
            try
            {
                String szPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                
                System.Diagnostics.Process pProcess = new System.Diagnostics.Process();
                pProcess.StartInfo.FileName = szPath + "\\ScheduleTaskHelper.exe";
                pProcess.StartInfo.Arguments = szCommandLine;
                pProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                pProcess.Start();
            }
            catch (Exception err)
            {
                Debug.WriteLine(err);
                return false;
            }
            return true;
        }

        #region External Dll

        /// <summary>
        /// Kernel32 INI-file functions, with strings marshaled as Unicode; Upload reads through
        /// them, while ParsingMonitorItem and ChangeIdxToIni write through them.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int GetPrivateProfileInt(
           [MarshalAs(UnmanagedType.LPTStr)] string section, //lpAppName
           [MarshalAs(UnmanagedType.LPTStr)] string key, //lpKeyName
           [MarshalAs(UnmanagedType.I4)] int defaultValue, // lpDefault
           [MarshalAs(UnmanagedType.LPTStr)] string filePath); // lpFileName

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U4)]
        static extern uint GetPrivateProfileString(
           [MarshalAs(UnmanagedType.LPTStr)] string lpAppName,
           [MarshalAs(UnmanagedType.LPTStr)] string lpKeyName,
           [MarshalAs(UnmanagedType.LPTStr)] string lpDefault,
           [MarshalAs(UnmanagedType.LPTStr)] StringBuilder returnValue,
           [MarshalAs(UnmanagedType.U4)] uint nSize,
           [MarshalAs(UnmanagedType.LPTStr)] string lpFileName);

        /// <summary>
        /// Writing creates the file and the section if they do not exist yet, which is how the
        /// monthly logs and MonitorList.ini come into being.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Returns whether a connection is available and fills in the InternetConnectionState_e
        /// flags; UploadData uses only the return value.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState_e lpdwFlags, int dwReserved);

        [Flags]
        private enum InternetConnectionState_e : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// The Nation value selects the country-level geo ID in GetUserGeoID.
        /// </summary>
        private enum GeoClass : int
        {
            Nation = 16,
            Region = 14
        }

        private const int GEO_FRIENDLYNAME = 8;  // "friendly name" e.g. "United States"

        /// <summary>
        /// Looks up the user's nation geo ID and returns its friendly name in the user's default
        /// locale, from a 100-character buffer with surrounding whitespace trimmed.
        /// </summary>
        public static string GetMachineCurrentLocation()
        {
            int geoid = GetUserGeoID(GeoClass.Nation);
            int lcid = GetUserDefaultLCID();
            StringBuilder sb = new StringBuilder(100);
            GetGeoInfo(geoid, GEO_FRIENDLYNAME, sb, sb.Capacity, lcid);
            return sb.ToString().Trim();
        }

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern int GetUserGeoID(GeoClass geoClass);

        [DllImport("kernel32.dll")]
        static extern int GetUserDefaultLCID();

        [DllImport("kernel32.dll")]
        private static extern int GetGeoInfo(int geoId, int geoType, StringBuilder lpGeoData, int cchData, int langId);

        #endregion

    }
}
