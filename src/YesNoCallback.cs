/// <summary>
/// Called with the player's answer to a yes/no dialog: true for yes.
/// </summary>
public delegate void YesNoCallback(bool yes);
