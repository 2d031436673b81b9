// Stand-in for the Chartboost ad SDK: a plain stand-in that prints the requests it gets.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
		public override string ToString() => "Default";
	}

	public static class Chartboost
	{
		public static event Action<bool> didInitialize;
		public static void showMoreApps(CBLocation location) => Debug.Log("Chartboost: more apps at " + location);
	}
}
