/*
 * Moves one pooled character along a randomly built path across the road and reacts to the road
 * tiles it touches. EnableNpc activates it and fills m_pathPointList with five waypoints from
 * NpcManager. Update walks them in order and deactivates the Npc at the last one so GameManager
 * can reuse it. On tile hits, officers pause and cost cash, citizens may drop money and the
 * secretary reports its row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CustomTools;
using DG.Tweening;
using UnityEngine;

public class Npc : MonoBehaviour
{
    [SerializeField] private SpriteRenderer m_npcplayerSpriteRend;
    [SerializeField] private NpcType m_npcType = NpcType.Officer;
    [SerializeField] private float m_moveSpeed = 1f;
    private bool m_isMoving = true;
    [SerializeField] private Animator m_anim;
    private float m_stopMovingTempTimer = 1f;
    private IEnumerator m_stopMovingCorTemp;
    private bool m_isMovingRight;
    private int m_pathIndex = 0;
    private int m_rowNumber = 0;
    private List<Transform> m_pathPointList = new List<Transform>();

    private void OnTriggerEnter2D(Collider2D p_collision)
    {
        if (p_collision.tag == "Road")
        {
            RoadTile tempRoadTile = p_collision.GetComponent<RoadTile>();
            if (tempRoadTile)
            {
                // Officers react to broken tiles and to fixed tiles with CurHealth below 3; other
                // types pass these tiles without effect here.
                if (tempRoadTile.RoadState == RoadStateType.Broken || 
                (tempRoadTile.RoadState == RoadStateType.Fixed && tempRoadTile.CurHealth < 3))
                {
                    if (m_npcType == NpcType.Officer)
                    {
                        m_isMoving = false;
                        m_anim.SetBool("IsWalking", m_isMoving);
                        // Any pending resume is stopped first, so touching a second bad tile
                        // restarts the full pause instead of letting the earlier delay end it
                        // early.
                        if (m_stopMovingCorTemp != null)
                        {
                            StopCoroutine(m_stopMovingCorTemp);
                        }
                        m_stopMovingCorTemp = CTool.DelayActionCour(() =>
                        {
                            m_isMoving = true;
                            m_anim.SetBool("IsWalking", m_isMoving);
                        }, m_stopMovingTempTimer);
                        StartCoroutine(m_stopMovingCorTemp);
                        // One cash is lost for each qualifying tile entered, which can send the
                        // game back to MainMenu.
                        MonoInstance<GameManager>.Instance.DeductMoney();
                    }
                }

                if (tempRoadTile.RoadState == RoadStateType.Broken && m_npcType == NpcType.Citizen && 10.RandomBool())
                {
                    // Money comes from a pool in NpcManager; if every money object is active,
                    // nothing drops.
                    GameObject tempMoneyGObj = MonoInstance<NpcManager>.Instance.MoneyGObjList.Where(m => m.activeSelf == false).FirstOrDefault();
                    if (tempMoneyGObj)
                    {
                        tempMoneyGObj.transform.position = this.transform.position;
                        tempMoneyGObj.SetActive(true);
                    }
                }

                if (m_npcType == NpcType.Secretary)
                {
                    // The row is replaced on every road tile the secretary enters, so GameManager
                    // holds the latest one until the path ends and resets it to 0.
                    m_rowNumber = tempRoadTile.RowNumber;
                    MonoInstance<GameManager>.Instance.SecretaryRowNum = m_rowNumber;
                }
            }
        }
    }

    public void EnableNpc()
    {
        this.gameObject.SetActive(true);
        m_anim.SetBool("IsWalking", m_isMoving);
        // The list is rebuilt on each enable, so a reused Npc never keeps its previous route.
        m_pathPointList.Clear();

        // RandomBool picks the direction, and the sprite is flipped when moving right.
        m_isMovingRight = 50.RandomBool();
        m_npcplayerSpriteRend.flipX = m_isMovingRight;

        if (m_isMovingRight)
        {
            if (50.RandomBool())
            {
                this.transform.position = MonoInstance<NpcManager>.Instance.StartUpRightPointList[0].position;
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartUpRightPointList[1]);
            }
            else
            {
                this.transform.position = MonoInstance<NpcManager>.Instance.StartDownRightPointList[0].position;
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartDownRightPointList[1]);
            }

            // One random index is used for both road lists, so the crossing goes from a point on
            // one side to its partner on the other. RoadLeftPointList needs at least as many
            // entries as RoadRightPointList.
            int tempRandomPointIndex = MonoInstance<NpcManager>.Instance.RoadRightPointList.GetRandomIndex();
            m_pathPointList.Add(MonoInstance<NpcManager>.Instance.RoadRightPointList[tempRandomPointIndex]);
            m_pathPointList.Add(MonoInstance<NpcManager>.Instance.RoadLeftPointList[tempRandomPointIndex]);

            // The exit uses [1] and then [0] of an upper or lower list on the far side, the
            // reverse of how a start list is entered.
            if (50.RandomBool())
            {
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartUpLeftPointList[1]);
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartUpLeftPointList[0]);
            }
            else
            {
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartDownLeftPointList[1]);
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartDownLeftPointList[0]);
            }
        }
        else
        {
            if (50.RandomBool())
            {
                this.transform.position = MonoInstance<NpcManager>.Instance.StartUpLeftPointList[0].position;
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartUpLeftPointList[1]);
            }
            else
            {
                this.transform.position = MonoInstance<NpcManager>.Instance.StartDownLeftPointList[0].position;
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartDownLeftPointList[1]);
            }

            int tempRandomPointIndex = MonoInstance<NpcManager>.Instance.RoadLeftPointList.GetRandomIndex();
            m_pathPointList.Add(MonoInstance<NpcManager>.Instance.RoadLeftPointList[tempRandomPointIndex]);
            m_pathPointList.Add(MonoInstance<NpcManager>.Instance.RoadRightPointList[tempRandomPointIndex]);

            if (50.RandomBool())
            {
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartUpRightPointList[1]);
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartUpRightPointList[0]);
            }
            else
            {
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartDownRightPointList[1]);
                m_pathPointList.Add(MonoInstance<NpcManager>.Instance.StartDownRightPointList[0]);
            }
        }
    }

    private void Update()
    {
        if (!m_isMoving)
        {
            return;
        }

        this.transform.position = Vector3.MoveTowards(this.transform.position, m_pathPointList[m_pathIndex].position, m_moveSpeed * Time.deltaTime);
        // MoveTowards lands exactly on the target once it is within one step, so a distance of
        // exactly 0 is reached.
        if (Vector3.Distance(this.transform.position, m_pathPointList[m_pathIndex].position) == 0)
        {
            m_pathIndex++;

            // Example: with 5 waypoints, reaching the last one makes m_pathIndex 5, and since 4 <
            // 5 the walk ends.
            if ((m_pathPointList.Count - 1) < m_pathIndex)
            {
                this.gameObject.SetActive(false);
                m_pathIndex = 0;

                // Row 0 tells GameManager the secretary is gone, so AddScore stops doubling.
                if (m_npcType == NpcType.Secretary)
                {
                    m_rowNumber = 0;
                    MonoInstance<GameManager>.Instance.SecretaryRowNum = m_rowNumber;
                }
            }
        }
    }
}
