using System.Threading.Tasks;
using System.Xml.Linq;

/// <summary>
/// Asks the tracking server for the address of a position.
/// </summary>
public class CGeocoder
{
    static readonly CGeocoder s_Inst = new CGeocoder();

    public static CGeocoder inst()
    {
        return s_Inst;
    }

    /// <summary>The address text, or "" when the server has none.</summary>
    public Task<string> XMLReverseGeocode(CGPSPoint p)
    {
        return Task.Run(() =>
        {
            XDocument reply = CProfile.inst().WebService.XMLReverseGeocode(p);
            return reply.Root.Name == "address" ? reply.Root.Value : "";
        });
    }
}
