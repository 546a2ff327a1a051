/// <summary>
/// The SteamManager under the name SceneManager adds it by.
/// </summary>
public class SteamScript : SteamManager
{
}
