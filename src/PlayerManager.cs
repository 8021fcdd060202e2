/*
 * Exposes the scene's Player through the shared MonoInstance singleton.
 */
using UnityEngine;

public class PlayerManager : MonoInstance<PlayerManager>
{
    [SerializeField] private Player m_player;

    public Player Player { get { return m_player; } }
}
