/*
 * Two enums: ways a match can finish, and match types from Regular to Drag.
 */
using UnityEngine;

public enum TypeFinishMatch2 {
	None,
	Fail,
	Complete,
	Quit,
    AppClose
}


public enum TypeMatch
{
    Regular,
    PowerUp,
    MergePowerUp,
    Drag
}
