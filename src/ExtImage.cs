using Xamarin.Forms;

namespace ZalmeLia
{
    /// <summary>
    /// An image whose source is replaced only when the caller's key for it changes.
    /// </summary>
    public class ExtImage : Image
    {
        string m_Key;

        public void SetSource(ImageSource source, string key)
        {
            if (key == m_Key)
                return;
            m_Key = key;
            Source = source;
        }
    }
}
