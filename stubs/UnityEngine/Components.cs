// Stand-in for the Unity components and assets the scripts touch: sound, particles, light,
// meshes, materials and animations. Nothing is drawn; sound is reported on standard output
// unless its source is muted.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Mesh : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Report("plays", clip);
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Report("plays once", oneShot);
		}

		void Report(string what, AudioClip sound)
		{
			if (!mute) {
				Console.WriteLine("[Audio] " + name + " " + what + " " + sound);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public void Emit(int count)
		{
		}
	}

	public class Light : Behaviour
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Behaviour
	{
		public Material material = new Material();
	}

	public class Animation : Behaviour
	{
		public void Play()
		{
		}

		public void Play(string animation)
		{
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}

	/// <summary>Reads the file its address names at once; a coroutine goes on after it next frame.</summary>
	public sealed class WWW
	{
		public readonly byte[] bytes;

		public WWW(string url)
		{
			bytes = System.IO.File.ReadAllBytes(url.Replace("file://", string.Empty));
		}

		public static string EscapeURL(string s, System.Text.Encoding e)
		{
			return System.Web.HttpUtility.UrlEncode(s, e);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute
	{
	}
}

namespace UnityEngine.UI
{
}
