// The host's part while the game runs: frames, button presses, the physics of the bike meeting things
// and rolling on the ground, and the screen as text.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
	public const float Step = 1 / 60f;

	/// <summary>Lets the game run that many seconds in frames of 1/60 s.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Step)
		{
			Host.Frame(Step);
			Roll();
		}
	}

	/// <summary>The ground: the bike rolls at the speed its rear wheel turns (radius 0.5); a locked wheel skids to a stop.</summary>
	static void Roll()
	{
		Motorcycle_Controller bike = Motorcycle_Controller.Instance;
		if (bike == null) return;
		Rigidbody body = bike.body.GetComponent<Rigidbody>(), wheel = bike.rearWheel.GetComponent<Rigidbody>();
		body.velocity.x = Mathf.Lerp(body.velocity.x, wheel.freezeRotation ? 0 : -wheel.angularVelocity.z * .5f, .05f);
	}

	/// <summary>A button press: the public parameterless method of the n-th active script that has it.</summary>
	public static bool Click(string method, int n = 1)
	{
		MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>()
			.Where(b => b.enabled && b.GetType().GetMethod(method, Type.EmptyTypes) != null).Skip(n - 1).FirstOrDefault();
		target?.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
		return target != null;
	}

	/// <summary>The bike meets the named object: OnTriggerEnter both ways, then OnTriggerStay.</summary>
	public static bool Touch(string name)
	{
		GameObject target = GameObject.Find(name);
		Collider hit = target ? target.GetComponent<Collider>() : null;
		if (Motorcycle_Controller.Instance == null || hit == null || !hit.enabled) return false;
		foreach (string message in new[] { "OnTriggerEnter", "OnTriggerStay" })
			foreach (Collider mine in Motorcycle_Controller.Instance.body.GetComponentsInChildren<Collider>())
			{
				target.SendMessage(message, mine);
				mine.SendMessage(message, hit);
			}
		return true;
	}

	public static void Show()
	{
		Transform canvas = GameObject.Find("Canvas")?.transform;
		if (canvas != null)
			Console.WriteLine("screens: " + string.Join(", ", canvas.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
		foreach (Text label in Object.FindObjectsOfType<Text>().Where(l => l.text != ""))
			Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
		Motorcycle_Controller bike = Motorcycle_Controller.Instance;
		if (bike != null)
			Console.WriteLine("bike at " + bike.body.transform.position + ", speed " + bike.body.GetComponent<Rigidbody>().velocity + (bike.crash ? ", crashed" : ""));
		foreach (InputVCR ghost in Object.FindObjectsOfType<InputVCR>().Where(v => v.name.Contains("Ghost")))
			Console.WriteLine("ghost at " + ghost.transform.position);
		if (Camera.main != null) Console.WriteLine("camera at " + Camera.main.transform.position);
		GameObject level = GameObject.FindGameObjectWithTag("Level");
		if (level != null)
			Console.WriteLine(level.name + ": " + string.Join(", ", level.GetComponentsInChildren<Transform>().Skip(1).Where(t => t.name != "Node")
				.Select(t => t.name + (t.GetComponent<Animation>()?.isPlaying == true ? " (moving)" : "") + (t.GetComponent<ParticleSystem>() is ParticleSystem p ? $" ({p.emissionRate:F0}/s)" : ""))));
		Console.WriteLine("quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()] + (Time.timeScale == 0 ? ", paused" : ""));
	}
}
