/*
 * Reads the firmware tables that Windows keeps in the registry value SMBiosData and fills the
 * static Type0 and Type1 records from the first two structures. SMBiosRead loads the bytes and
 * calls the Type 0 reader at offset 8. It passes the offset that reader returns to the Type 1
 * reader, so Type 1 must directly follow Type 0. Each reader returns the next structure's offset,
 * or -1 on a wrong type or any exception.
 */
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
            // Only Family is cleared first; other fields keep values from an earlier call until a
            // later read overwrites them.
            Type1.Family = "";
            
            byte[] bData;
            // A missing key or value leaves bData null, which makes the Type 0 reader throw and
            // return -1, so the method returns false.
            using (RegistryKey mssmbiosDataKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\mssmbios\Data"))
                bData = (byte[])mssmbiosDataKey?.GetValue("SMBiosData");

            int iTypeStart = 0;
            //第一个fff8之后开始读SMBIOS数据
            int iTableStart = 8;
            // iTypeStart starts at 0, so this first check always passes; a -1 from either reader
            // skips everything after it.
            if (iTypeStart != -1)
                iTypeStart = Type_0_Read(bData, iTableStart);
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
                // The second byte of a structure is the length of its formatted area, header
                // included; the string set follows that area.
                int iTypeLen = Convert.ToInt32(bData[iTypeStart + 1]);
                byte[] bMatchHead = new byte[iTypeLen];
                Array.Copy(bData, iTypeStart, bMatchHead, 0, iTypeLen);
                if (bMatchHead[0] != 0) return -1;

                int iEnd = iTypeStart + iTypeLen;

                // Finds the double zero that ends the string set; for strings A and B stored as A
                // 0 B 0 0, iEnd stops on the zero after B.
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

                // Splitting on zeros gives the strings in order, so lsTmp[0] is string 1; with no
                // strings the area is only 0 0 and lsTmp holds one empty string.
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

                
                Type0.BIOSVendor = GetString(bMatchHead, lsTmp, 4);
                Type0.BIOSVersion = GetString(bMatchHead, lsTmp, 5);
                Type0.BIOSReleaseDate = GetString(bMatchHead, lsTmp, 8);
                
                // Skips the two terminating zeros to land on the first byte of the next structure.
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
                if (bMatchHead[0] != 1) return -1;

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
                Type1.Manufacturer = GetString(bMatchHead, lsTmp, 4);
                Type1.ProductName = GetString(bMatchHead, lsTmp, 5);
                Type1.Version = GetString(bMatchHead, lsTmp, 6);
                Type1.SerialNumber = GetString(bMatchHead, lsTmp, 7);
                Type1.SKUNumber = GetString(bMatchHead, lsTmp, 25);
                Type1.Family = GetString(bMatchHead, lsTmp, 26);
                return iEnd + 2;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // A string field holds the 1-based number of its string after the formatted area; 0, or a
        // field beyond the length of an older version's record, means that there is no string.
        private static string GetString(byte[] bMatchHead, List<string> lsTmp, int iOffset)
        {
            if (iOffset >= bMatchHead.Length || bMatchHead[iOffset] == 0)
                return "";
            // A string number beyond those parsed throws here, and the calling reader's catch then
            // returns -1.
            return lsTmp[bMatchHead[iOffset] - 1];
        }
    }
}
