// Stand-in for the JMF match-3 framework's AnimationManager, animType and VisualizedGrid (customised by the game), see README.
using UnityEngine;

public enum animType {
	ARROWH,
	ARROWV,
	COINFEVER,
	CONVERTSPEC,
	DOUBLETIME
}

/// <summary>Board effects (arrows, conversions, fever). Nothing is drawn here, so they have no effect.</summary>
public class AnimationManager : MonoBehaviour {
	public void doAnim(animType type, int x = 0, int y = 0, string text = "", int num = 0) {
	}
}

/// <summary>Editor grid helper; required by ZenvirixEventUIManager, it does nothing at run time.</summary>
public class VisualizedGrid : MonoBehaviour {
}
