// Stands in for Unity's engine API: the asset types (art is a blank placeholder the host
// registers): Texture, Texture2D, Sprite, Material, AudioClip, AnimationClip, Avatar,
// RuntimeAnimatorController, AnimatorOverrideController.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class Material : Object
	{
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }
		public Material() { color = Color.white; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; }
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
		public void SetTextureScale(string propertyName, Vector2 value) { scales[propertyName] = value; }
		/// <summary>stand-in only (src sets, tests read): the placement last set, else offset 0 and scale 1.</summary>
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0f, 0f); }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f); }
	}

	public class AudioClip : Object { }

	public class AnimationClip : Object { }

	public class Avatar : Object { }

	public class RuntimeAnimatorController : Object { }

	/// <summary>Remembers its base controller and the clips put in place of the base's clips, by name.</summary>
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name]
		{
			get { AnimationClip c; return overrides.TryGetValue(name, out c) ? c : null; }
			set { overrides[name] = value; }
		}
		public AnimationClip this[AnimationClip clip] { get { return this[clip.name]; } set { this[clip.name] = value; } }
	}
}
