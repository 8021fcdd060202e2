/// <summary>
/// A plain line, or a line that offers DialogueChoice answers.
/// </summary>
public enum DialogueType
{
    Normal,
    Choice
}
