/*
 * Tracks a road tile that wears through three crack stages before breaking and can then be fixed
 * for score. Player calls SetRoadState on the targeted tile. Fixing passes the tile's row number
 * to the GameManager singleton as score.
 */
using UnityEngine;

public class RoadTile : MonoBehaviour
{
    [SerializeField] private int m_maxHealth = 3;
    [SerializeField] private SpriteRenderer m_roadCrackSpriteRend;
    [SerializeField] private Sprite m_roadCrackSprite1, m_roadCrackSprite2, m_roadCrackSprite3;

    private RoadStateType m_roadState = RoadStateType.Broken;
    private SpriteRenderer m_roadSpriteRend;
    private int m_curHealth;
    [SerializeField] private int m_rowNumber;

    public RoadStateType RoadState { get { return m_roadState; } set { m_roadState = value; } }
    public int RowNumber { get { return m_rowNumber; } }
    public int CurHealth { get { return m_curHealth; } set { m_curHealth = value; } }

    public void Awake()
    {
        m_curHealth = m_maxHealth;
        m_roadSpriteRend = GetComponent<SpriteRenderer>();
        // Each tile starts Fixed, whatever the field initializer says, with full health and its
        // crack overlay hidden.
        m_roadState = RoadStateType.Fixed;
        m_roadCrackSpriteRend.gameObject.SetActive(false);
    }

    public void SetRoadState(RoadStateType p_roadStateInteract)
    {
        // Fixing works only on a broken tile and is the only path that scores. Fixing a fixed tile
        // or breaking a broken one does nothing.
        if (p_roadStateInteract == RoadStateType.Fixed && m_roadState == RoadStateType.Broken)
        {
            m_roadState = p_roadStateInteract;
            m_roadCrackSpriteRend.gameObject.SetActive(false);
            MonoInstance<GameManager>.Instance.AddScore(m_rowNumber);
        }
        else if (p_roadStateInteract == RoadStateType.Broken && m_roadState == RoadStateType.Fixed)
        {
            // With the default health of 3, Break steps health 3 to 2 (first crack), 2 to 1
            // (second crack), and 1 to 0 (no sprite change). The fourth Break marks the tile
            // broken with the third crack and resets health to 3 for the next cycle.
            if (m_curHealth <= 0)
            {
                m_roadState = p_roadStateInteract;
                m_curHealth = 3;
                m_roadCrackSpriteRend.gameObject.SetActive(true);
                m_roadCrackSpriteRend.sprite = m_roadCrackSprite3;
            }
            else
            {
                m_curHealth -= 1;
                if (m_curHealth == 2)
                {
                    m_roadCrackSpriteRend.gameObject.SetActive(true);
                    m_roadCrackSpriteRend.sprite = m_roadCrackSprite1;
                }
                else if (m_curHealth == 1)
                {
                    m_roadCrackSpriteRend.gameObject.SetActive(true);
                    m_roadCrackSpriteRend.sprite = m_roadCrackSprite2;
                }
            }
        }
    }
}
