// Stand-in for the InputVCR asset that records and replays a run: it keeps its transform's position
// and rotation each frame on a clock, and moves its transform through them when playing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class InputVCR : MonoBehaviour
{
	public float currentTime;
	List<float[]> frames = new List<float[]>();
	bool recording, playing;

	public void Record(float startTime)
	{
		frames = new List<float[]>();
		currentTime = startTime;
		recording = true;
		playing = false;
	}

	public void Play(string recording, float startTime)
	{
		frames = recording.Split(';', System.StringSplitOptions.RemoveEmptyEntries)
			.Select(f => f.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
		currentTime = startTime;
		playing = frames.Count > 0;
		this.recording = false;
	}

	public void Stop() => recording = playing = false;

	public string GetRecording() => string.Join(";", frames.Select(f => string.Join(" ", f.Select(v => v.ToString(CultureInfo.InvariantCulture)))));

	void Update()
	{
		if (!recording && !playing) return;
		currentTime += Time.deltaTime;
		if (recording)
		{
			Vector3 p = transform.position;
			Quaternion r = transform.rotation;
			frames.Add(new[] { currentTime, p.x, p.y, p.z, r.x, r.y, r.z, r.w });
			return;
		}
		float[] frame = frames.FirstOrDefault(f => f[0] >= currentTime) ?? frames[frames.Count - 1];
		transform.position = new Vector3(frame[1], frame[2], frame[3]);
		transform.rotation = new Quaternion(frame[4], frame[5], frame[6], frame[7]);
		playing = frame != frames[frames.Count - 1];
	}
}
