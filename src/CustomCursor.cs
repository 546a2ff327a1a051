/*
 * Swaps the mouse cursor image. The state and the interactive flag are static, so setters work
 * without an instance and reapply through the last awakened one.
 */
using UnityEngine;

/// <summary>
/// The mouse cursor: the image shown follows the state and whether the pointer is over something
/// interactive.
/// </summary>
public class CustomCursor : MonoBehaviour
{
	public enum CursorState
	{
		Usual,
		Uninteractive
	}

	public Texture2D textureUsual;
	public Texture2D textureInteractive;
	public Texture2D textureUninteractive;
	public Vector2 hotspot;

	static CustomCursor instance;
	static CursorState state;
	static bool isInteractive;

	void Awake()
	{
		instance = this;
		Show();
	}

	public static void SetState(CursorState value)
	{
		state = value;
		Show();
	}

	public static CursorState GetState()
	{
		return state;
	}

	public static void SetIsInteractiveStatic(bool value)
	{
		isInteractive = value;
		Show();
	}

	static void Show()
	{
		// Before any Awake, setters only record their value, and Awake shows it later.
		if (instance != null)
		{
			// Uninteractive wins: with isInteractive true it still shows textureUninteractive.
			Texture2D texture = (state == CursorState.Uninteractive) ? instance.textureUninteractive
				: (isInteractive ? instance.textureInteractive : instance.textureUsual);
			Cursor.SetCursor(texture, instance.hotspot, CursorMode.Auto);
		}
	}
}
