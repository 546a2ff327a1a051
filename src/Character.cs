using UnityEngine;

/// <summary>
/// A character in the scene; a Say stage sent to it prints the line in the speech bubble at its
/// position.
/// </summary>
public class Character : MonoBehaviour
{
	public virtual void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void Say(EventArgs args)
	{
		Bubble.instance.Print(args.TextID, transform.position);
	}
}
