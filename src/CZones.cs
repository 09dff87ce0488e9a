/*
 * Parses a profile's zones and map layers from server XML. A CZone keeps its outline as CGPSPoints
 * and its drawing options as name-value style pairs, which GetStyle reads with a fallback that the
 * caller supplies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class CZones
{
    readonly List<CZone> m_Zones;

    public CZones(List<CZone> zones)
    {
        m_Zones = zones;
    }

    public List<CZone> GetZones()
    {
        return m_Zones;
    }
}

public class CZone
{
    public int ID;
    public string Name;
    public string Comment;
    public bool Enabled;
    public List<CGPSPoint> Points;

    readonly Dictionary<string, string> m_Styles;

    public CZone(XElement e)
    {
        ID = (int)e.Attribute("id");
        Name = (string)e.Attribute("name");
        Comment = (string)e.Attribute("comment");
        // The enabled attribute is required: casting a missing attribute to bool throws.
        Enabled = (bool)e.Attribute("enabled");
        // Two styles with the same name make ToDictionary throw, so style names must be unique
        // within a zone.
        m_Styles = e.Elements("style").ToDictionary(s => (string)s.Attribute("name"), s => (string)s.Attribute("value"));
        Points = e.Elements("point").Select(p => new CGPSPoint(p)).ToList();
    }

    public string GetStyle(string name, string def)
    {
        return m_Styles.TryGetValue(name, out string value) ? value : def;
    }
}

public class CMapLayer
{
    public string Name;
    public bool IsBase;
    /// <summary>The tile URL template.</summary>
    public string Url;

    public CMapLayer(XElement e)
    {
        Name = (string)e.Attribute("name");
        IsBase = (bool)e.Attribute("base");
        Url = (string)e.Attribute("url");
    }
}
