// Stand-in for Fungus 1.x's Room (a story location entered by MoveToRoom), see README.
namespace Fungus
{
	public abstract class Room : GameController
	{
		public int visitCount;

		internal void Enter()
		{
			Game game = Game.GetInstance();
			game.activeRoom = this;
			View[] views = GetComponentsInChildren<View>();
			if (views.Length > 0) ShowView(views[0]);
			game.commandQueue.CallCommandMethod(gameObject, "OnEnter");
			visitCount++;
		}
	}
}
