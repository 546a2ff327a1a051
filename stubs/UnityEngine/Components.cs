// Stand-in for the Unity engine (the game's host, which can't be had here): the built-in
// components and assets the game uses. Nothing is rendered and no sound is heard: cameras convert
// between world and screen, colliders test points, audio sources report what they play.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>Orthographic only.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first active camera.</summary>
		public static Camera main
		{
			// Any active, enabled camera counts in this stub; Unity's Camera.main returns only a
			// camera tagged MainCamera.
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.isActiveAndEnabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Draws nothing in this stub, where Unity renders the camera's view into its target.
		/// </summary>
		public void Render()
		{
		}

		/// <summary>
		/// Uses only the camera's position and orthographicSize and ignores its rotation and
		/// viewport rect, which Unity applies.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				Screen.width * (0.5f + (position.x - eye.x) / (2f * orthographicSize * aspect)),
				Screen.height * (0.5f + (position.y - eye.y) / (2f * orthographicSize)),
				position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				eye.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				eye.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
				eye.z + position.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material = new Material();

		/// <summary>A copy has its own material.</summary>
		internal override void Cloned()
		{
			material = new Material(material);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		public bool OverlapPoint(Vector2 point)
		{
			// Ignores the object's rotation and scale, which Unity's OverlapPoint takes into
			// account.
			Vector2 center = (Vector2)transform.position + offset;
			return Mathf.Abs(point.x - center.x) <= size.x / 2f && Mathf.Abs(point.y - center.y) <= size.y / 2f;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		float level = 1f;
		bool playing;
		float startTime;

		public AudioClip clip;
		public bool loop;

		public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }

		/// <summary>A looping clip plays until stopped, any other for its length.</summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			if (clip != null)
			{
				Engine.sounds.Add((clip.name, volume));
			}
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			Engine.sounds.Add((clip.name, volume * volumeScale));
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name)
		{
			return state == name;
		}
	}

	public class Animator : Behaviour
	{
		string state = "";

		public void Play(string stateName)
		{
			state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state };
		}
	}

	public class AnimationState
	{
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					states[name] = state = new AnimationState();
				}
				return state;
			}
		}

		internal override void Cloned()
		{
			states = new Dictionary<string, AnimationState>();
		}
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	/// <summary>Holds no pixels: there is no renderer to read them from.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Bounds bounds { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
			return new Sprite { texture = texture, bounds = new Bounds(center, size) };
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
	}
}
