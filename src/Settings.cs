using UnityEngine;

/// <summary>
/// The game's shared settings.
/// </summary>
public class Settings : MonoBehaviour
{
	public static Settings instance;

	public Material materialDefault;

	void Awake()
	{
		instance = this;
	}
}
