/*
 * Advances the shared DialogueManager whenever the "Fix" button is pressed.
 */
using UnityEngine;

public class DialogueNext : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetButtonDown("Fix"))
        {
            MonoInstance<DialogueManager>.Instance.NextDialogue();
        }
    }
}
