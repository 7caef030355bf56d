// Stand-in for Fungus 1.x's Game (the story's start room, active room and command queue), see README.
using UnityEngine;

namespace Fungus
{
	public class Game : GameController
	{
		public Room activeRoom;
		public CommandQueue commandQueue;

		static Game instance;

		public static Game GetInstance()
		{
			if (instance == null) instance = FindObjectOfType(typeof(Game)) as Game;
			return instance;
		}

		// Host hook: the text of the Say that waits for a tap, else null.
		public static string SayText
		{
			get {
				Game game = GetInstance();
				return game != null && game.commandQueue != null ? game.commandQueue.sayText : null;
			}
		}

		// Host hook: continues the Say that waits.
		public static void Tap()
		{
			Game game = GetInstance();
			if (game != null && game.commandQueue != null) game.commandQueue.Tap();
		}

		void Awake()
		{
			instance = this;
			commandQueue = GetComponent<CommandQueue>();
			if (commandQueue == null) commandQueue = gameObject.AddComponent<CommandQueue>();
		}

		void Start()
		{
			// activeRoom holds the start room.
			if (activeRoom == null) activeRoom = FindObjectOfType(typeof(Room)) as Room;
			if (activeRoom != null) activeRoom.Enter();
		}
	}
}
