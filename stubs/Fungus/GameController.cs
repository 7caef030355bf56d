// Stand-in for Fungus 1.x's GameController (the static story commands, each one queued), see README.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
	public class GameController : MonoBehaviour
	{
		static Dictionary<string, string> strings = new Dictionary<string, string>();

		static CommandQueue Queue
		{
			get { return Game.GetInstance().commandQueue; }
		}

		public static void Call(Action callAction)
		{
			Queue.Add(done => { callAction(); done(); });
		}

		public static void Wait(float duration)
		{
			CommandQueue queue = Queue;
			queue.Add(done => queue.Hold(duration, done));
		}

		public static void Say(string storyText)
		{
			CommandQueue queue = Queue;
			queue.Add(done => queue.Say(storyText, done));
		}

		public static void SetPage(Page page, PageController.Layout pageLayout)
		{
			// Nothing is drawn here, so the page the next Say uses needs no state.
			Queue.Add(done => done());
		}

		public static void SetView(View view)
		{
			Queue.Add(done => { ShowView(view); done(); });
		}

		public static void PanToView(View targetView, float duration)
		{
			CommandQueue queue = Queue;
			// The camera jumps to the view once the duration has passed, where Fungus moves it
			// smoothly over that time; FadeToView does the same here instead of fading.
			queue.Add(done => queue.Hold(duration, () => { ShowView(targetView); done(); }));
		}

		public static void FadeToView(View targetView, float duration)
		{
			PanToView(targetView, duration);
		}

		public static void StartSwipePan(View viewA, View viewB, float duration)
		{
			CommandQueue queue = Queue;
			queue.Add(done => queue.Hold(duration, done));
		}

		public static void StopSwipePan()
		{
			Queue.Add(done => done());
		}

		public static void MoveToRoom(Room room)
		{
			// Entering the room starts a fresh queue, so this command never completes.
			Queue.Add(done => room.Enter());
		}

		public static void SetString(string key, string value)
		{
			Queue.Add(done => { strings[key] = value; done(); });
		}

		public static string GetString(string key)
		{
			string value;
			return strings.TryGetValue(key, out value) ? value : "";
		}

		internal static void ShowView(View view)
		{
			Camera camera = Camera.main;
			if (view == null || camera == null) return;
			Vector3 to = view.transform.position;
			camera.transform.position = new Vector3(to.x, to.y, camera.transform.position.z);
		}
	}
}
