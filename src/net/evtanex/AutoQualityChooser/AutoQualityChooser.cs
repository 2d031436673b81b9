using net.evtanex.FPSCounter;
using net.evtanex.Singleton;
using UnityEngine;

namespace net.evtanex.AutoQualityChooser
{
	/// <summary>
	/// Lowers the quality level one step when the framerate stays too low, as its settings say.
	/// </summary>
	public class AutoQualityChooser : SingletonBase
	{
		public AutoQualityChooserSettings settings = new AutoQualityChooserSettings();
		float _LowTime;
		int _Level;
		bool _Disabled;

		public override void Elect()
		{
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			if (settings.forceBestQualityOnStart)
				QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);
			_Level = QualitySettings.GetQualityLevel();
		}

		void Update()
		{
			if (_Disabled)
				return;
			// A level set by something else is a manual change.
			if (QualitySettings.GetQualityLevel() != _Level)
			{
				_Disabled = settings.disableAfterManualQualityChange;
				_Level = QualitySettings.GetQualityLevel();
				return;
			}
			if (Singleton<FramerateCounter>.Instance.currentFrameRate < settings.minAcceptableFramerate)
			{
				_LowTime += Time.unscaledDeltaTime;
				if (_LowTime >= settings.timeBeforeQualityDowngrade)
				{
					QualitySettings.DecreaseLevel(true);
					_Level = QualitySettings.GetQualityLevel();
					_LowTime = 0;
				}
			}
			else
			{
				_LowTime = 0;
			}
		}
	}
}
