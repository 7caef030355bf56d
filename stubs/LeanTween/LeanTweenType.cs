// Stand-in for LeanTween's LeanTweenType (the eases the game names), see README.
public enum LeanTweenType
{
	easeInCubic,
	easeInOutQuad,
	easeInOutQuart,
	easeOutBounce,
	easeOutQuad,
	easeOutQuart,
	easeShake,
	easeSpring,
	pingPong,
	punch
}
