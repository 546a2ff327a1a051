using UnityEngine;

/// <summary>
/// The level's goal panel; the pause button blocks it, and a cutscene hides it.
/// </summary>
public class Goal : MonoBehaviour
{
	bool isBlock;

	public void SetBlock(bool value)
	{
		isBlock = value;
	}

	public bool IsBlock()
	{
		return isBlock;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
