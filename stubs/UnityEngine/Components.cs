// Stand-in for the Unity engine (UnityEngine.dll): rendering, audio, physics and animation. Nothing is
// drawn, heard or simulated: these keep the values they are given; a physics ray tests the colliders'
// boxes, and the other casts hit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string _name) { return new Shader { name = _name }; }
		private static readonly Dictionary<string, float> globals = new Dictionary<string, float>();
		public static void SetGlobalFloat(string _name, float _value) { globals[_name] = _value; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int _width, int _height)
		{
			width = _width;
			height = _height;
			pixels = new Color[_width * _height];
		}

		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap) : this(_width, _height) { }

		public void SetPixel(int x, int y, Color c) { pixels[Mod(y, height) * width + Mod(x, width)] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] _c) { Array.Copy(_c, pixels, Math.Min(_c.Length, pixels.Length)); }
		public void Apply() { }
		public void Apply(bool _mip) { }

		public void Resize(int _width, int _height)
		{
			width = _width;
			height = _height;
			pixels = new Color[_width * _height];
		}

		private static int Mod(int a, int n) { return n == 0 ? 0 : (a % n + n) % n; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader _shader) { shader = _shader; }
		/// <summary>
		/// Copies only shader, color and main texture, not values set through SetColor, SetFloat or
		/// SetTexture; Unity's copy constructor copies all properties.
		/// </summary>
		public Material(Material _m) { shader = _m.shader; color = _m.color; mainTexture = _m.mainTexture; }

		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public void SetColor(string _name, Color _c) { props[_name] = _c; }
		public void SetFloat(string _name, float _f) { props[_name] = _f; }
		public float GetFloat(string _name) { return props.ContainsKey(_name) ? (float)props[_name] : 0f; }
		public void SetTexture(string _name, Texture _t) { props[_name] = _t; }
		public Texture GetTexture(string _name) { return props.ContainsKey(_name) ? (Texture)props[_name] : null; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; }
		/// <summary>
		/// Leaves normals unchanged; Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		public Material material = new Material((Shader)null);
		public Material[] materials = new Material[0];
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public Bounds bounds;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth;
		public Color backgroundColor;

		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.camera; } }

		/// <summary>
		/// Ignores the screen point, so every point gives the ray along the camera's forward; Unity
		/// casts through the given pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 _p) { return new Ray(transform.position, transform.forward); }
		/// <summary>
		/// Returns the point unchanged; Unity projects it to pixel coordinates and depth.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 _p) { return _p; }

		/// <summary>The point _p.z ahead of the camera under the screen point, by its field of view.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 _p)
		{
			float unitsPerPixel = 2f * _p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
			return transform.position + transform.rotation * new Vector3((_p.x - Screen.width * 0.5f) * unitsPerPixel, (_p.y - Screen.height * 0.5f) * unitsPerPixel, _p.z);
		}
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public LightType type = LightType.Point;
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip reports one second here; Unity gives the clip's real length.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip _clip) { lastOneShot = _clip; }
		public void PlayOneShot(AudioClip _clip, float _volume) { lastOneShot = _clip; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world box round the collider's shape, placed, turned and scaled with its transform.</summary>
		public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.zero); } }

		protected Bounds WorldBox(Vector3 _center, Vector3 _extents)
		{
			Vector3 e = Vector3.Scale(_extents, transform.lossyScale), x = transform.rotation * new Vector3(e.x, 0f, 0f), y = transform.rotation * new Vector3(0f, e.y, 0f), z = transform.rotation * new Vector3(0f, 0f, e.z);
			Vector3 size = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z)) * 2f;
			return new Bounds(transform.TransformPoint(_center), size);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		public override Bounds bounds { get { return WorldBox(center, extents); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { return WorldBox(center, Vector3.one * radius); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 e = Vector3.one * radius;
				e[direction] = Math.Max(radius, height * 0.5f);
				return WorldBox(center, e);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		public bool useGravity = true;

		/// <summary>
		/// Velocity changes at once here: by _f / mass for Force and Impulse, or by _f for
		/// VelocityChange and Acceleration. Unity applies forces in the physics step, scaling Force
		/// and Acceleration by the step time.
		/// </summary>
		public void AddForce(Vector3 _f) { velocity += _f / mass; }
		public void AddForce(Vector3 _f, ForceMode _m) { velocity += _m == ForceMode.VelocityChange || _m == ForceMode.Acceleration ? _f : _f / mass; }
		public void Sleep() { }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int i) { return new LayerMask { value = i }; }
	}

	/// <summary>
	/// No physics world: a ray (Raycast of a Ray, a hit and a distance) hits the nearest enabled
	/// collider by its world box, but for those it starts in; a sphere swept along a ray
	/// (SphereCastAll of a Ray, a radius and a distance) hits every one whose box, grown by the
	/// radius, it passes, at distance 0 for those it starts in; every other cast and overlap hits
	/// nothing.
	/// </summary>
	public static class Physics
	{
		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _distance)
		{
			_hit = new RaycastHit();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				Bounds b = c.bounds;
				float t;
				if (c.enabled && !b.Contains(_ray.origin) && b.IntersectRay(_ray, out t) && t <= _distance && (_hit.collider == null || t < _hit.distance))
				{
					// The hit's normal stays zero here, where Unity gives the surface normal.
					_hit = new RaycastHit { point = _ray.GetPoint(t), distance = t, collider = c };
				}
			}
			return _hit.collider != null;
		}

		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _distance, int _mask) { _hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 _from, Vector3 _dir, out RaycastHit _hit, float _distance) { _hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 _from, Vector3 _dir, out RaycastHit _hit, float _distance, int _mask) { _hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 _from, Vector3 _dir, float _distance) { return false; }
		public static bool Raycast(Vector3 _from, Vector3 _dir, float _distance, int _mask) { return false; }
		public static bool SphereCast(Ray _ray, float _radius, out RaycastHit _hit, float _distance) { _hit = new RaycastHit(); return false; }
		public static bool SphereCast(Ray _ray, float _radius, out RaycastHit _hit, float _distance, int _mask) { _hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 _from, float _radius, Vector3 _dir, out RaycastHit _hit, float _distance) { _hit = new RaycastHit(); return false; }
		public static RaycastHit[] SphereCastAll(Ray _ray, float _radius, float _distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				Bounds b = c.bounds;
				b.extents += Vector3.one * _radius;
				float t;
				if (c.enabled && b.IntersectRay(_ray, out t) && t <= _distance)
				{
					hits.Add(new RaycastHit { point = _ray.GetPoint(t), distance = t, collider = c });
				}
			}
			return hits.ToArray();
		}
		public static RaycastHit[] SphereCastAll(Ray _ray, float _radius, float _distance, int _mask) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 _from, float _radius, Vector3 _dir, float _distance) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 _p, float _radius) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 _p, float _radius, int _mask) { return new Collider[0]; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float weight;
		public float time;
		public float length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public int layer;
	}

	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public WrapMode wrapMode;
		public bool isPlaying;

		public AnimationState this[string _name]
		{
			get
			{
				if (!states.ContainsKey(_name))
				{
					states[_name] = new AnimationState { name = _name };
				}
				return states[_name];
			}
		}

		public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
		public bool Play() { return isPlaying = true; }
		public bool Play(string _name) { this[_name].enabled = true; return isPlaying = true; }
		public void CrossFade(string _name) { Play(_name); }
		public void CrossFade(string _name, float _fade) { Play(_name); }
		public AnimationState PlayQueued(string _name) { Play(_name); return this[_name]; }
		public void Stop() { isPlaying = false; }
		public void Stop(string _name) { this[_name].enabled = false; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Avatar : Object
	{
		public bool isValid { get { return true; } }
	}

	public class Animator : Behaviour
	{
		public Avatar avatar = new Avatar();

		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public float speed = 1f;

		/// <summary>
		/// Uses string.GetHashCode, so these hashes differ from Unity's and should not be compared
		/// with hashes made by Unity.
		/// </summary>
		public static int StringToHash(string _name) { return _name.GetHashCode(); }
		public void SetFloat(string _name, float _v) { parameters[_name] = _v; }
		public float GetFloat(string _name) { return parameters.ContainsKey(_name) ? (float)parameters[_name] : 0f; }
		public void SetBool(string _name, bool _v) { parameters[_name] = _v; }
		public bool GetBool(string _name) { return parameters.ContainsKey(_name) && (bool)parameters[_name]; }
		public void SetInteger(string _name, int _v) { parameters[_name] = _v; }
		public int GetInteger(string _name) { return parameters.ContainsKey(_name) ? (int)parameters[_name] : 0; }
		public void SetLayerWeight(int _layer, float _w) { layerWeights[_layer] = _w; }
		/// <summary>
		/// Always a state with nameHash 0 here; Unity reports the layer's current state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer) { return new AnimatorStateInfo(); }
		public void SetLookAtPosition(Vector3 _p) { }
		public void SetLookAtWeight(float _w) { }
		public void SetLookAtWeight(float _w, float _body, float _head) { }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int _count) { }
		public void Clear() { }
	}

	public class AssetBundle : Object
	{
		/// <summary>A bundle of the file, null when there is none; its objects are not read.</summary>
		public static AssetBundle CreateFromFile(string _path) { return System.IO.File.Exists(_path) ? new AssetBundle { name = _path } : null; }
		/// <summary>
		/// Never finds an object here; Unity returns the named asset of the bundle.
		/// </summary>
		public Object Load(string _name) { return null; }
		public Object Load(string _name, Type _t) { return null; }
		public void Unload(bool _all) { }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect _r, Texture _t) { }
		public static void DrawTexture(Rect _r, Texture _t, Material _m) { }
		public static void DrawTexture(Rect _r, Texture _t, Rect _source, int _l, int _r2, int _t2, int _b) { }
	}
}
