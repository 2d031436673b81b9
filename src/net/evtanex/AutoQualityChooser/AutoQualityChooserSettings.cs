/*
 * Serializable tuning values for the automatic quality chooser; ParticleAmountIncreaser reads
 * minAcceptableFramerate from these settings.
 */
using net.evtanex.FPSCounter;
using net.evtanex.Singleton;
using UnityEngine;

namespace net.evtanex.AutoQualityChooser
{
	[System.Serializable]
	public class AutoQualityChooserSettings
	{
		public bool disableAfterManualQualityChange = true;
		public bool forceBestQualityOnStart = true;
		public float minAcceptableFramerate = 20;
		public int timeBeforeQualityDowngrade = 5;
	}
}
