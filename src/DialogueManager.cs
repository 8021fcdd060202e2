/*
 * Shows a list of Dialogue entries in a panel one at a time and can type each line out letter by
 * letter. StartDialogueScene stores the list and the end callback, then plays entry 0. Each
 * NextDialogue call first finishes a line that is still being typed; otherwise it follows the
 * entry's NextIndex until that index leaves the list, which hides the panel and runs the callback.
 * m_targetDialogue keeps the full current line so EndTypeWriterDialogue can show it at any moment.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoInstance<DialogueManager>
{
	#region TYPEWRITER EFFECT VARIABLE
	[SerializeField] private float m_typeWriterPerSec = 5f;    
	private bool m_isTypeWriterDone = true;
	#endregion	
	[SerializeField] private Image m_imagePortraitUi;
	[SerializeField] private GameObject m_dialoguePanelGObj;
	[SerializeField] private TextMeshProUGUI m_dialogueTextUI;
	private List<Dialogue> m_dialogueList;
	private int m_dialogueIndex = 0;
	private string m_targetDialogue; // Target Dialogue to type out	
	[SerializeField] private bool m_typeWriterEffectOn;
	private IEnumerator m_typewriterCor; // Typewriter Co Routine
	private System.Action m_endCallback;

	public void StartDialogueScene(List<Dialogue> p_dialogueList, System.Action p_endCallback)
	{
		// A null or empty list is ignored, so the panel stays hidden and the callback is never
		// stored or run.
		if (p_dialogueList == null || p_dialogueList.Count <= 0)
		{
			return;
		}
		m_endCallback = p_endCallback;
		m_dialogueList = p_dialogueList;
		m_dialogueIndex = 0;
		m_dialoguePanelGObj.SetActive(true);
		PlayDialogue(m_dialogueList[m_dialogueIndex].DialogueString, m_dialogueList[m_dialogueIndex].PortraitSprite);
	}

	public void NextDialogue()
	{
		// While text is still typing, the first press only reveals the whole line; the next press
		// advances.
		if (!m_isTypeWriterDone)
		{
			EndTypeWriterDialogue();
			return;
		}
		m_dialogueIndex = m_dialogueList[m_dialogueIndex].NextIndex;
		if (m_dialogueIndex < m_dialogueList.Count && m_dialogueIndex >= 0)
		{
			PlayDialogue(m_dialogueList[m_dialogueIndex].DialogueString, m_dialogueList[m_dialogueIndex].PortraitSprite);
		}
		else
		{
			EndDialogueScene();
		}
	}

	private void EndDialogueScene()
	{
		m_dialogueIndex = 0;
		m_dialoguePanelGObj.SetActive(false);
		if (m_endCallback != null)
		{
			m_endCallback();
		}
	}

	public void PlayDialogue(string p_dialogueText, Sprite p_portraitSprite)
	{
		m_targetDialogue = p_dialogueText;
		m_dialogueTextUI.gameObject.SetActive(!string.IsNullOrEmpty(p_dialogueText));

		m_imagePortraitUi.sprite = p_portraitSprite;
		m_imagePortraitUi.enabled = (p_portraitSprite != null);

		if (m_typeWriterEffectOn)
		{
			StartTypeWriterDialogue(p_dialogueText);
		}
		else
		{
			EndTypeWriterDialogue();
		}
	}

	public virtual void EndDialogue()
	{
		m_dialogueTextUI.gameObject.SetActive(false);
		m_dialogueTextUI.text = string.Empty;

		m_imagePortraitUi.enabled = false;
	}

	#region TYPEWRITER EFFECT
	private void StartTypeWriterDialogue(string p_fullDialogueText)
	{
		m_isTypeWriterDone = false;
		m_dialogueTextUI.text = string.Empty;

		if (m_typewriterCor != null)
		{
			StopCoroutine(m_typewriterCor);
		}

		m_typewriterCor = TypewriterCor(m_dialogueTextUI, p_fullDialogueText);
		StartCoroutine(m_typewriterCor);
	}	
	
	private IEnumerator TypewriterCor(TextMeshProUGUI p_dialogueText, string p_fullDialogueText)
	{
		for (int i = 0; i <= p_fullDialogueText.Length; i++) // Uses i <= Dialogue.Length b/c need to include full string's length
		{
			// The part not yet typed stays in the text inside a color tag with zero alpha, so it
			// keeps its place while invisible. Example: at 5 per second, a 5-letter line takes 6
			// steps of 0.2 s, about 1.2 s, before EndTypeWriterDialogue runs.
			p_dialogueText.text = p_fullDialogueText.Substring(0, i) + "<color=#0000>" + p_fullDialogueText.Substring(i) + "</color>";
			yield return new WaitForSeconds(1f / m_typeWriterPerSec);
		}
		EndTypeWriterDialogue();
		yield return null;
	}
	
	public void EndTypeWriterDialogue()
	{
		if (m_typewriterCor != null)
		{
			StopCoroutine(m_typewriterCor);
		}
		m_dialogueTextUI.text = m_targetDialogue;
		m_isTypeWriterDone = true;
	}	
	#endregion	
}
