/*
 * Declares platform services for named string settings with defaults, the current culture, and
 * resizing image byte arrays.
 */
using System.Globalization;

#region Interface for all platforms
public interface ISharedTools
{
    void SetParam(string strName, string strValue);
    string GetParam(string strName, string strDefValue);
    CultureInfo GetCurrentCultureInfo();
    void SetLocale(CultureInfo ci);
    byte[] ResizeImage(byte[] imageData, int maxSide);
}
#endregion
