using net.evtanex.Singleton;
using UnityEngine;

namespace net.evtanex.FPSCounter
{
	/// <summary>
	/// Frames per second, measured over half-second windows of unscaled time.
	/// </summary>
	public class FramerateCounter : SingletonBase
	{
		public float currentFrameRate;
		float _Time;
		int _Frames;

		public override void Elect()
		{
			DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			_Frames++;
			_Time += Time.unscaledDeltaTime;
			if (_Time >= 0.5f)
			{
				currentFrameRate = _Frames / _Time;
				_Frames = 0;
				_Time = 0;
			}
		}
	}
}
