using UnityEngine;
using UnityEngine.UI;


public class VersionIndicator : MonoBehaviour 
{

	///<value>
	/// Индикатор Версии игры в главном меню
	///</value>
	public Text label;								// Ярлычок
	
	protected void Start()
	{
		if (label != null){
			var ta= Resources.Load <TextAsset> ("version"); // Грузим версию
			// Throws if the "version" text resource is missing; only the part after "1." comes
			// from the file.
			label.text = "ver. 1." + ta.text; 				// Записываем её в текст
		}
	}

}
