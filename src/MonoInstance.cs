using UnityEngine;

/// <summary>
/// Base of the managers: other scripts reach the one in the scene through
/// MonoInstance&lt;T&gt;.Instance. Before T's own Awake has run, Instance finds it in the scene, so
/// another script's Awake can already use it.
/// </summary>
public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T>
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType<T>();
            }
            return m_instance;
        }
    }

    protected virtual void Awake()
    {
        m_instance = (T)this;
    }
}
