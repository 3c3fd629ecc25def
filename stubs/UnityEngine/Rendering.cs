// Stands in for Unity's rendering, audio and animation components as plain holders of what the scripts set: Renderer, Material, Shader, Texture/Texture2D, Sprite, Camera, Light, TextMesh, ParticleEmitter, Audio, Animator, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Shader : Object {
		/// <summary>
		/// Every name gives a new shader carrying that name, even one that does not exist, whereas
		/// Unity's Shader.Find returns null for a shader it does not have.
		/// </summary>
		public static Shader Find(string name){ return new Shader { name = name }; }
		/// <summary>
		/// The id is the same name hash the Animator stub uses, so equal names always give equal
		/// ids; Unity's property ids are its own numbers, not this hash.
		/// </summary>
		public static int PropertyToID(string name){ return Animator.StringToHash(name); }
	}

	public class Texture : Object {}

	// nothing reads the pixels back, so none are kept
	public class Texture2D : Texture {
		/// <summary>
		/// The size is ignored, so this Texture2D has no width or height, unlike Unity's.
		/// </summary>
		public Texture2D(int width, int height){}
		public void SetPixel(int x, int y, Color c){}
		public void Apply(){}
	}

	public class Sprite : Object {}

	public class Material : Object {
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
		static readonly int mainTex = Shader.PropertyToID("_MainTex"), mainColor = Shader.PropertyToID("_Color");

		public Shader shader { get; set; }
		public Material(Shader shader){ this.shader = shader; colors[mainColor] = Color.white; }
		public Material(Material source){
			shader = source.shader;
			name = source.name;
			foreach(var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach(var kv in source.textures) textures[kv.Key] = kv.Value;
			foreach(var kv in source.offsets) offsets[kv.Key] = kv.Value;
		}
		public Material(string contents) : this(new Shader { name = contents }) {}

		public Color color { get { return GetColor(mainColor); } set { SetColor(mainColor, value); } }
		public Texture mainTexture { get { return GetTexture(mainTex); } set { SetTexture(mainTex, value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetColor(string name, Color c){ SetColor(Shader.PropertyToID(name), c); }
		public void SetColor(int id, Color c){ colors[id] = c; }
		public Color GetColor(string name){ return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int id){ return colors.TryGetValue(id, out Color c) ? c : new Color(0, 0, 0, 0); }
		public void SetTexture(int id, Texture t){ textures[id] = t; }
		public Texture GetTexture(int id){ return textures.TryGetValue(id, out Texture t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 o){ offsets[Shader.PropertyToID(name)] = o; }
		public Vector2 GetTextureOffset(string name){ return offsets.TryGetValue(Shader.PropertyToID(name), out Vector2 o) ? o : Vector2.zero; }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		Material[] shared = new Material[0];
		// as Unity's: reading material gives this renderer its own copy of the shared one
		[NotCopied] bool own;
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; own = false; } }
		public Material material {
			get {
				if(shared.Length == 0) return null;
				ownCopies();
				return shared[0];
			}
			set { shared = new[] { value }; own = true; }
		}
		public Material[] materials { get { ownCopies(); return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); own = true; } }
		void ownCopies(){
			if(own) return;
			for(int i = 0; i < shared.Length; i++) if(shared[i] != null){ Material m = new Material(shared[i]); m.name = shared[i].name + " (Instance)"; shared[i] = m; }
			own = true;
		}
		internal override bool isOn { get { return enabled; } }
	}
	public class MeshRenderer : Renderer {}
	public class SkinnedMeshRenderer : Renderer {}
	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
	}

	public enum LightShadows { None = 0, Soft = 2 }
	public enum LightType { Directional = 1, Point = 2 }
	public class Light : Behaviour {
		public LightType type { get; set; } = LightType.Point;
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; }
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class ParticleEmitter : Component {
		public bool enabled { get; set; } = true;
		public float maxEmission { get; set; } = 50;
		internal override bool isOn { get { return enabled; } }
	}

	public class AudioClip : Object {
		public float length { get; set; }
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		// every clip sounded, Play and PlayOneShot alike
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play(){ isPlaying = clip != null; time = 0; if(clip != null) played.Add(clip); }
		public void Stop(){ isPlaying = false; time = 0; }
		public void Pause(){ isPlaying = false; }
		public void PlayOneShot(AudioClip c){ if(c != null) played.Add(c); }
		internal override void engineUpdate(float dt){
			if(!isPlaying) return;
			time += dt * pitch;
			if(clip != null && clip.length > 0 && time >= clip.length){
				if(loop) time %= clip.length; else { isPlaying = false; time = 0; }
			}
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash { get; }
		public float normalizedTime { get; }
	}

	// no controller runs it: no current state (nameHash 0) and no transition; nothing reads the parameters back
	public class Animator : Behaviour {
		public float speed { get; set; } = 1f;

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value){ bools[name] = value; }
		public bool IsInTransition(int layerIndex){ return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex){ return new AnimatorStateInfo(); }

		// a stable hash of the name (FNV-1a)
		public static int StringToHash(string name){
			unchecked {
				uint h = 2166136261;
				foreach(char c in name){ h ^= c; h *= 16777619; }
				return (int)h;
			}
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		/// <summary>
		/// Read-only here and taken from the whole screen, falling back to 1 when the height is 0;
		/// Unity's aspect can also be set and follows the camera's own viewport.
		/// </summary>
		public float aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }

		// the first enabled camera, on an active object tagged MainCamera
		public static Camera main {
			get {
				foreach(GameObject go in Engine.objects)
					if(!go.destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy)
						foreach(Component c in go.components) if(c is Camera cam && cam.enabled && !cam.destroyed) return cam;
				return null;
			}
		}

		// view-space point on the near plane for a screen position
		Vector3 viewPoint(Vector3 screen, float dist){
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			if(orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, dist);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * t * aspect * dist, ny * t * dist, dist);
		}
		public Ray ScreenPointToRay(Vector3 position){
			Transform tr = transform;
			Vector3 near = viewPoint(position, nearClipPlane);
			Vector3 origin = tr.position + tr.rotation * near;
			Vector3 dir = orthographic ? tr.forward : tr.rotation * near;
			return new Ray(origin, dir);
		}
		public Vector3 WorldToScreenPoint(Vector3 position){
			Transform tr = transform;
			Vector3 v = Quaternion.Inverse(tr.rotation) * (position - tr.position);
			float nx, ny;
			if(orthographic){
				nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize;
			}else{
				float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
				nx = v.x / (z * t * aspect); ny = v.y / (z * t);
			}
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, v.z);
		}
	}

	// editor drawing: kept as calls
	public static class Gizmos {
		public static void DrawIcon(Vector3 center, string name){}
	}
}
