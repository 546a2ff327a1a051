using UnityEngine;

public class SceneManager : MonoBehaviour {
	public static SceneManager instance;
	public static string ReceiverHolderName { get { return "Curtain Loading"; }}
	public int fastForwardToAct = 0;
	
	#region Prefabs
	public GameObject frameReceiver;
	#endregion
	// The frame captured for the last load, freed when the next one replaces it.
	Sprite loadingSprite;
	
	public void LoadScene(int index, int act = -1) {
		SetLoadingScreen();
		fastForwardToAct = act;
		// Temporarily jam the scene number because this is better than re-indexing everything
		Application.LoadLevel(index + 1);
	}
	public void LoadScene(string name, int act = -1) {
		SetLoadingScreen();
		fastForwardToAct = act;
		Application.LoadLevel(name);
	}
	//image must be not transparent
	public void SetLoadingScreen() {
		// Create the RenderTexture
		int width = Screen.width;
		int height = Screen.height;
		RenderTexture rt = new RenderTexture(width, height, 24);
		
		// Render everything to this texture
		Camera cam = Camera.main;
		cam.targetTexture = rt;
		Texture2D image = new Texture2D(width, height, TextureFormat.RGB24, false);
		cam.Render();
		
		// Set up so that we can read pixels from previous render
		RenderTexture.active = rt;
		// ReadPixels copies from RenderTexture.active, so the camera must render into rt before
		// this.
		image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		image.Apply();
		
		// Tidy up
		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		
		// Load us a frame, but only if we need to
		GameObject obj = GameObject.Find(ReceiverHolderName);
		// The curtain survives level loads, so later calls reuse it instead of stacking another
		// full-screen copy.
		if(null == obj) {
			obj = Instantiate(frameReceiver) as GameObject;
			obj.name = ReceiverHolderName;
			DontDestroyOnLoad(obj);
		}
		
		// Find the background
		UnityEngine.UI.Image imageComponent = obj.GetComponentInChildren<UnityEngine.UI.Image>();
		if(imageComponent != null) {
			imageComponent.enabled = true;
			// White leaves the captured frame untinted.
			imageComponent.color = Color.white;
			if(loadingSprite != null) {
				Destroy(loadingSprite.texture);
				Destroy(loadingSprite);
			}
			imageComponent.sprite = loadingSprite = Sprite.Create(image, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 40.0f);
		}
	}
	public void HideLoadingScreen(bool immediately = false) {
		GameObject obj = GameObject.Find(ReceiverHolderName);
		// Immediate hiding only disables the image; the holder object is kept for the next load.
		if(null != obj && immediately) {
			UnityEngine.UI.Image imageComponent = obj.GetComponentInChildren<UnityEngine.UI.Image>();
			if(imageComponent != null) {
				imageComponent.enabled = false;
			}
		} else if(null != obj) {
			StandardAnimations.DoVanishingUI(obj, 0.25f);
		}
	}
	
	protected void Awake() {
		if(null == instance) {
			instance = this;
			DontDestroyOnLoad(instance);
		} else {
			// Only this duplicate component is removed; its GameObject stays, so the first
			// instance remains the single persistent one.
			Destroy(this);
		}
	}
	protected void Start() {
		gameObject.AddComponent<SteamScript>();
	}
}
