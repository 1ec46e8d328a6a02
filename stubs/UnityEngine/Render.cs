// Stand-in for Unity's rendering, particles and sound (UnityEngine): plain state, nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>Counts the times the texture's contents were written.</summary>
		public uint updateCount { get; internal set; }
	}

	public class Texture2D : Texture { }

	public class Cubemap : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();
		public Color color { get; set; } = Color.white;
		public void SetFloat(string name, float value) => Floats[name] = value;
		public float GetFloat(string name) => Floats.TryGetValue(name, out float v) ? v : 0;
		public void SetTexture(string name, Texture value) => Textures[name] = value;
		public Texture GetTexture(string name) => Textures.TryGetValue(name, out Texture t) ? t : null;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// A plain property here, whereas Unity's getter hands back a per-renderer copy of the
		/// shared material.
		/// </summary>
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float[] layerCullDistances { get; set; } = new float[32];

		/// <summary>Orthographic projection: orthographicSize world units from the camera's centre to the screen's top.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float pixelsPerUnit = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + local.x * pixelsPerUnit, Screen.height / 2f + local.y * pixelsPerUnit, local.z);
		}

		/// <summary>
		/// Draws nothing and only counts an update on the cubemap before returning true, while
		/// Unity renders the scene into the cubemap's faces.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap)
		{
			cubemap.updateCount++;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10;
		public EmissionModule emission => new EmissionModule(this);
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		public struct EmissionModule
		{
			readonly ParticleSystem System;
			internal EmissionModule(ParticleSystem system) { System = system; }
			public bool enabled { get => System.enableEmission; set => System.enableEmission = value; }
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
