// Stand-in for Fungus 1.x's CommandQueue (runs the queued story commands one after another), see README.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
	public class CommandQueue : MonoBehaviour
	{
		// A command gets the action to call when it is done; the first one is the one running.
		List<Action<Action>> commands = new List<Action<Action>>();
		int clears;
		float holdLeft;
		Action onHoldEnd;
		Action onTap;
		internal string sayText;

		public int CommandSize
		{
			get { return commands.Count; }
		}

		public void CallCommandMethod(GameObject target, string methodName)
		{
			Clear();
			target.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
			Execute();
		}

		internal void Add(Action<Action> command)
		{
			commands.Add(command);
		}

		internal void Hold(float seconds, Action then)
		{
			holdLeft = seconds;
			onHoldEnd = then;
		}

		internal void Say(string text, Action then)
		{
			sayText = text;
			Console.WriteLine("Say: " + text);
			onTap = then;
		}

		internal void Tap()
		{
			Action then = onTap;
			if (then == null) return;
			onTap = null;
			sayText = null;
			then();
		}

		void Clear()
		{
			commands.Clear();
			clears++;
			onHoldEnd = null;
			onTap = null;
			sayText = null;
		}

		void Execute()
		{
			if (commands.Count == 0) return;
			int run = clears;
			commands[0](() => {
				// A command that was cleared while it ran must not touch the new queue.
				if (run != clears) return;
				commands.RemoveAt(0);
				Execute();
			});
		}

		void Update()
		{
			if (onHoldEnd == null) return;
			holdLeft -= Time.deltaTime;
			if (holdLeft > 0) return;
			Action then = onHoldEnd;
			onHoldEnd = null;
			then();
		}
	}
}
