/*
 * Holds the pooled money objects and the waypoint lists that Npc reads through NpcManager's shared
 * instance when it builds its path or drops money. The lists are set in the Inspector and exposed
 * with public getters and setters.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcManager : MonoInstance<NpcManager>
{
    /// <summary>
    /// Money pickups are reused: an Npc activates the first inactive one at its own position.
    /// </summary>
    [SerializeField] private List<GameObject> m_moneyGObjList = new List<GameObject>();
    /// <summary>
    /// Each start list is read only at [0], the spawn or final point, and [1], the point next to
    /// it, so it needs at least two entries.
    /// </summary>
    [SerializeField] private List<Transform> m_startUpRightPointList = new List<Transform>();
    [SerializeField] private List<Transform> m_startDownRightPointList = new List<Transform>();
    /// <summary>
    /// The two road lists are paired by index, with entry i on one side matching entry i on the
    /// other.
    /// </summary>
    [SerializeField] private List<Transform> m_roadRightPointList = new List<Transform>();
    [SerializeField] private List<Transform> m_roadLeftPointList = new List<Transform>();
    [SerializeField] private List<Transform> m_startUpLeftPointList = new List<Transform>();
    [SerializeField] private List<Transform> m_startDownLeftPointList = new List<Transform>();

    public List<GameObject> MoneyGObjList { get { return m_moneyGObjList; } set { m_moneyGObjList = value; } }
    public List<Transform> StartUpRightPointList { get { return m_startUpRightPointList; } set { m_startUpRightPointList = value; } }
    public List<Transform> StartDownRightPointList { get { return m_startDownRightPointList; } set { m_startDownRightPointList = value; } }
    public List<Transform> RoadRightPointList { get { return m_roadRightPointList; } set { m_roadRightPointList = value; } }
    public List<Transform> RoadLeftPointList { get { return m_roadLeftPointList; } set { m_roadLeftPointList = value; } }
    public List<Transform> StartUpLeftPointList { get { return m_startUpLeftPointList; } set { m_startUpLeftPointList = value; } }
    public List<Transform> StartDownLeftPointList { get { return m_startDownLeftPointList; } set { m_startDownLeftPointList = value; } }
}
