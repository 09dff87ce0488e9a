using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

/// <summary>
/// The logged-in user's trackers, zones and map layers, as the server's profile gives them.
/// </summary>
public class CProfile
{
    static readonly CProfile s_Inst = new CProfile();

    public static CProfile inst()
    {
        return s_Inst;
    }

    public IWebService WebService { get; } = new CWebService();
    public CTrackers Trackers { get; private set; } = new CTrackers(new List<CTracker>());
    public CZones Zones { get; private set; } = new CZones(new List<CZone>());
    public List<CMapLayer> MapLayers { get; private set; } = new List<CMapLayer>();

    Timer m_Poll;

    public void SetCredentials(string user, string pwd, string server)
    {
        WebService.SetCredentials(user, pwd, server);
    }

    /// <summary>
    /// Loads the profile and the current positions, then keeps the positions current every 5 s.
    /// False when the server refuses the login or can't be reached.
    /// </summary>
    public Task<bool> Reload()
    {
        return Task.Run(() =>
        {
            XDocument profile = WebService.GetProfile();
            if (profile.Root.Name == "error")
                return false;

            var icons = profile.Root.Elements("icon").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            Trackers = new CTrackers(profile.Root.Elements("tracker").Select(e => new CTracker(e, icons)).ToList());
            Zones = new CZones(profile.Root.Elements("zone").Select(e => new CZone(e)).ToList());
            MapLayers = profile.Root.Elements("layer").Select(e => new CMapLayer(e)).ToList();

            if (!UpdatePositions())
                return false;
            m_Poll?.Dispose();
            m_Poll = new Timer(_ => UpdatePositions(), null, 5000, 5000);
            return true;
        });
    }

    bool UpdatePositions()
    {
        XDocument positions = WebService.GetCurPos();
        if (positions.Root.Name == "error")
            return false;
        foreach (XElement pos in positions.Root.Elements("pos"))
            Trackers.GetTracker((int)pos.Attribute("tracker"))?.Update(pos);
        return true;
    }
}
