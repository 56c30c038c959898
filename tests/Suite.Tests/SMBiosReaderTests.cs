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

        private static byte[] Record(byte type, int length, params string[] strings)
        {
            byte[] formatted = new byte[length];
            formatted[0] = type;
            formatted[1] = (byte)length;
            for (int i = 0; i < strings.Length; i++) formatted[4 + i] = (byte)(i + 1);
            return formatted.Concat(Encoding.ASCII.GetBytes(string.Join("\0", strings) + "\0\0")).ToArray();
        }

        private static void WriteTable(params string[] systemStrings)
        {
            byte[] records = Record(0, 18, "American Megatrends Inc.", "1.20", "05/12/2020")
                .Concat(Record(1, 27, systemStrings))
                .Concat(new byte[] { 127, 4, 0, 0, 0, 0 }).ToArray();
            byte[] table = new byte[] { 0, 2, 8, 0 }.Concat(BitConverter.GetBytes(records.Length)).Concat(records).ToArray();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\services\mssmbios\Data"))
            {
                key.SetValue("SMBiosData", table, RegistryValueKind.Binary);
            }
        }

        [Fact]
        public void ReadsTheBiosVendorAndTheSystemFamily()
        {
            WriteTable("Maker", "Model X", "1.0", "SN-77", "SKU-1", "Notebook");

            Assert.True(TortaLix.SMBiosReader.SMBiosRead());
            Assert.Equal("American Megatrends Inc.", TortaLix.SMBiosReader.Type0.BIOSVendor);
            Assert.Equal("Notebook", TortaLix.SMBiosReader.Type1.Family);

            Assert.True(IxreLin.SMBiosReader.SMBiosRead());
            Assert.Equal("American Megatrends Inc.", IxreLin.SMBiosReader.Type0.BIOSVendor);
            Assert.Equal("Notebook", IxreLin.SMBiosReader.Type1.Family);
        }

        [Fact]
        public void SystemRecordCutShortFailsAndLeavesTheFamilyEmpty()
        {
            WriteTable("Maker", "Model X", "1.0", "SN-77", "SKU-1", "Notebook");
            Assert.True(TortaLix.SMBiosReader.SMBiosRead() && IxreLin.SMBiosReader.SMBiosRead());
            WriteTable("Maker", "Model X", "1.0");

            Assert.False(TortaLix.SMBiosReader.SMBiosRead());
            Assert.Equal("", TortaLix.SMBiosReader.Type1.Family);

            Assert.False(IxreLin.SMBiosReader.SMBiosRead());
            Assert.Equal("", IxreLin.SMBiosReader.Type1.Family);
        }
    }
}
