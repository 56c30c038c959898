using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;

namespace TortaLix
{
    public static class SMBiosReader
    {

        public static SMBIOS_Type_0 Type0;
        public static SMBIOS_Type_1 Type1;
        

        public static bool SMBiosRead()
        {
            Type1.Family = "";
            
            RegistryKey mssmbiosBaseKey = Registry.LocalMachine.OpenSubKey("SYSTEM")
                            .OpenSubKey("CurrentControlSet")
                            .OpenSubKey("services")
                            .OpenSubKey("mssmbios")
                        .OpenSubKey("Data");
            byte[] bData = (byte[])mssmbiosBaseKey.GetValue("SMBiosData");

            int iTypeStart = 0;
            //第一个fff8之后开始读SMBIOS数据
            int iFirst8 = 8;
            if (iTypeStart != -1)
                iTypeStart = Type_0_Read(bData, iFirst8);
            if (iTypeStart != -1)
                iTypeStart = Type_1_Read(bData, iTypeStart);
            
            if (iTypeStart != -1)
                return true;
            else
                return false;
            
        }

        private static int Type_0_Read(byte[] bData, int iTypeStart)
        {
            try
            {
                int iTypeLen = Convert.ToInt32(bData[iTypeStart + 1]);
                byte[] bMatchHead = new byte[iTypeLen];
                Array.Copy(bData, iTypeStart, bMatchHead, 0, iTypeLen);

                int iEnd = iTypeStart + iTypeLen;

                while (iEnd < bData.Length)
                {
                    if (bData[iEnd] == 0 && bData[iEnd + 1] == 0)
                        break;
                    iEnd++;
                }

                byte[] ArraySource = new byte[iEnd - (iTypeStart + iTypeLen)];
                Array.Copy(bData, iTypeStart + iTypeLen, ArraySource, 0, iEnd - (iTypeStart + iTypeLen));

                List<string> lsTmp = new List<string>();
                List<byte> lbTmp = new List<byte>();

                foreach (byte bItem in ArraySource)
                {
                    if (bItem == 0)
                    {
                        lsTmp.Add(Encoding.Default.GetString(lbTmp.ToArray()));
                        lbTmp.Clear();
                    }
                    else
                        lbTmp.Add(bItem);
                }

                lsTmp.Add(Encoding.Default.GetString(lbTmp.ToArray()));

                
                Type0.BIOSVendor = lsTmp[0];
                Type0.BIOSVersion = lsTmp[1];
                Type0.BIOSReleaseDate = lsTmp[2];
                
                return iEnd + 2;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        private static int Type_1_Read(byte[] bData, int iTypeStart)
        {
            try
            {
                int iTypeLen = Convert.ToInt32(bData[iTypeStart + 1]);
                byte[] bMatchHead = new byte[iTypeLen];
                Array.Copy(bData, iTypeStart, bMatchHead, 0, iTypeLen);

                int iEnd = iTypeStart + iTypeLen;

                while (iEnd < bData.Length)
                {
                    if (bData[iEnd] == 0 && bData[iEnd + 1] == 0)
                        break;
                    iEnd++;
                }

                byte[] ArraySource = new byte[iEnd - (iTypeStart + iTypeLen)];
                Array.Copy(bData, iTypeStart + iTypeLen, ArraySource, 0, iEnd - (iTypeStart + iTypeLen));

                List<string> lsTmp = new List<string>();
                List<byte> lbTmp = new List<byte>();

                foreach (byte bItem in ArraySource)
                {
                    if (bItem == 0)
                    {
                        lsTmp.Add(Encoding.Default.GetString(lbTmp.ToArray()));
                        lbTmp.Clear();
                    }
                    else
                        lbTmp.Add(bItem);
                }

                lsTmp.Add(Encoding.Default.GetString(lbTmp.ToArray()));
                Type1.Manufacturer = lsTmp[0];
                Type1.ProductName = lsTmp[1];
                Type1.Version = lsTmp[2];
                Type1.SerialNumber = lsTmp[3];
                Type1.SKUNumber = lsTmp[4];
                Type1.Family = lsTmp[5];
                return iEnd + 2;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
