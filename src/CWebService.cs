/*
 * Sends each server method as an HTTP GET, with the stored user and password as query parameters,
 * and parses the reply as XML. Every call blocks the calling thread until the reply arrives or the
 * 15-second timeout ends. Any failure, whether a network error, an HTTP error status or bad XML,
 * comes back as a document whose root is an error element holding the exception message. Callers
 * therefore test the root name instead of catching.
 */
using System;
using System.Net.Http;
using System.Xml.Linq;
using static System.FormattableString;

/// <summary>
/// Asks the tracking server over HTTP GET; a server that can't be reached answers as an error reply.
/// </summary>
public class CWebService : IWebService
{
    /// <summary>
    /// One client is shared by every instance and every call, so its connections are reused.
    /// </summary>
    static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

    string m_User = "";
    string m_Pwd = "";
    string m_Server = "";

    public void SetCredentials(string user, string pwd, string server)
    {
        m_User = user;
        m_Pwd = pwd;
        m_Server = server;
    }

    XDocument Get(string method, string parameters = "")
    {
        string server = m_Server.StartsWith("http://") || m_Server.StartsWith("https://") ? m_Server : "http://" + m_Server;
        string url = server.TrimEnd('/') + "/" + method + "?user=" + Uri.EscapeDataString(m_User) + "&pwd=" + Uri.EscapeDataString(m_Pwd) + parameters;
        try
        {
            return XDocument.Parse(s_Http.GetStringAsync(url).GetAwaiter().GetResult());
        }
        catch (Exception e)
        {
            return new XDocument(new XElement("error", e.Message));
        }
    }

    public XDocument GetServerInfo()
    {
        return Get("GetServerInfo");
    }

    public XDocument GetProfile()
    {
        return Get("GetProfile");
    }

    public XDocument GetCurPos()
    {
        return Get("GetCurPos");
    }

    public XDocument CreateTracker(string Name, string Comment, long ID, double lat, double lng, string flags)
    {
        // Invariant keeps the numbers culture-free, so a latitude of 1.5 is sent as 1.5 and never
        // as 1,5; the free-text values are URL-escaped separately.
        return Get("CreateTracker", "&name=" + Uri.EscapeDataString(Name) + "&comment=" + Uri.EscapeDataString(Comment) +
            Invariant($"&id={ID}&lat={lat}&lng={lng}&flags=") + Uri.EscapeDataString(flags));
    }

    public XDocument GetHistory(int TrackerID, uint from, uint till)
    {
        return Get("GetHistory", Invariant($"&tracker={TrackerID}&from={from}&till={till}"));
    }

    public XDocument GetCommonHistory(uint from, uint till)
    {
        return Get("GetCommonHistory", Invariant($"&from={from}&till={till}"));
    }

    public XDocument XMLReverseGeocode(CGPSPoint point)
    {
        return Get("XMLReverseGeocode", Invariant($"&lat={point.Lat}&lng={point.Lng}"));
    }
}
