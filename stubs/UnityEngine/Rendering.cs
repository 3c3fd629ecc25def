// Stands in for Unity's rendering, audio and animation components as plain holders of what the scripts set: Renderer, Material, Shader, Texture/Texture2D, Sprite, Camera, Light, TextMesh, ParticleEmitter, Audio, Animator, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Shader : Object {
		public static Shader Find(string name){ return new Shader { name = name }; }
		public static int PropertyToID(string name){ return Animator.StringToHash(name); }
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
	}
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture {
		Color[] pixels;
		int w, h;
		public Texture2D(int width, int height){ w = width; h = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public override int width { get { return w; } set {} }
		public override int height { get { return h; } set {} }
		// times Apply was called (what reached the GPU)
		public int applied { get; private set; }
		public void SetPixel(int x, int y, Color c){ if(x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public Color GetPixel(int x, int y){
			x = Math.Max(0, Math.Min(w - 1, x)); y = Math.Max(0, Math.Min(h - 1, y));
			return pixels[y * w + x];
		}
		public Color[] GetPixels(){ return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors){ Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Resize(int width, int height){ w = width; h = height; pixels = new Color[width * height]; }
		public void Apply(){ applied++; }
		public void Apply(bool updateMipmaps){ applied++; }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable){ applied++; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height){ this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p){ return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public bool Contains(Vector3 p){ return Contains((Vector2)p); }
	}

	public class Sprite : Object {
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot){ return new Sprite { texture = texture, rect = rect }; }
	}

	public class Material : Object {
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		static readonly int mainTex = Shader.PropertyToID("_MainTex"), mainColor = Shader.PropertyToID("_Color");

		public Shader shader { get; set; }
		public Material(Shader shader){ this.shader = shader; colors[mainColor] = Color.white; }
		public Material(Material source){
			shader = source.shader;
			name = source.name;
			foreach(var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach(var kv in source.textures) textures[kv.Key] = kv.Value;
			foreach(var kv in source.offsets) offsets[kv.Key] = kv.Value;
			foreach(var kv in source.floats) floats[kv.Key] = kv.Value;
		}
		public Material(string contents) : this(new Shader { name = contents }) {}

		public Color color { get { return GetColor(mainColor); } set { SetColor(mainColor, value); } }
		public Texture mainTexture { get { return GetTexture(mainTex); } set { SetTexture(mainTex, value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public void SetColor(string name, Color c){ SetColor(Shader.PropertyToID(name), c); }
		public void SetColor(int id, Color c){ colors[id] = c; }
		public Color GetColor(string name){ return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int id){ return colors.TryGetValue(id, out Color c) ? c : new Color(0, 0, 0, 0); }
		public void SetTexture(string name, Texture t){ SetTexture(Shader.PropertyToID(name), t); }
		public void SetTexture(int id, Texture t){ textures[id] = t; }
		public Texture GetTexture(string name){ return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int id){ return textures.TryGetValue(id, out Texture t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 o){ offsets[Shader.PropertyToID(name)] = o; }
		public Vector2 GetTextureOffset(string name){ return offsets.TryGetValue(Shader.PropertyToID(name), out Vector2 o) ? o : Vector2.zero; }
		public void SetFloat(string name, float v){ floats[Shader.PropertyToID(name)] = v; }
		public float GetFloat(string name){ return floats.TryGetValue(Shader.PropertyToID(name), out float v) ? v : 0; }
		public bool HasProperty(string name){ int id = Shader.PropertyToID(name); return colors.ContainsKey(id) || textures.ContainsKey(id) || floats.ContainsKey(id); }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		Material[] shared = new Material[0];
		// as Unity's: reading material gives this renderer its own copy of the shared one
		[NotCopied] bool own;
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; own = false; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); own = false; } }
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
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		internal override bool isOn { get { return enabled; } }
	}
	public class MeshRenderer : Renderer {}
	public class SkinnedMeshRenderer : Renderer {}
	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public class Light : Behaviour {
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightShadows shadows { get; set; }
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class ParticleEmitter : Component {
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minEmission { get; set; } = 50;
		public float maxEmission { get; set; } = 50;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3;
		public float maxEnergy { get; set; } = 3;
		// particles emitted so far (Emit calls)
		public int emitted { get; private set; }
		public void Emit(){ emitted++; }
		public void Emit(int count){ emitted += count; }
		public void ClearParticles(){}
		internal override bool isOn { get { return enabled; } }
	}

	public class AudioClip : Object {
		public float length { get; set; }
		public int samples { get; set; }
		public int frequency { get; set; } = 44100;
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		// every clip sounded, Play and PlayOneShot alike
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play(){ isPlaying = clip != null; time = 0; if(clip != null) played.Add(clip); }
		public void Play(ulong delay){ Play(); }
		public void Stop(){ isPlaying = false; time = 0; }
		public void Pause(){ isPlaying = false; }
		public void PlayOneShot(AudioClip c){ if(c != null) played.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale){ if(c != null) played.Add(c); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position){}
		internal override void engineUpdate(float dt){
			if(!isPlaying) return;
			time += dt * pitch;
			if(clip != null && clip.length > 0 && time >= clip.length){
				if(loop) time %= clip.length; else { isPlaying = false; time = 0; }
			}
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public int tagHash { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string name){ return Animator.StringToHash(name) == nameHash || Animator.StringToHash("Base Layer." + name) == nameHash; }
		public bool IsTag(string tag){ return Animator.StringToHash(tag) == tagHash; }
	}

	public class RuntimeAnimatorController : Object {}

	// parameters are stored; the current state is what the host sets (setState), its normalizedTime running with time
	public class Animator : Behaviour {
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public string state = "";
		public float stateLength = 1f;
		public float normalizedTime;
		public bool inTransition;

		public void setState(string name){ state = name; normalizedTime = 0; }

		public void SetBool(string name, bool value){ parameters[name] = value; }
		public bool GetBool(string name){ return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value){ parameters[name] = value; }
		public float GetFloat(string name){ return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
		public void SetInteger(string name, int value){ parameters[name] = value; }
		public int GetInteger(string name){ return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetTrigger(string name){ parameters[name] = true; }
		public void ResetTrigger(string name){ parameters[name] = false; }
		public bool IsInTransition(int layerIndex){ return inTransition; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex){
			string full = state.Contains(".") ? state : "Base Layer." + state;
			return new AnimatorStateInfo { nameHash = StringToHash(full), normalizedTime = normalizedTime, length = stateLength };
		}
		public void Play(string stateName){ setState(stateName); }
		public void Play(string stateName, int layer, float normalizedTime){ setState(stateName); this.normalizedTime = normalizedTime; }
		internal override void engineUpdate(float dt){ if(stateLength > 0) normalizedTime += dt * speed / stateLength; }

		// a stable hash of the name (FNV-1a)
		public static int StringToHash(string name){
			unchecked {
				uint h = 2166136261;
				foreach(char c in name){ h ^= c; h *= 16777619; }
				return (int)h;
			}
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// the first enabled camera, on an active object tagged MainCamera
		public static Camera main {
			get {
				foreach(GameObject go in Engine.objects)
					if(!go.destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy)
						foreach(Component c in go.components) if(c is Camera cam && cam.enabled && !cam.destroyed) return cam;
				return null;
			}
		}
		public static Camera[] allCameras {
			get {
				List<Camera> l = new List<Camera>();
				foreach(GameObject go in Engine.objects)
					if(!go.destroyed && go.activeInHierarchy) foreach(Component c in go.components) if(c is Camera cam && cam.enabled) l.Add(cam);
				return l.ToArray();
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
		public Vector3 ScreenToWorldPoint(Vector3 position){
			Transform tr = transform;
			return tr.position + tr.rotation * viewPoint(position, position.z);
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
		public Vector3 WorldToViewportPoint(Vector3 position){
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Ray ViewportPointToRay(Vector3 position){ return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
	}

	// editor drawing: kept as calls
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static readonly List<string> icons = new List<string>();
		public static void DrawIcon(Vector3 center, string name){ icons.Add(name); }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling){ icons.Add(name); }
		public static void DrawLine(Vector3 from, Vector3 to){}
		public static void DrawWireSphere(Vector3 center, float radius){}
		public static void DrawSphere(Vector3 center, float radius){}
		public static void DrawWireCube(Vector3 center, Vector3 size){}
		public static void DrawCube(Vector3 center, Vector3 size){}
	}
}
