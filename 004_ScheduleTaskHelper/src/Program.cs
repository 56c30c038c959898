using System;
using System.Text;
using Microsoft.Win32.TaskScheduler;
using System.Diagnostics;
using System.Windows;
using System.Runtime.InteropServices;


namespace ScheduleTaskHelper
{
    class Program
    {
        private enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool LookupAccountSid(
            [MarshalAs(UnmanagedType.LPTStr)] string lpSystemName,
            [MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
            System.Text.StringBuilder lpName,
            ref uint cchName,
            System.Text.StringBuilder ReferencedDomainName,
            ref uint cchReferencedDomainName,
            out SID_NAME_USE peUse);

        private const int NO_ERROR = 0;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private static string sGroupID;

        private static void GetUserGroupID()
        {
            //6.1 S-1-5-32-545    BUILTIN\Users
            //6.2 S-1-5-32-545    BUILTIN\Users
            //6.3 S-1-5-32-545    BUILTIN\Users
            //10  S-1-5-32-545    BUILTIN\Users

            System.Text.StringBuilder sbName = new System.Text.StringBuilder();
            uint nNameSize = (uint)sbName.Capacity;

            System.Text.StringBuilder sbDomain = new System.Text.StringBuilder();
            uint nDomainSize = (uint)sbDomain.Capacity;

            SID_NAME_USE eSidType;

            byte[] Sid = { 0x01, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x05, 0x20, 0x00, 0x00, 0x00, 0x21, 0x02, 0x00, 0x00 };

            int nErrorCode = NO_ERROR;

            if (!LookupAccountSid(null, Sid, sbName, ref nNameSize, sbDomain, ref nDomainSize, out eSidType))
            {
                //Call GetLastError
                nErrorCode = Marshal.GetLastWin32Error();

                if (nErrorCode == ERROR_INSUFFICIENT_BUFFER)
                {

                    sbName.EnsureCapacity((int)nNameSize);
                    sbDomain.EnsureCapacity((int)nDomainSize);
                    nErrorCode = NO_ERROR;

                    if (!LookupAccountSid(null, Sid, sbName, ref nNameSize, sbDomain, ref nDomainSize, out eSidType))
                        nErrorCode = Marshal.GetLastWin32Error();
                }
            }

            sGroupID = sbName.ToString();
        }

        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                Debug.WriteLine(arg);
            }

            using (TaskService ts = new TaskService())
            {
                TaskDefinition td = ts.NewTask();
                td.Principal.RunLevel = TaskRunLevel.Highest;

                try
                {
                    GetUserGroupID();

                    if (args[0].Equals("-L") || args[0].Equals("-l"))
                    {
                        string strTaskName = "BRIVERIA\\" + args[1];
                        Task task = ts.GetTask(strTaskName);
                        if (task == null)
                        {
                            string strTaskAction = args[2];

                            td.Triggers.Add(new LogonTrigger { Delay = TimeSpan.FromMinutes(1) });
                            td.Actions.Add(new ExecAction(strTaskAction, null, null));
                            td.Principal.GroupId = sGroupID;
                            td.Principal.RunLevel = TaskRunLevel.Highest;
                            ts.RootFolder.RegisterTaskDefinition(strTaskName, td);
                        }
                    }

                    if (args[0].Equals("-C") || args[0].Equals("-c"))
                    {
                        string strTaskName = "BRIVERIA\\" + args[1];
                        Task task = ts.GetTask(strTaskName);
                        if (task == null)
                        {
                            string strTaskAction = args[2];

                            td.Triggers.Add(new LogonTrigger { Delay = TimeSpan.FromMinutes(5) });
                            td.Actions.Add(new ExecAction(strTaskAction, "-c", null));
                            td.Principal.GroupId = sGroupID;
                            td.Principal.RunLevel = TaskRunLevel.Highest;
                            td.Settings.RunOnlyIfNetworkAvailable = true;
                            ts.RootFolder.RegisterTaskDefinition(strTaskName, td);
                        }
                    }
                    else if (args[0].Equals("-N") || args[0].Equals("-n"))
                    {
                        string strTaskName = "BRIVERIA\\" + args[1];
                        Task task = ts.GetTask(strTaskName);
                        if (task == null)
                        {
                            string strTaskAction = args[2];

                            td.Triggers.Add(new LogonTrigger { Delay = TimeSpan.FromMinutes(1) });
                            td.Actions.Add(new ExecAction(strTaskAction, null, null));
                            td.Principal.GroupId = sGroupID;
                            td.Principal.RunLevel = TaskRunLevel.Highest;
                            td.Settings.RunOnlyIfNetworkAvailable = true;
                            ts.RootFolder.RegisterTaskDefinition(strTaskName, td);
                        }
                    }
                    else if (args[0].Equals("-S") || args[0].Equals("-s"))
                    {
                        string strTaskName = "BRIVERIA\\" + args[1];
                        string strTaskAction = args[2];
                        Int16 nDays = Convert.ToInt16(args[3]);
                        Int32 nDelay = Convert.ToInt32(args[4]);

                        td.Principal.GroupId = sGroupID;
                        td.Principal.RunLevel = TaskRunLevel.Highest;

                        td.Triggers.Add(new DailyTrigger {
                            DaysInterval = nDays
                        });

                        td.Triggers.Add(new LogonTrigger
                        {
                            StartBoundary = DateTime.Now,
                            Delay = TimeSpan.FromMinutes(nDelay)
                        });

                        td.Actions.Add(new ExecAction(strTaskAction, null, null));
                        td.Settings.RunOnlyIfNetworkAvailable = true;
                        ts.RootFolder.RegisterTaskDefinition(strTaskName, td);
                    }
                    else if (args[0].Equals("-D") || args[0].Equals("-d"))
                    {
                        string strTaskName = "BRIVERIA\\" + args[1];
                        Task task = ts.GetTask(strTaskName);
                        if (task != null)
                        {
                            ts.RootFolder.DeleteTask(strTaskName);
                        }
                    }
                    else if (args[0].Equals("-M") || args[0].Equals("-m"))
                    {
                        string strTaskName = "BRIVERIA\\" + args[1];
                        string strTaskAction = args[2];
                        int nYear = Convert.ToInt32(args[3]);
                        int nMonth = Convert.ToInt32(args[4]);

                        td.Principal.GroupId = sGroupID;
                        td.Principal.RunLevel = TaskRunLevel.Highest;

                        td.Triggers.Add(new TimeTrigger(new DateTime(nYear, nMonth, 1, 3, 0, 0)));

                        td.Actions.Add(new ExecAction(strTaskAction, null, null));
                        td.Settings.RunOnlyIfNetworkAvailable = true;
                        ts.RootFolder.RegisterTaskDefinition(strTaskName, td);

                    }
                }
                catch (Exception _Exception)
                {
                    Debug.WriteLine("Exception");
                    Debug.WriteLine(_Exception.Message);
                    Environment.Exit(-1);
                }
            }
            Debug.WriteLine("OK");
            Environment.Exit(0);
        }
    }
}
