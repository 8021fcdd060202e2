/*
 * Holds the road tile the player currently targets, which Player sets each frame, and keeps a
 * highlight object on it.
 */
using UnityEngine;

public class RoadTileManager : MonoInstance<RoadTileManager>
{
    [SerializeField] private GameObject m_targetHighlight;
    private RoadTile m_roadTileTarget;

    public RoadTile RoadTileTarget { get { return m_roadTileTarget; } set { m_roadTileTarget = value; } }

    private void Update()
    {
        if (m_roadTileTarget)
        {
            // The highlight follows the tile every frame while a target is set; clearing the
            // target hides it.
            m_targetHighlight.transform.position = m_roadTileTarget.transform.position;
            m_targetHighlight.SetActive(true);
        }
        else
        {
            m_targetHighlight.SetActive(false);
        }
    }
}
