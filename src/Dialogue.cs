/*
 * Serializable dialogue data. Each Dialogue holds a portrait, a type, its text and the index of
 * the entry to show next, and DialogueManager follows that index to move through a list.
 * DialogueChoice pairs a choice label with a target index of its own.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogueChoice
{
    [SerializeField] private string m_choiceText;
    [SerializeField] private int m_nextIndex;

    public string ChoiceText { get { return m_choiceText; } }
    public int NextIndex { get { return m_nextIndex; } }
}

[System.Serializable]
public class Dialogue
{
    [SerializeField] private Sprite m_portraitSprite;
    [SerializeField] private DialogueType m_dialogueType;
    [SerializeField] private string m_dialogueString;
    /// <summary>
    /// This is an index into the same list, and any value outside 0 to Count-1 ends the scene.
    /// </summary>
    [SerializeField] private int m_nextIndex;
    [SerializeField] private List<DialogueChoice> m_dialogueChoice;

    public DialogueType DialogueType { get { return m_dialogueType; } }
    public string DialogueString { get { return m_dialogueString; } }
    public int NextIndex { get { return m_nextIndex; } }
    public List<DialogueChoice> DialogueChoice { get { return m_dialogueChoice; } }
    public Sprite PortraitSprite { get { return m_portraitSprite; } }
}
