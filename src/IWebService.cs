/*
 * Declares a server client: SetCredentials takes user, password and server, and each other call
 * returns an XDocument.
 */
using System.Xml.Linq;

public interface IWebService
{
    void SetCredentials(string user, string pwd, string server);
    XDocument GetServerInfo();
    XDocument GetProfile();
    XDocument GetCurPos();
    XDocument CreateTracker(string Name, string Comment, long ID, double lat, double lng, string flags);
    /// <summary>
    /// History periods are given as unsigned from and till values.
    /// </summary>
    XDocument GetHistory(int TrackerID, uint from, uint till);
    XDocument GetCommonHistory(uint from, uint till);
    XDocument XMLReverseGeocode(CGPSPoint point);
}
