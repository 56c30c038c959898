/*
 * Parses the raw SMBIOS table that the registry holds under the mssmbios service into the static
 * Type0 (BIOS) and Type1 (system) records. SMBiosRead chains the readers: each takes the offset of
 * its structure and returns the offset of the next one, or -1 on any failure. The code requires
 * the type 0 structure to come first and the type 1 structure to follow it directly. The result is
 * true only if both parse.
 */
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
            // Family is reset first, so it stays empty if the type 1 read fails before it is set.
            Type1.Family = "";
            byte[] bData;
            // If the key or value is missing, bData is null. Type_0_Read then throws inside its
            // try block and returns -1, so SMBiosRead returns false.
            using (RegistryKey mssmbiosDataKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\mssmbios\Data"))
                bData = (byte[])mssmbiosDataKey?.GetValue("SMBiosData");
            int iTypeStart = 0;
            // The registry value starts with an 8-byte header before the first structure.
            int iTableStart = 8;
            if (iTypeStart != -1) iTypeStart = Type_0_Read(bData, iTableStart);
            if (iTypeStart != -1) iTypeStart = Type_1_Read(bData, iTypeStart);
            if (iTypeStart == -1) return false;
            else return true;
        }

        // Type 0 Structure : Platform Version
        private static int Type_0_Read(byte[] bData, int iTypeStart)
        {
            try
            {
                // Byte 0 of a structure is its type and byte 1 is the length of its formatted
                // area. Numbered strings follow, and two zero bytes end the set.
                int TableLength = Convert.ToInt32(bData[iTypeStart + 1]);
                byte[] SMBTable = new byte[TableLength];
                Array.Copy(bData, iTypeStart, SMBTable, 0, TableLength);
                if (SMBTable[0] != 0) return -1;
                int j = iTypeStart + TableLength;
                // If no double zero is found, reading bData[j + 1] goes out of range and the
                // method returns -1.
                while (j < bData.Length)
                {
                    if (bData[j] == 0x00 && bData[j + 1] == 0x00) break;
                    j++;
                }
                // The string area, without its final double zero, is split on single zeros. For
                // example, "A\0B" gives ["A", "B"]. A structure with no strings gives [""].
                byte[] StructString = new byte[j - (iTypeStart + TableLength)];
                Array.Copy(bData, iTypeStart + TableLength, StructString, 0, j - (iTypeStart + TableLength));
                List<string> strDatas = new List<string>();
                List<byte> strData = new List<byte>();
                foreach (byte b in StructString)
                {
                    if (b != 0x00) strData.Add(b);
                    else
                    {
                        // Encoding.Default is the system ANSI code page on .NET Framework.
                        strDatas.Add(Encoding.Default.GetString(strData.ToArray()));
                        strData.Clear();
                    }
                }
                strDatas.Add(Encoding.Default.GetString(strData.ToArray()));
                // Offsets 4, 5 and 8 of type 0 hold the string numbers for the vendor, BIOS
                // version and release date.
                Type0.BIOSVendor = GetString(SMBTable, strDatas, 4);
                Type0.BIOSVersion = GetString(SMBTable, strDatas, 5);
                Type0.BIOSReleaseDate = GetString(SMBTable, strDatas, 8);
                // Skipping the two terminating zeros gives the start of the next structure.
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
                int TableLength = Convert.ToInt32(bData[iTypeStart + 1]);
                byte[] SMBTable = new byte[TableLength];
                Array.Copy(bData, iTypeStart, SMBTable, 0, TableLength);
                // The structure that follows must be type 1, or the whole read fails.
                if (SMBTable[0] != 1) return -1;
                int j = iTypeStart + TableLength;
                while (j < bData.Length)
                {
                    if (bData[j] == 0x00 && bData[j + 1] == 0x00) break;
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
                Type1.Manufacturer = GetString(SMBTable, strDatas, 4);
                Type1.ProductName = GetString(SMBTable, strDatas, 5);
                Type1.Version = GetString(SMBTable, strDatas, 6);
                Type1.SerialNumber = GetString(SMBTable, strDatas, 7);
                // Offsets 25 and 26 lie past the end of a 25-byte (0x19) record, so on such
                // records SKU and Family come back as "".
                Type1.SKUNumber = GetString(SMBTable, strDatas, 25);
                Type1.Family = GetString(SMBTable, strDatas, 26);
                
                return j + 2;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // A string field holds the 1-based number of its string after the formatted area; 0, or a
        // field beyond the length of an older version's record, means that there is no string.
        private static string GetString(byte[] SMBTable, List<string> strDatas, int iOffset)
        {
            // A string number greater than the string count throws here. The calling reader
            // catches this and returns -1.
            if (iOffset >= SMBTable.Length || SMBTable[iOffset] == 0) return "";
            return strDatas[SMBTable[iOffset] - 1];
        }
    }
}
