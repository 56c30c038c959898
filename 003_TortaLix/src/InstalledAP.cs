using Microsoft.Win32;

namespace TortaLix
{
    public class InstalledAP
    {
        /// <summary>
        /// 获取系统软件已安装APP的DisplayName
        /// </summary>
        public string szDisplayName;
        /// <summary>
        /// 获取系统软件已安装APP的DisplayVersion
        /// </summary>
        public string szDisplayVersion;
    }
}
