/*
 * Drives a 2D character each frame. It reads axis input into a walk direction, moves the
 * rigidbody, collects overlapping objects tagged Money, and casts a horizontal ray to choose the
 * road tile in front. The chosen tile is stored in the RoadTileManager singleton. The Fix and
 * Break buttons act on that stored tile and then lock input for a short cooldown. Input is ignored
 * while controls are disabled or the GameManager reports a cutscene.
 */
using System.Linq;
using UnityEngine;

public class Player : MonoBehaviour
{
    private bool m_isControlsEnabled = true;
    private float m_stopControlsTempTimer = 0.3f;

    [SerializeField] private BoxCollider2D m_boxCol;
    [SerializeField] private Rigidbody2D m_rbody;
    [SerializeField] private SpriteRenderer m_playerSpriteRend;
    [SerializeField] private Animator m_anim;
    [SerializeField] private Vector2 m_startFaceDir = Vector2.left;

    private System.Collections.IEnumerator m_stopControlsCorTemp;
    private Vector2 m_walkInputDir, m_curFaceDir;
    [SerializeField] private float m_walkSpeed;
    private bool m_isWalking;

    [SerializeField] private Transform m_interactRayOrigin;
    [SerializeField] private float m_interactRayOriginOffsetX;
    [SerializeField] private float m_interactRayLength = 0.3f;
    [SerializeField] private LayerMask m_interactLayerMask;
    private Transform m_tileTarget;

    public float WalkSpeed { get { return m_walkSpeed; } }
    public Vector2 CurMoveDir { get { return m_rbody.velocity; } }
    public bool IsControlsEnabled { get { return m_isControlsEnabled; } set { m_isControlsEnabled = value; } }

    private void OnEnable()
    {
    }

    private void Awake()
    {
        UpdateFaceDirection(m_startFaceDir);
    }

    private void Update()
    {
        // Order matters: input reads the tile target that RoadInteraction chose on the previous
        // frame, since RoadInteraction runs last.
        CheckControlInput();

        Walk(m_walkInputDir);

        CheckCol();

        RoadInteraction();
    }

