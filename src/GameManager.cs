/*
 * Runs one timed round. On wake it plays the first dialogue list through DialogueManager, and the
 * round starts only when that dialogue ends and calls StartGame. During the round, Update counts
 * the timer down, spawns pooled Npcs on separate timers and returns to MainMenu when time runs
 * out. Other objects change score and cash through calls.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoInstance<GameManager>
{
    [SerializeField] private GameObject m_timerCanvasGObj;
    [SerializeField] private GameObject m_scoreCanvasGObj;
    [SerializeField] private GameObject m_cashCanvasGObj;
    [SerializeField] private List<Npc> m_npcCitizen = new List<Npc>();
    [SerializeField] private List<Npc> m_npcOfficer = new List<Npc>();
    [SerializeField] private int m_scoreMultiplier = 2;
    private int m_scoreGift = 100;
    [SerializeField] private float m_maxGameTimer = 180f;
    private float m_curGameTimer = 180f;
    [SerializeField] private int m_maxCashLives = 3;
    private int m_curCashLives = 3;
    private float m_curCitizenTimer = 0f;
    private float m_curOfficerTimer = 0f;
    [SerializeField] private Npc m_npcSecretary;
    private float m_curSecretaryTimer = 0f;
    [SerializeField] private TextMeshProUGUI m_scoreUi;
    /// <summary>
    /// Npc sets this to 0 when the secretary finishes its path, and AddScore never doubles on row
    /// 0.
    /// </summary>
    private int m_secretaryRowNum = 0;
    private int m_score = 0;
    /// <summary>
    /// Stays true until StartGame runs; while it is set, Update skips timing and spawning.
    /// </summary>
    private bool m_cutsceneOn = true;
    [SerializeField] private TextMeshProUGUI m_gameTimerUi;
    [SerializeField] private TextMeshProUGUI m_cashUi;
    [SerializeField] private List<Dialogue> m_dialogueList1;
    [SerializeField] private List<Dialogue> m_dialogueList2;

    public int SecretaryRowNum { get { return m_secretaryRowNum; } set { m_secretaryRowNum = value; } }
    public bool CutsceneOn { get { return m_cutsceneOn; } set { m_cutsceneOn = value; } }

    protected override void Awake()
    {
        base.Awake();
        m_curGameTimer = m_maxGameTimer;
        m_curCashLives = m_maxCashLives;
        MonoInstance<DialogueManager>.Instance.StartDialogueScene(m_dialogueList1, StartGame);
    }

    private void Update()
    {
        if (m_cutsceneOn)
        {
            return;
        }

        if (m_curGameTimer > 0)
        {
            m_curGameTimer -= Time.deltaTime;
            m_gameTimerUi.text = m_curGameTimer.ToString("F0");

            SpawnNpc();
        }
        else
        { // Back to title screen
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void StartGame()
    {
        m_cutsceneOn = false;
        m_timerCanvasGObj.SetActive(true);
        m_scoreCanvasGObj.SetActive(true);
        m_cashCanvasGObj.SetActive(true);
    }

    public void AddScore(int p_roadTileRowNum)
    {
        // Doubling needs the tile's row to match the secretary's row, and both must be non-zero.
        // Example with the defaults: a tile gives 100 points, or 100 × 2 = 200 on the secretary's
        // row. The total is zero-padded to eight digits, as 00000300.
        bool isDoubleScore = (m_secretaryRowNum == p_roadTileRowNum && m_secretaryRowNum != 0 && p_roadTileRowNum != 0);
        m_score += m_scoreGift * ((isDoubleScore) ? m_scoreMultiplier : 1);
        m_scoreUi.text = m_score.ToString("00000000");
    }

    public void AddMoney()
    {
        if (m_curCashLives < m_maxCashLives)
        {
            m_curCashLives++;
            // 500 is passed as a row number, so this adds 100 points, or 200 only if
            // SecretaryRowNum is 500.
            AddScore(500);
        }
        m_cashUi.text = m_curCashLives.ToString();
    }

    public void DeductMoney()
    {
        if (m_curCashLives > 0)
        {
            m_curCashLives--;
        }
        if (m_curCashLives <= 0)
        {
            SceneManager.LoadScene("MainMenu");
        }
        m_cashUi.text = m_curCashLives.ToString();
    }

    private void SpawnNpc()
    {
        // Only spawn npc if curTimer is at most 140s
        if (m_curGameTimer <= 140f)
        {
            if (m_curCitizenTimer <= 0f)
            {
                if (m_curGameTimer <= 60f)
                {
                    // Random.Range with ints excludes its upper bound, so this waits 10 to 15 s in
                    // the last minute and 6 to 10 s before that.
                    m_curCitizenTimer = UnityEngine.Random.Range(10, 16);
                    // Reuses the first inactive citizen in the pool. When all are active, the
                    // timer is still reset and this spawn is skipped.
                    Npc tempNpc = m_npcCitizen.Where(n => n.gameObject.activeSelf == false).FirstOrDefault();
                    if (tempNpc != null)
                    {
                        tempNpc.EnableNpc();
                    }
                }
                else
                {
                    m_curCitizenTimer = UnityEngine.Random.Range(6, 11);
                    Npc tempNpc = m_npcCitizen.Where(n => n.gameObject.activeSelf == false).FirstOrDefault();
                    if (tempNpc != null)
                    {
                        tempNpc.EnableNpc();
                    }
                }
            }
            else
            {
                m_curCitizenTimer -= Time.deltaTime;
            }
        }

        // Only spawn npc if curTimer is at most 165s
        if (m_curGameTimer <= 165f)
        {
            if (m_curOfficerTimer <= 0f)
            {
                if (m_curGameTimer <= 60f)
                {
                    // Officers wait 7 to 14 s in the last minute and 3 to 9 s before it, and the
                    // first inactive one is taken, as with citizens.
                    m_curOfficerTimer = UnityEngine.Random.Range(7, 15);
                    Npc tempNpc = m_npcOfficer.Where(n => n.gameObject.activeSelf == false).FirstOrDefault();
                    if (tempNpc != null)
                    {
                        tempNpc.EnableNpc();
                    }
                }
                else
                {
                    m_curOfficerTimer = UnityEngine.Random.Range(3, 10);
                    Npc tempNpc = m_npcOfficer.Where(n => n.gameObject.activeSelf == false).FirstOrDefault();
                    if (tempNpc != null)
                    {
                        tempNpc.EnableNpc();
                    }
                }
            }
            else
            {
                m_curOfficerTimer -= Time.deltaTime;
            }
        }

        // Only spawn npc if curTimer is at most 175s
        if (m_curGameTimer <= 175f)
        {
            if (m_curSecretaryTimer <= 0f)
            {
                // The single secretary is enabled only if it is inactive; otherwise this 5 to 12 s
                // cycle passes without a spawn.
                m_curSecretaryTimer = UnityEngine.Random.Range(5, 13);
                if (!m_npcSecretary.gameObject.activeSelf)
                {
                    m_npcSecretary.EnableNpc();
                }
            }
            else
            {
                m_curSecretaryTimer -= Time.deltaTime;
            }
        }
    }
}
