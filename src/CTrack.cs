using System;
using System.Collections.Generic;

public class CInterval
{
    public List<CGPSPoint> m_Points = new List<CGPSPoint>();
}

/// <summary>A run of moving points with the point the move starts from.</summary>
public class CMoveInterval : CInterval
{
}

/// <summary>A run of points standing still.</summary>
public class CParkInterval : CInterval
{
    public CGPSPoint GetPos()
    {
        return m_Points[0];
    }
}

public class CTrackStat
{
    /// <summary>metres</summary>
    public double m_fLength;
    /// <summary>seconds</summary>
    public int m_iMoveTime;
    /// <summary>seconds</summary>
    public int m_iParkTime;
    /// <summary>km/h over the moving time</summary>
    public double m_fAvgSpeed;
    public int m_MaxSpeed;
}

/// <summary>
/// A history split into move and park intervals. A step between two points is moving when
/// the later point's speed is above 0.
/// </summary>
public class CTrack
{
    public List<CInterval> m_Intervals = new List<CInterval>();

    readonly List<CGPSPoint> m_Points;

    public CTrack(List<CGPSPoint> points)
    {
        m_Points = points;
        CInterval interval = null;
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].Speed > 0 && !(interval is CMoveInterval))
            {
                interval = new CMoveInterval();
                if (i > 0)
                    interval.m_Points.Add(points[i - 1]);
                m_Intervals.Add(interval);
            }
            else if (points[i].Speed == 0 && !(interval is CParkInterval))
            {
                interval = new CParkInterval();
                m_Intervals.Add(interval);
            }
            interval.m_Points.Add(points[i]);
        }
    }

    public CTrackStat GetStat()
    {
        return GetStat(0, uint.MaxValue);
    }

    /// <summary>
    /// The stat of the parts of the steps that lie in [from, till): a step's time clipped at from
    /// and till, a moving step's length in the same proportion; a step of no time counts whole
    /// when its point lies in the range.
    /// </summary>
    public CTrackStat GetStat(uint from, uint till)
    {
        var stat = new CTrackStat();
        for (int i = 1; i < m_Points.Count; i++)
        {
            CGPSPoint a = m_Points[i - 1], b = m_Points[i];
            uint span = b.Time - a.Time, start = Math.Max(a.Time, from), end = Math.Min(b.Time, till);
            if (span > 0 ? start >= end : b.Time < from || b.Time >= till)
                continue;
            int time = (int)(end - start);
            if (b.Speed > 0)
            {
                stat.m_iMoveTime += time;
                stat.m_fLength += span > 0 ? Distance(a, b) * time / span : Distance(a, b);
                stat.m_MaxSpeed = Math.Max(stat.m_MaxSpeed, b.Speed);
            }
            else
                stat.m_iParkTime += time;
        }
        if (stat.m_iMoveTime > 0)
            stat.m_fAvgSpeed = stat.m_fLength / 1000 / (stat.m_iMoveTime / 3600.0);
        return stat;
    }

    /// <summary>The great-circle distance in metres.</summary>
    static double Distance(CGPSPoint a, CGPSPoint b)
    {
        double rad = Math.PI / 180;
        double h = Math.Pow(Math.Sin((b.Lat - a.Lat) * rad / 2), 2) +
            Math.Cos(a.Lat * rad) * Math.Cos(b.Lat * rad) * Math.Pow(Math.Sin((b.Lng - a.Lng) * rad / 2), 2);
        return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
    }
}
