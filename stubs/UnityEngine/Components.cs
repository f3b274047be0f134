// Stand-in for UnityEngine's rendering, audio, animation and 2D physics types: plain holders of their values
// (nothing is drawn, played or simulated). Animator states and Animation clips last a placeholder 1 s of game time.
// An AudioSource writes each sound it starts to the log, one line each: "[audio] clip name".
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		internal Sprite()
		{
		}
	}

	public class Texture : Object
	{
		internal Texture()
		{
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		public static Shader Find(string name)
		{
			// Any name returns a shader here, and the same instance is returned for the same name.
			// Unity's Shader.Find returns null when no shader of that name exists.
			if (!_shaders.TryGetValue(name, out var shader)) _shaders[name] = shader = new Shader { _name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		[SerializeField] private Shader _shader;
		[SerializeField] private Vector2 _mainTextureScale = Vector2.one;
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

		private Material()
		{
		}

		public Material(Shader shader)
		{
			_shader = shader;
			_name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			_name = source.name;
			_shader = source._shader;
			_mainTextureScale = source._mainTextureScale;
			foreach (var pair in source._offsets) _offsets[pair.Key] = pair.Value;
		}

		public Vector2 mainTextureScale
		{
			get { return _mainTextureScale; }
			set { _mainTextureScale = value; }
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			return _offsets.TryGetValue(propertyName, out var offset) ? offset : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 value)
		{
			_offsets[propertyName] = value;
		}
	}

	public class AudioClip : Object
	{
		[SerializeField] private float _length = 1f;

		internal AudioClip()
		{
		}

		public float length => _length;
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip _clip;
		[SerializeField] private bool _loop;
		[SerializeField] private float _volume = 1f;
		private bool _playing;
		private double _started;

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = value; }
		}

		// Playing until Stop, or until the clip's length has passed when not looping.
		public bool isPlaying => _playing && (_loop || _clip == null || Engine._time < _started + _clip.length);

		public void Play()
		{
			_playing = true;
			_started = Engine._time;
			if (_clip != null) Debug.Log("[audio] " + _clip.name);
		}

		public void Stop()
		{
			_playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) Debug.Log("[audio] " + clip.name);
		}
	}

	public class Camera : Behaviour
	{
		private const float OrthographicSize = 5f;

		// The first enabled camera tagged "MainCamera" in the loaded scenes.
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.AllObjects)
					if (go._tag == "MainCamera" && go._state)
						foreach (var c in go._components)
							if (c is Camera camera && camera._enabled) return camera;
				return null;
			}
		}

		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;

		// Orthographic: the screen's height spans 2 * 5 world units around the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var p = transform.position;
			return new Vector3(
				p.x + (position.x / pixelWidth * 2f - 1f) * OrthographicSize * aspect,
				p.y + (position.y / pixelHeight * 2f - 1f) * OrthographicSize,
				p.z + position.z);
		}
	}

	public class Canvas : Behaviour
	{
		/// <summary>
		/// Does nothing in this stub; Unity rebuilds the layout and geometry of all canvases at
		/// once.
		/// </summary>
		public static void ForceUpdateCanvases()
		{
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private Material _material;

		public Material material
		{
			get { return _material; }
			set { _material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite _sprite;
		[SerializeField] private Color _color = Color.white;

		public Sprite sprite
		{
			get { return _sprite; }
			set { _sprite = value; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	// Every state lasts 1 s: normalizedTime counts from the last trigger (or enable) in game time.
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
		private double _stateStart;

		internal override void EngineEnable()
		{
			_stateStart = Engine._time;
		}

		public bool isInitialized => isActiveAndEnabled;

		/// <summary>
		/// Any trigger name restarts the one-second state here, and the name is ignored. Unity
		/// changes state only along a transition in the controller that uses that trigger.
		/// </summary>
		public void SetTrigger(string name)
		{
			_stateStart = Engine._time;
		}

		public void SetInteger(string name, int value)
		{
			_integers[name] = value;
		}

		public bool IsInTransition(int layerIndex)
		{
			// Always false here, because no transitions exist; Unity reports true while a blend
			// between states is running.
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = (float)(Engine._time - _stateStart) };
		}
	}

	// Legacy animation: a clip "plays" for 1 s of game time.
	public class Animation : Behaviour
	{
		private string _clip;
		private double _started;

		public bool Play(string animation)
		{
			_clip = animation;
			_started = Engine._time;
			// Always returns true and starts timing here, whatever the name. Unity returns false
			// when there is no clip of that name to play.
			return true;
		}

		public bool IsPlaying(string name)
		{
			return _clip == name && Engine._time < _started + 1.0;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Clear()
		{
		}
	}

	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		// The object's world position (nothing is simulated).
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class Joint2D : Behaviour
	{
		[SerializeField] private Rigidbody2D _connectedBody;

		public Rigidbody2D connectedBody
		{
			get { return _connectedBody; }
			set { _connectedBody = value; }
		}
	}

	public class AnchoredJoint2D : Joint2D
	{
		[SerializeField] private Vector2 _anchor;
		[SerializeField] private Vector2 _connectedAnchor;

		public Vector2 anchor
		{
			get { return _anchor; }
			set { _anchor = value; }
		}

		public Vector2 connectedAnchor
		{
			get { return _connectedAnchor; }
			set { _connectedAnchor = value; }
		}
	}

	public class DistanceJoint2D : AnchoredJoint2D
	{
		[SerializeField] private float _distance = 1f;

		public float distance
		{
			get { return _distance; }
			set { _distance = value; }
		}
	}
}
