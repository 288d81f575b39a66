/// <summary>
/// Called when the player carries on from a dialog (its goto or continue button).
/// </summary>
public delegate void ContinueCallback();
