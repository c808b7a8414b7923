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
		/// <summary>Nothing is drawn, so the texture placement is not kept.</summary>
		public void SetTextureOffset(string propertyName, Vector2 value) { }
		public void SetTextureScale(string propertyName, Vector2 value) { }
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
