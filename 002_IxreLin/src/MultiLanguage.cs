/*
 * Picks a translation INI file from the system default LCID, then looks up UI strings in it.
 * IniInitial must run first, because it sets the static file path and language name that Translate
 * and GetCountryName read. The lookup tries the four-digit hex LCID, then its last two digits,
 * then English, against the Languages section of AsMultiLang.ini. A found name N maps to
 * LangFiles\N\N.ini.
 */
using System;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace IxreLin
{
    class MultiLanguage
    {
        const string _MainSection_ = "Languages";
        const string _Translations_ = "Translations";
        const string _DefaultLanguage_ = "English";

        /// <summary>
        /// Full path of the chosen language INI, read by every Translate call.
        /// </summary>
        static string m_LanguageFile;
        static string m_DefaultlanguageFile;

        public static int g_iLCID;
        public static string g_szLCID;
        public static string g_szCountryName;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("kernel32.dll")]
        public static extern int GetSystemDefaultLCID();

        public static void IniInitial()
        {
            string l_strFullAppDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string baseDir = l_strFullAppDir + @"\LangFiles";
            string multiLangFile = baseDir + @"\AsMultiLang.ini";

            m_DefaultlanguageFile = baseDir + @"\English\English.ini";

            try{
                g_iLCID = GetSystemDefaultLCID();
                // Worked example: LCID 0x0409 becomes "409", which is padded to "0409", and
                // keyName is then "09".
                g_szLCID = Convert.ToString(g_iLCID, 16);

                if (g_szLCID.Length < 4)
                    g_szLCID = "0" + g_szLCID;

                // The two-digit key is the third and fourth hex digits of the padded LCID.
                string keyName = g_szLCID.Substring(2, 2);
                StringBuilder sb = new StringBuilder(255);

                // Check whether the string LCID (4 digits) is in the MultiLangFile
                if (GetPrivateProfileString(_MainSection_, g_szLCID, "", sb, 255, multiLangFile) != 0)
                {
                    // The string LCID has a internal string name in _MainSection_
                    // Pickup the result from sb
                    m_LanguageFile = baseDir + @"\" + sb + @"\" + sb + ".ini";
                    g_szCountryName = sb.ToString();
                }
                // Not found, trying the 2 digit
                else if (GetPrivateProfileString(_MainSection_, keyName, "", sb, 255, multiLangFile) != 0)
                {
                    // The last 2-digit language string has a internal string name in _MainSection_
                    // Pickup the result from sb
                    m_LanguageFile = baseDir + @"\" + sb + @"\" + sb + ".ini";
                    g_szCountryName = sb.ToString();
                }
                else
                {
                    // Not found, set English as default
                    m_LanguageFile = m_DefaultlanguageFile;
                    g_szCountryName = _DefaultLanguage_;
                }

                // A language listed in AsMultiLang.ini whose INI file is absent still falls back
                // to English.
                if (!File.Exists(m_LanguageFile))
                {
                    m_LanguageFile = m_DefaultlanguageFile;
                    g_szCountryName = _DefaultLanguage_;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The input string is both the key and the default, so a string with no entry in the
        /// Translations section comes back unchanged. Values longer than 1023 characters are cut to
        /// fit the buffer.
        /// </summary>
        public static string Translate(string szString)
        {
            StringBuilder sb = new StringBuilder(1024);
            GetPrivateProfileString(_Translations_, szString, szString, sb, 1024, m_LanguageFile);
            return sb.ToString();
        }

        public static string GetCountryName()
        {
            return g_szCountryName;
        }
    }
}
