/*
 * Shows hints through a serialized HintTrigger: each private method sets a rich-text message, then
 * spawns a medium dialog hint.
 */
using UnityEngine;

public class ImageErrorListener : MonoBehaviour
{
	[SerializeField] HintTrigger _hint;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}
	
	private void ShowNeedMorePoints()
	{
		// The size and sprite rich-text tags need a text component that parses them.
		_hint.SetData("<size=32>Not enough pencils!\n Win levels to earn <sprite=4></size>");
		_hint.SpawnHint(true, 4f, 65f, HintType.DialogMedium, true, true);
	}
	
	private void ShowCompleteMoreLevels()
	{
		_hint.SetData("<size=32>Win levels to \nopen pictures</size>");
		_hint.SpawnHint(false, 2.5f, 65f, HintType.DialogMedium, true, true);
	}
}
