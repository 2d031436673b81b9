// Stand-in for the Unity engine's UI: labels, images and the scroll view, with nothing drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public CanvasRenderer canvasRenderer = new CanvasRenderer();
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
	}

	public class CanvasRenderer
	{
		public float alpha = 1;
		public void SetAlpha(float alpha) => this.alpha = alpha;
	}

	public class ScrollRect : Behaviour { }
}
