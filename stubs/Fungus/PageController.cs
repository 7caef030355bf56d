// Stand-in for Fungus 1.x's PageController (only its Layout enum is used), see README.
using UnityEngine;

namespace Fungus
{
	public class PageController : MonoBehaviour
	{
		public enum Layout
		{
			FullSize
		}
	}
}
