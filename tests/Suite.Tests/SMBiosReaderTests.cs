using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Puts an SMBIOS table where Windows keeps it, in a registry that Mono keeps under a folder of
    /// the test's own (MONO_REGISTRY_PATH), and reads it with the reader that 001 and 003 share
    /// (TortaLix.SMBiosReader, compiled into 001) and with 002's own.
    /// </summary>
    public class SMBiosReaderTests
    {
        static SMBiosReaderTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "Suite.Tests-registry"));
        }

        private static readonly int[] BiosFields = { 4, 5, 8 };
        private static readonly int[] SystemFields = { 4, 5, 6, 7, 25, 26 };

        // Lays a record out as firmware does: each string field, at its offset in the formatted
        // area, holds the 1-based number of its string, or 0 when the field (null here) has none.
        private static byte[] Record(byte type, int length, int[] offsets, params string[] fields)
        {
            byte[] formatted = new byte[length];
            formatted[0] = type;
            formatted[1] = (byte)length;
            for (int i = 0, n = 0; i < fields.Length; i++) if (fields[i] != null) formatted[offsets[i]] = (byte)++n;
            return formatted.Concat(Encoding.ASCII.GetBytes(string.Join("\0", fields.Where(f => f != null)) + "\0\0")).ToArray();
        }

        private static void WriteTable(params string[] systemStrings) => WriteTable(27, systemStrings);

        private static void WriteTable(int systemLength, params string[] systemStrings)
        {
            byte[] records = Record(0, 18, BiosFields, "American Megatrends Inc.", "1.20", "05/12/2020")
                .Concat(Record(1, systemLength, SystemFields, systemStrings))
                .Concat(new byte[] { 127, 4, 0, 0, 0, 0 }).ToArray();
            byte[] table = new byte[] { 0, 2, 8, 0 }.Concat(BitConverter.GetBytes(records.Length)).Concat(records).ToArray();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\services\mssmbios\Data"))
            {
                key.SetValue("SMBiosData", table, RegistryValueKind.Binary);
            }
        }

        // Both readers, 003's (shared with 001) and 002's, read the table that WriteTable left.
        private static void AssertBothRead(string serialNumber, string family)
        {
            Assert.True(TortaLix.SMBiosReader.SMBiosRead());
            Assert.Equal(serialNumber, TortaLix.SMBiosReader.Type1.SerialNumber);
            Assert.Equal(family, TortaLix.SMBiosReader.Type1.Family);
            Assert.True(IxreLin.SMBiosReader.SMBiosRead());
            Assert.Equal(serialNumber, IxreLin.SMBiosReader.Type1.SerialNumber);
            Assert.Equal(family, IxreLin.SMBiosReader.Type1.Family);
        }

        [Fact]
        public void ReadsTheBiosVendorAndTheSystemFamily()
        {
            WriteTable("Maker", "Model X", "1.0", "SN-77", "SKU-1", "Notebook");

            AssertBothRead("SN-77", "Notebook");
            Assert.Equal("American Megatrends Inc.", TortaLix.SMBiosReader.Type0.BIOSVendor);
            Assert.Equal("American Megatrends Inc.", IxreLin.SMBiosReader.Type0.BIOSVendor);
        }

        [Fact]
        public void SystemStringsAreTakenByTheirNumbers()
        {
            // A blank serial and no SKU: the family is the fourth string.
            WriteTable("Maker", "Model X", "1.0", null, null, "Notebook");
            AssertBothRead("", "Notebook");

            // A version 2.0 record, 8 bytes long, has four strings and no SKU or family field.
            WriteTable(8, "Maker", "Model X", "1.0", "SN-77");
            AssertBothRead("SN-77", "");
        }

        [Fact]
        public void NoSMBiosKeyFailsAndLeavesTheFamilyEmpty()
        {
            WriteTable("Maker", "Model X", "1.0", "SN-77", "SKU-1", "Notebook");
            Assert.True(TortaLix.SMBiosReader.SMBiosRead() && IxreLin.SMBiosReader.SMBiosRead());
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\services\mssmbios");

            Assert.False(TortaLix.SMBiosReader.SMBiosRead());
            Assert.Equal("", TortaLix.SMBiosReader.Type1.Family);

            Assert.False(IxreLin.SMBiosReader.SMBiosRead());
            Assert.Equal("", IxreLin.SMBiosReader.Type1.Family);
        }
    }
}
