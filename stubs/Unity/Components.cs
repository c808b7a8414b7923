// Stands in for Unity's engine API: the built-in components the game uses (Camera, Animator,
// Animation, AudioSource, Canvas, Collider2D) and the immediate-mode GUILayout. They remember
// what the game set on them; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public Camera() { fieldOfView = 60f; nearClipPlane = 0.3f; }

		/// <summary>The enabled Camera on the first active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	/// <summary>Remembers its controller, parameters and the state last played (nothing is animated).</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public Animator() { speed = 1f; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; }
		public bool applyRootMotion { get; set; }
		/// <summary>Stand-in only: the state name last given to Play.</summary>
		public string PlayedState { get; private set; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { PlayedState = stateName; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		/// <summary>A trigger stays set.</summary>
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	/// <summary>Legacy animation: remembers its clips, wrap mode and what it plays.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public WrapMode wrapMode { get; set; }
		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public bool Play(string animation) { return clips.ContainsKey(animation); }
	}

	/// <summary>Play state, clip, volume, loop; PlayOneShot remembers the clip. Clips never end by themselves.</summary>
	public class AudioSource : Behaviour
	{
		public AudioSource() { volume = 1f; }
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>Stand-in only: the clip last given to PlayOneShot.</summary>
		public AudioClip LastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { LastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { LastOneShot = clip; }
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn, so no button is ever pressed.</summary>
	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
	}
}
