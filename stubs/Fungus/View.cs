// Stand-in for Fungus 1.x's View (a camera position), see README.
using UnityEngine;

namespace Fungus
{
	public class View : MonoBehaviour
	{
	}
}
