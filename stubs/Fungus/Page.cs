// Stand-in for Fungus 1.x's Page (where a Say is shown), see README.
using UnityEngine;

namespace Fungus
{
	public class Page : MonoBehaviour
	{
	}
}
