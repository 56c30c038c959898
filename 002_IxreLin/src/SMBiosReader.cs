using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using System.Management;
using System.Security.Principal;
using TortaLix;

namespace IxreLin
{
    public static class SMBiosReader
    {
        public static SMBIOS_Type_0 Type0;
        public static SMBIOS_Type_1 Type1;

        public static bool SMBiosRead()
        {
            Type1.Family = "";
            RegistryKey SystemOptionsKey = Registry.LocalMachine.OpenSubKey("SYSTEM").OpenSubKey("CurrentControlSet").OpenSubKey("services").OpenSubKey("mssmbios").OpenSubKey("Data");
            byte[] bData = (byte[])SystemOptionsKey.GetValue("SMBiosData");
            int iTypeStart = 0;
            int iIndex = 8;
            {
                if (iTypeStart != -1) iTypeStart = Type_0_Read(bData, iIndex);
            }
            {
                if (iTypeStart != -1) iTypeStart = Type_1_Read(bData, iTypeStart);
            }
            if (iTypeStart == -1) return false;
            else return true;
        }

        // Type 0 Structure : Platform Version
        private static int Type_0_Read(byte[] bData, int iTypeStart)
        {
            try
            {
                int TableLength = Convert.ToInt32((byte)bData[iTypeStart + 1]);
                byte[] SMBTable = new byte[TableLength];
                Array.Copy(bData, iTypeStart, SMBTable, 0, TableLength);
                int j = iTypeStart + TableLength;
                while (j < bData.Length)
                {
                    if (bData[j] == (byte)0x00 && bData[j + 1] == (byte)0x00) break;
                    j++;
                }
                byte[] StructString = new byte[j - (iTypeStart + TableLength)];
                Array.Copy(bData, iTypeStart + TableLength, StructString, 0, j - (iTypeStart + TableLength));
                List<string> strDatas = new List<string>();
                List<byte> strData = new List<byte>();
                foreach (byte b in StructString)
                {
                    if (b != 0x00) strData.Add(b);
                    else
                    {
                        strDatas.Add(Encoding.Default.GetString(strData.ToArray()));
                        strData.Clear();
                    }
                }
                strDatas.Add(Encoding.Default.GetString(strData.ToArray()));
                Type0.BIOSVendor = strDatas[0];
                Type0.BIOSVersion = strDatas[1];
                Type0.BIOSReleaseDate = strDatas[2];
                return j + 2;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // Type 1 Structure : M/B Type       
        private static int Type_1_Read(byte[] bData, int iTypeStart)
        {
            try
            {
                int TableLength = Convert.ToInt32((byte)bData[iTypeStart + 1]);
                byte[] SMBTable = new byte[TableLength];
                Array.Copy(bData, iTypeStart, SMBTable, 0, TableLength);
                int j = iTypeStart + TableLength;
                while (j < bData.Length)
                {
                    if (bData[j] == (byte)0x00 && bData[j + 1] == (byte)0x00) break;
                    j++;
                }
                byte[] StructString = new byte[j - (iTypeStart + TableLength)];
                Array.Copy(bData, iTypeStart + TableLength, StructString, 0, j - (iTypeStart + TableLength));
                List<string> strDatas = new List<string>();
                List<byte> strData = new List<byte>();
                foreach (byte b in StructString)
                {
                    if (b != 0x00) strData.Add(b);
                    else
                    {
                        strDatas.Add(Encoding.Default.GetString(strData.ToArray()));
                        strData.Clear();
                    }
                }
                strDatas.Add(Encoding.Default.GetString(strData.ToArray()));
                Type1.Manufacturer = strDatas[0];
                Type1.ProductName = strDatas[1];
                Type1.Version = strDatas[2];
                Type1.SerialNumber = strDatas[3];
                Type1.SKUNumber = strDatas[4];
                Type1.Family = strDatas[5];
                
                return j + 2;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
