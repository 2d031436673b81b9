// Stand-in for the Unity engine: physics with no contacts, animation, particles, sound, camera and
// PlayerPrefs, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Bodies here move only by their own velocity, and nothing detects contacts, so a collider is
	/// only an enabled flag (plus a size for boxes).
	/// </summary>
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Physics
	{
		/// <summary>
		/// Does nothing here, whereas in Unity it stops the two colliders from colliding with each
		/// other.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b) { }
	}

	/// <summary>Each fixed step moves the body by its velocity: no gravity, no collisions.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1;
		public float maxAngularVelocity = 7;
		public Vector3 velocity, angularVelocity;
		public bool freezeRotation;

		static Vector3 Change(Vector3 v, ForceMode mode, float mass) =>
			mode == ForceMode.Force ? v * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? v * Time.fixedDeltaTime : mode == ForceMode.Impulse ? v / mass : v;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode, mass);

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (freezeRotation) return;
			// Torque is divided by mass here, whereas Unity divides it by the body's inertia
			// tensor.
			angularVelocity += Change(torque, mode, mass);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
		}

		internal void Step(float dt)
		{
			transform.position += velocity * dt;
			if (!freezeRotation) transform.rotation = Quaternion.Euler(angularVelocity.x * dt * Mathf.Rad2Deg, angularVelocity.y * dt * Mathf.Rad2Deg, angularVelocity.z * dt * Mathf.Rad2Deg) * transform.rotation;
		}
	}

	public class AnimationClip : Object { public float length = 1; }
	public class AnimationState { public float speed = 1, time, length; }

	/// <summary>Plays one clip at a time; its time runs at its speed and the clip stops at either end.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		/// <summary>
		/// An unknown clip name throws from First here, whereas Unity's indexer gives null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { length = clips.First(c => c.name == name).length };
		public bool isPlaying => playing != null;
		public void AddClip(AnimationClip clip, string name) { clip.name = name; clips = clips.Append(clip).ToArray(); }
		public void Play() => Play(clips[0].name);
		public void Play(string name) => playing = this[name];
		public void Stop() { playing = null; foreach (AnimationState s in states.Values) s.time = 0; }

		void Update()
		{
			if (playing == null) return;
			playing.time += Time.deltaTime * playing.speed;
			if (playing.time > playing.length || playing.time < 0) { playing.time = 0; playing = null; }
		}
	}

	public class ParticleSystem : Component { public float emissionRate = 10; }

	public class AudioClip : Object { }
	public static class AudioListener { public static float volume = 1; }
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		/// <summary>
		/// Prints the clip's name instead of playing any sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, farClipPlane = 1000;
		/// <summary>
		/// Ignores whether the camera is enabled, whereas Unity takes the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	/// <summary>Kept in a plain text file at path, one "type, key, value" line each, so that progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		static string _path = "playerprefs.prefs";
		static Dictionary<string, object> values;

		public static string path { get => _path; set { _path = value; values = null; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
					{
						string v = Uri.UnescapeDataString(p[2]);
						values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		static T Get<T>(string key, T value) => Values.TryGetValue(key, out object v) && v is T t ? t : value;
		public static int GetInt(string key, int value = 0) => Get(key, value);
		public static float GetFloat(string key, float value = 0) => Get(key, value);
		public static string GetString(string key, string value = "") => Get(key, value);
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();

		public static void Save() => File.WriteAllLines(path, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
			+ Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
	}
}
