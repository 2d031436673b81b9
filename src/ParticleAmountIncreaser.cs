/*
 * Starts emission at zero, then raises the rate by 10 per second whenever the framerate is at
 * least 90% of the quality chooser's minimum, for example 18 fps when the minimum is 20.
 */
using UnityEngine;
using net.evtanex.FPSCounter;
using net.evtanex.AutoQualityChooser;
using net.evtanex.Singleton;

public class ParticleAmountIncreaser : MonoBehaviour {
	ParticleSystem particles;
	// Use this for initialization
	void Start () {
		particles = GetComponent<ParticleSystem> ();
		particles.emissionRate = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (Singleton<FramerateCounter>.Instance.currentFrameRate >= 0.9 * Singleton<AutoQualityChooser>.Instance.settings.minAcceptableFramerate)
			particles.emissionRate += Time.deltaTime * 10f;
	}
}
