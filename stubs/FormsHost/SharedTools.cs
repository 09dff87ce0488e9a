// Stand-in for the phone: the device's settings store and locale, the settings kept in a text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FormsHost
{
    public class SharedTools : ISharedTools
    {
        readonly string m_Path;
        readonly Dictionary<string, string> m_Params = new Dictionary<string, string>();

        public SharedTools(string path)
        {
            m_Path = path;
            if (File.Exists(path))
                m_Params = File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        public void SetParam(string strName, string strValue)
        {
            lock (m_Params)
            {
                m_Params[strName] = strValue;
                File.WriteAllLines(m_Path, m_Params.Select(p => p.Key + "=" + p.Value));
            }
        }

        public string GetParam(string strName, string strDefValue)
        {
            lock (m_Params)
                return m_Params.TryGetValue(strName, out string value) ? value : strDefValue;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = ci;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = ci;
        }

        /// <summary>No caller in the app: the bytes are returned as they are.</summary>
        public byte[] ResizeImage(byte[] imageData, int maxSide)
        {
            return imageData;
        }
    }
}
