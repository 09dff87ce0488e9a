/*
 * Models a profile's trackers as read from server XML: each tracker's details, icon, sensor
 * readings and latest position. A CTracker is built from a tracker element and a map of icon names
 * to base64 images. Update then refreshes it from each current-position reply, replacing CurPos
 * and setting the values of its known trends by ID. LoadTrack fetches a range of history through
 * CProfile.inst().WebService on a worker thread and keeps it in Track, and CTime converts the
 * Unix-second times used throughout to and from DateTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

public class CTrackers
{
    readonly List<CTracker> m_Trackers;

    public CTrackers(List<CTracker> trackers)
    {
        m_Trackers = trackers;
    }

    public List<CTracker> GetTrackers()
    {
        return m_Trackers;
    }

    /// <summary>The tracker with this ID, or null.</summary>
    public CTracker GetTracker(int id)
    {
        return m_Trackers.Find(t => t.ID == id);
    }
}

/// <summary>The icon's image bytes and its name, which keys the image.</summary>
public class CIcon
{
    public byte[] buffer;
    public string url;
}

public class CTracker
{
    public int ID;
    public string Name;
    public string Comment;
    public string IMEI;
    public string Phone;
    public bool Enabled = true;
    public CGPSPoint CurPos = new CGPSPoint();
    public CTrack Track;

    readonly CIcon m_Icon;
    readonly List<CTrend> m_Trends;

    public CTracker(XElement e, Dictionary<string, string> icons)
    {
        // The id attribute is required: casting a missing attribute to int throws, while the
        // string fields below just become null.
        ID = (int)e.Attribute("id");
        Name = (string)e.Attribute("name");
        Comment = (string)e.Attribute("comment");
        IMEI = (string)e.Attribute("imei");
        Phone = (string)e.Attribute("phone");
        string icon = (string)e.Attribute("icon");
        // The icon name must be a key of icons or the indexer throws; the image is decoded from
        // base64 once here and handed out by every later GetIconBuffer call.
        m_Icon = new CIcon { url = icon, buffer = Convert.FromBase64String(icons[icon]) };
        m_Trends = e.Elements("trend").Select(t => new CTrend { ID = (int)t.Attribute("id"), Name = (string)t.Attribute("name"), Units = (string)t.Attribute("units"), Value = 0 }).ToList();
    }

    /// <summary>Takes the position and the trend values of a GetCurPos reply.</summary>
    public void Update(XElement pos)
    {
        // The whole point is replaced, so an attribute missing from this reply falls back to its
        // default instead of keeping the earlier value.
        CurPos = new CGPSPoint(pos);
        foreach (XElement value in pos.Elements("trend"))
        {
            // Values for trend IDs this tracker didn't declare are dropped, and trends missing
            // from the reply keep their last value.
            CTrend trend = m_Trends.Find(t => t.ID == (int)value.Attribute("id"));
            if (trend != null)
                trend.Value = (double)value.Attribute("value");
        }
    }

    public bool IsMoving()
    {
        // Speed defaults to 0 when a reply has none, so such a point counts as stopped.
        return CurPos.Speed > 0;
    }

    public CTrend GetTrend(string name)
    {
        return m_Trends.Find(t => t.Name == name);
    }

    public List<CTrend> GetTrends()
    {
        return m_Trends;
    }

    public CIcon GetIconBuffer()
    {
        return m_Icon;
    }

    /// <summary>Loads the points of [from, till) into Track; false when the server gives none.</summary>
    public Task<bool> LoadTrack(uint from, uint till)
    {
        // Runs on the thread pool because GetHistory blocks until the server answers. Track is
        // replaced only on success, so after an error reply the previous track stays.
        return Task.Run(() =>
        {
            XDocument history = CProfile.inst().WebService.GetHistory(ID, from, till);
            if (history.Root.Name == "error")
                return false;
            Track = new CTrack(history.Root.Elements("pos").Select(p => new CGPSPoint(p)).ToList());
            return true;
        });
    }
}

/// <summary>A tracker's sensor; its value is 0 until the tracker reports one.</summary>
public class CTrend
{
    public int ID;
    public string Name;
    public string Units;
    public double? Value;
}

public class CGPSPoint
{
    public double Lat;
    public double Lng;
    public double Alt;
    /// <summary>km/h</summary>
    public int Speed;
    /// <summary>Unix seconds</summary>
    public uint Time;
    public bool Online;

    public CGPSPoint()
    {
    }

    public CGPSPoint(XElement e)
    {
        Lat = (double)e.Attribute("lat");
        Lng = (double)e.Attribute("lng");
        Alt = (double?)e.Attribute("alt") ?? 0;
        Speed = (int?)e.Attribute("speed") ?? 0;
        Time = (uint?)e.Attribute("time") ?? 0;
        Online = (bool?)e.Attribute("online") ?? false;
    }

    /// <summary>A reported time and a real coordinate, not 0,0.</summary>
    public bool IsValid()
    {
        return Time != 0 && (Lat != 0 || Lng != 0);
    }
}

public static class CTime
{
    static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime GetTime(uint time)
    {
        // For example, 86400 gives the epoch plus one day, as a UTC time.
        return s_Epoch.AddSeconds(time);
    }

    public static uint GetTime(DateTime time)
    {
        // A value of unspecified kind, such as a picker's date, is taken as local time by
        // ToUniversalTime, so the result is the UTC instant of that local moment.
        return (uint)(time.ToUniversalTime() - s_Epoch).TotalSeconds;
    }
}
