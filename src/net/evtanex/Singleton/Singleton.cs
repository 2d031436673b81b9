using UnityEngine;

namespace net.evtanex.Singleton
{
	/// <summary>
	/// The scene's T, or a new GameObject with one; its Elect runs once when it is first found.
	/// </summary>
	public static class Singleton<T> where T : SingletonBase
	{
		static T _Instance;

		public static T Instance
		{
			get
			{
				if (!_Instance)
				{
					_Instance = Object.FindObjectOfType<T>();
					if (!_Instance)
						_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
					_Instance.Elect();
				}
				return _Instance;
			}
		}
	}
}
