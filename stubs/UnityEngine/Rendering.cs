// Stand-in for the Unity engine, written from the game scripts' calls: not the engine.
// Camera, renderers, materials, textures, sound and particles: state only, nothing is drawn;
// a sound that starts is printed.
using System.Linq;

namespace UnityEngine
{
	/// <summary>A perspective camera of 60 degrees vertical field of view looking along +z.</summary>
	public class Camera : Behaviour
	{
		private const float kHalfFieldOfViewRadians = (float)(System.Math.PI / 6);

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(); }
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>The z of the point is the distance from the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float halfHeight = point.z * (float)System.Math.Tan(kHalfFieldOfViewRadians);
			float halfWidth = halfHeight * pixelWidth / pixelHeight;
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (point.x / pixelWidth * 2 - 1) * halfWidth, eye.y + (point.y / pixelHeight * 2 - 1) * halfHeight, eye.z + point.z);
		}
	}

	public class Renderer : Component
	{
		private Material shared;
		private bool ownCopy;

		public Material sharedMaterial
		{
			get { return shared; }
		}

		/// <summary>Read: the renderer's own copy of its material, made on the first read after an assignment.</summary>
		public Material material
		{
			get
			{
				if (!ownCopy && shared != null)
				{
					shared = new Material(shared) { name = shared.name + " (Instance)" };
					ownCopy = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownCopy = false;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}

		/// <summary>For the host's scenes (not the engine's API).</summary>
		internal Material(string name)
		{
			this.name = name;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
		/// <summary>For the host's scenes (not the engine's API).</summary>
		internal AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print("audio: " + clip?.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Engine.Print("audio: " + oneShot?.name);
		}
	}

	public class ParticleEmitter : Component
	{
		public float simulatedSeconds;

		public void Simulate(float deltaTime)
		{
			simulatedSeconds += deltaTime;
		}
	}
}