    private void CheckControlInput()
    {
        // While input is blocked, the direction is zeroed, so Walk neither moves nor flags
        // walking.
        if (!m_isControlsEnabled || MonoInstance<GameManager>.Instance.CutsceneOn)
        {
            m_walkInputDir = Vector2.zero;
            return;
        }

        m_walkInputDir.Set(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        // Caps the length at 1 so diagonals are not faster: (1,1) becomes about (0.707, 0.707).
        if (m_walkInputDir.magnitude > 1)
        {
            m_walkInputDir.Normalize();
        }

        if (Input.GetButtonDown("Fix"))
        {
            if (MonoInstance<RoadTileManager>.Instance.RoadTileTarget)
            {
                MonoInstance<RoadTileManager>.Instance.RoadTileTarget.SetRoadState(RoadStateType.Fixed);
            }
            StopControlInput();
        }
        if (Input.GetButtonDown("Break"))
        {
            if (MonoInstance<RoadTileManager>.Instance.RoadTileTarget)
            {
                MonoInstance<RoadTileManager>.Instance.RoadTileTarget.SetRoadState(RoadStateType.Broken);
            }
            StopControlInput();
        }
    }

    private void StopControlInput()
    {
        m_isControlsEnabled = false;
        // Cancelling the previous unlock makes each press restart the full window: presses at 0
        // and 0.2 seconds unlock at 0.5, not 0.3.
        if (m_stopControlsCorTemp != null) { StopCoroutine(m_stopControlsCorTemp); }
        m_stopControlsCorTemp = CustomTools.CTool.DelayActionCour(() => { m_isControlsEnabled = true; }, m_stopControlsTempTimer);
        StartCoroutine(m_stopControlsCorTemp);
    }

    private void CheckCol()
    {
        // The box is the collider's size scaled by its own local scale, centered on the player's
        // position.
        Collider2D[] cols = Physics2D.OverlapBoxAll(transform.position, Vector2.Scale(m_boxCol.transform.localScale, m_boxCol.size), m_boxCol.transform.rotation.z);
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].CompareTag("Money"))
            {
                // Deactivating the money stops it from overlapping on later frames, so each piece
                // adds money once.
                cols[i].gameObject.SetActive(false);
                MonoInstance<GameManager>.Instance.AddMoney();
            }
        }
    }

    private void Walk(Vector2 p_walkDir)
    {
        // Walks only at full input length. Because GetAxis ramps up, a partial stick or the first
        // frames of a key press (for example 0.5 on x) do not move the player. A normalized
        // diagonal falls short of 1 by a rounding step, so the comparison allows Vector2.kEpsilon.
        m_isWalking = p_walkDir != Vector2.zero && p_walkDir.magnitude >= 1 - Vector2.kEpsilon;

        SetAnimIsWalking(m_isWalking);

        if (!m_isWalking)
        {
            return;
        }

        if (m_isWalking)
        {
            UpdateFaceDirection(p_walkDir);
        }

        Vector2 walkPos = m_rbody.position + p_walkDir * m_walkSpeed * Time.deltaTime;
        m_rbody.MovePosition(walkPos);
    }

    private void StopWalk()
    {
        m_rbody.velocity = Vector2.zero;
    }

    private void UpdateFaceDirection(Vector2 p_walkDir)
    {
        // Only horizontal input changes facing. Purely vertical movement keeps the last side, and
        // m_curFaceDir.y is never set.
        if (p_walkDir.x != 0)
        {
            m_curFaceDir.x = p_walkDir.x > 0 ? 1 : -1;
            // Moves the ray origin to the facing side, m_interactRayOriginOffsetX out and 0.2 up
            // from the player.
            m_interactRayOrigin.position = transform.position + Vector3.right * (p_walkDir.x > 0 ? m_interactRayOriginOffsetX : -m_interactRayOriginOffsetX) + Vector3.up * 0.2f;
            m_playerSpriteRend.flipX = p_walkDir.x < 0;
        }
    }

    private void RoadInteraction()
    {
        Debug.DrawRay(m_interactRayOrigin.position, m_curFaceDir * m_interactRayLength, Color.green);
        // Only the x sign of the facing is used, so the cast is always horizontal.
        var hits = Physics2D.RaycastAll(m_interactRayOrigin.position, Vector3.right * m_curFaceDir.x, m_interactRayLength, m_interactLayerMask).ToList();

        if (m_tileTarget) { m_tileTarget = null; }
        for (int i = 0; i < hits.Count; i++)
        {
            if (m_tileTarget)
            {
                // Among several hits, the one nearest the ray's end point wins, and ties keep the
                // earlier one. With the end at x 1.3, a tile at 1.5 (0.2 away) beats one at 1.0
                // (0.3 away).
                float curTargetDist = Vector2.Distance(m_tileTarget.position, (Vector2)m_interactRayOrigin.position + m_curFaceDir * m_interactRayLength);
                float curHitDist = Vector2.Distance(hits[i].transform.position, (Vector2)m_interactRayOrigin.position + m_curFaceDir * m_interactRayLength);
                m_tileTarget = curTargetDist <= curHitDist ? m_tileTarget : hits[i].transform;
                continue;
            }
            m_tileTarget = hits[i].transform;
        }

        // A hit without a RoadTile component leaves the manager's target as it was. No hit clears
        // the target, which hides the highlight.
        if (m_tileTarget)
        {
            RoadTile roadTile = m_tileTarget.GetComponent<RoadTile>();
            if (roadTile)
            {
                MonoInstance<RoadTileManager>.Instance.RoadTileTarget = roadTile;
            }
        }
        else
        {
            MonoInstance<RoadTileManager>.Instance.RoadTileTarget = null;
        }
    }

    private void SetAnimIsWalking(bool p_isWalking)
    {
        if (m_anim)
        {
            m_anim.SetBool("IsWalking", p_isWalking);
        }
    }
}
