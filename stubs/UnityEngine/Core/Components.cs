/*
 * Stand-in for the engine's built-in components and assets: Camera (orthographic screen/world
 * mapping), Renderer, SpriteRenderer, Sprite, Material, Light, Canvas, CanvasGroup, Animator (keeps
 * its parameters), AudioSource and AudioClip (plain state, the play position advancing with the
 * clock; no sound). Art is a blank placeholder object.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		public float GetFloat(int nameID) { float v; return floats.TryGetValue(nameID, out v) ? v : 0f; }
		public void SetFloat(int nameID, float value) { floats[nameID] = value; }
	}

	public class AudioClip : Object
	{
		public int samples = 44100;
		public int frequency = 44100;
		public AudioClip() { }
		public AudioClip(string name, float seconds) { this.name = name; samples = (int)(seconds * frequency); }
		public float length { get { return (float)samples / frequency; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Component c in Engine.FindComponents(typeof(Camera)))
				{
					// Picks by the object's name and falls back to the first camera found, whereas
					// Unity's Camera.main looks for the MainCamera tag and gives null when no
					// camera has it.
					if (c.gameObject.name == "MainCamera") return (Camera)c;
					if (first == null) first = (Camera)c;
				}
				return first;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

		/// <summary>
		/// Maps as an orthographic camera facing along z with no rotation; Unity also handles
		/// perspective and rotated cameras.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - pixelWidth / 2f) * UnitsPerPixel, p.y + (position.y - pixelHeight / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + pixelWidth / 2f, (position.y - p.y) / UnitsPerPixel + pixelHeight / 2f, position.z - p.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Light : Behaviour
	{
		public LightRenderMode renderMode;
		public float intensity = 1f;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>Triggers set and not yet reset, and every trigger ever set, in order.</summary>
		public readonly HashSet<string> Triggers = new HashSet<string>();
		public readonly List<string> TriggerLog = new List<string>();
		public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
		public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();

		public void SetTrigger(string name) { Triggers.Add(name); TriggerLog.Add(name); }
		public void ResetTrigger(string name) { Triggers.Remove(name); }
		public void SetBool(string name, bool value) { Bools[name] = value; }
		public bool GetBool(string name) { bool v; return Bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { Floats[name] = value; }
		public float GetFloat(string name) { float v; return Floats.TryGetValue(name, out v) ? v : 0f; }
	}

	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> playing = new List<AudioSource>();

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1f;
		public float volume = 1f;
		/// <summary>Plays the clip when the object becomes active (as the engine does); off unless the host sets it.</summary>
		public bool playOnAwake;
		bool _isPlaying;
		float _delay;
		float _position;
		/// <summary>Clips played with PlayOneShot, in order.</summary>
		public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public bool isPlaying { get { return _isPlaying && _delay <= 0f; } }
		public int timeSamples { get { return clip == null ? 0 : (int)(_position * clip.frequency); } }

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay)
		{
			_isPlaying = clip != null;
			_delay = delay;
			_position = 0f;
			if (!playing.Contains(this)) playing.Add(this);
		}
		internal void Enabled() { if (playOnAwake && enabled && !destroyed) Play(); }
		/// <summary>
		/// Only records the clip, where Unity would play it.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { OneShots.Add(oneShot); }
		public void Stop() { _isPlaying = false; _position = 0f; playing.Remove(this); }

		internal static void Advance(float dt)
		{
			foreach (AudioSource s in playing.ToArray())
			{
				if (s.destroyed) { playing.Remove(s); continue; }
				if (!s._isPlaying || s.clip == null) continue;
				if (s._delay > 0f) { s._delay -= dt; continue; }
				s._position += dt * Math.Abs(s.pitch);
				if (s._position >= s.clip.length)
				{
					if (s.loop) s._position -= s.clip.length;
					else s.Stop();
				}
			}
		}

		internal static void ResetForHost() { playing.Clear(); }
	}
}
