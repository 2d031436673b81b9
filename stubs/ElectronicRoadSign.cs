// Stand-in for the electronic road sign asset: it only keeps the message it shows.
using UnityEngine;

namespace ElectronicRoadSign
{
	public class ElectronicRoadSignScript : MonoBehaviour
	{
		public string MessageText = "";
	}
}
