/// <summary>
/// Something a director plays: a cutscene, a dialog, a gameplay or a boss fight. It reports its
/// end by sending callbackFunction to the object named callbackObject.
/// </summary>
public interface IAct
{
	void ResetState();
	void Pause();
	void Play(string callbackObject, string callbackFunction, bool fastForward = false);
	string GetName();
}
