/*
 * Keeps its game object alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
