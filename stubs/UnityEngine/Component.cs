// Stand-in for the Unity engine (UnityEngine): components, transforms and the plain parts that keep state.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool isenabled = true;
		public bool enabled
		{
			get { return isenabled; }
			set
			{
				if (isenabled == value) return;
				isenabled = value;
				if (this is MonoBehaviour mb && Engine.playing && gameObject.inscene && gameObject.activeself && mb.awoken)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	// World position is the parent's world position plus the local one: no rotation or scale.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }

		// A name or a path of names ("shui/start"), inactive children too.
		public Transform FindChild(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found.children.Find(t => t.gameObject.name == part && !t.destroyed);
				if (found == null) return null;
			}
			return found;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	// No sound device: it only keeps whether it plays.
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		internal float begin;
		public string name;
		public float speed = 1f;
		public float length = 1f;
		public WrapMode wrapMode;
		public float time { get { return (Time.time - begin) * speed; } set { begin = Time.time - value / (speed == 0 ? 1f : speed); } }
	}

	// Keeps which clip plays and since when; a clip that is not looped ends after its length.
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;
		string queued;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = states.Find(s => s.name == name);
				if (state == null) { state = new AnimationState { name = name }; states.Add(state); }
				return state;
			}
		}

		internal string Current { get { Settle(); return playing == null ? null : playing.name; } }

		void Settle()
		{
			if (playing == null || playing.wrapMode == WrapMode.Loop || playing.time < playing.length) return;
			if (queued == null) { playing = null; return; }
			float end = playing.begin + playing.length / (playing.speed == 0 ? 1f : playing.speed);
			playing = this[queued];
			playing.begin = end;
			queued = null;
		}

		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(string animation) { playing = this[animation]; playing.time = 0; queued = null; return true; }
		/// <summary>
		/// Unity fades into the clip over time; this stub switches to it at once and leaves a clip
		/// that is already playing untouched.
		/// </summary>
		public bool CrossFade(string animation) { return IsPlaying(animation) || Play(animation); }
		public void CrossFadeQueued(string animation) { Settle(); if (playing == null) Play(animation); else queued = animation; }
		public void Stop() { playing = null; queued = null; }
		/// <summary>
		/// Empty in this stub; Unity applies the current animation state to the object at once.
		/// </summary>
		public void Sample() { }
		public bool IsPlaying(string name) { return Current == name; }

		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			// The copy starts with no clip playing and nothing queued, whatever the original was
			// doing.
			copy.states = states.ConvertAll(s => new AnimationState { name = s.name, speed = s.speed, length = s.length, wrapMode = s.wrapMode });
			copy.playing = null;
			return copy;
		}
	}
}
