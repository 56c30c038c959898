namespace TortaLix
{
    public  class IdxAP
    {
        /// <summary>
        /// 软件的ProductName
        /// </summary>
        public  string szName;

        /// <summary>
        /// www.xml里对应的NoticeVersion节点，就是最低满足客户提醒更新的版本
        /// </summary>
        public string szMinVersion;
        /// <summary>
        /// 软件的OSVersion
        /// </summary>
        public string szOS;
        /// <summary>
        /// 软件的ThirdParty
        /// </summary>
        public string szIsThirdParty;
        public string szExe = "";
        public string szAPname = "";

    }
}
