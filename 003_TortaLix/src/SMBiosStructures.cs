/*
 * Managed layouts for SMBIOS structure types 0 (BIOS information) and 1 (system information),
 * marshaled sequentially as ANSI text with 4-byte packing. Each string is an inline fixed-size
 * character field, so the unmanaged buffer must match this field order and these sizes.
 */
using System;
using System.Runtime.InteropServices;


namespace TortaLix
{
    // Data source : http://www.dmtf.org/sites/default/files/standards/documents/DSP0134_3.0.0.pdf

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct SMBIOS_Type_0
    {
        /// <summary>
        /// A ByValTStr field of SizeConst 64 holds at most 63 characters plus the terminator;
        /// longer text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string BIOSVendor;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string BIOSVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string BIOSReleaseDate;

        public Byte ROMSize;
    } //SMbios_Type_0

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct SMBIOS_Type_1
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Manufacturer;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ProductName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Version;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string SerialNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string SKUNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Family;

        public Byte UUID;
    } //SMbios_Type_1

}
