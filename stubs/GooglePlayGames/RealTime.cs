// Stand-in for the Google Play Games plug-in's real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer), see README.
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnPeersConnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient
	{
		void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void CreateWithInvitationScreen(uint minOpponents, uint maxOppponents, uint variant, RealTimeMultiplayerListener listener);
		void AcceptFromInbox(RealTimeMultiplayerListener listener);
		void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener);
		void DeclineInvitation(string invitationId);
		void SendMessageToAll(bool reliable, byte[] data);
		void LeaveRoom();
		bool IsRoomConnected();
		List<Participant> GetConnectedParticipants();
		Participant GetSelf();
		Participant GetParticipant(string participantId);
	}

	public class Player
	{
		public string PlayerId { get; private set; }

		internal Player(string playerId)
		{
			PlayerId = playerId;
		}
	}

	public class Participant
	{
		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }
		public Player Player { get; private set; }

		internal Participant(string participantId, string displayName, Player player)
		{
			ParticipantId = participantId;
			DisplayName = displayName;
			Player = player;
		}
	}

	public class Invitation
	{
		public string InvitationId { get; private set; }
		public Participant Inviter { get; private set; }

		internal Invitation(string invitationId, Participant inviter)
		{
			InvitationId = invitationId;
			Inviter = inviter;
		}
	}
}

namespace GooglePlayGames
{
	// A room of the local player and one stand-in opponent that sends every message the player sends back
	// to the player's listener, as its own: the 2-player flow runs on one machine. Only the war's result ('L')
	// is not sent back: the other device only reads it. Every callback comes from a coroutine of a hidden
	// object, on the main thread. When the player leaves a room the opponent is still in, the opponent invites
	// the player to a new game a second later; the inbox holds that invitation until it is accepted or declined.
	class MirrorRoom : IRealTimeMultiplayerClient
	{
		RealTimeMultiplayerListener listener;
		bool connected;
		int room;
		Participant self;
		string pending;
		readonly Participant opponent = new Participant("p_2", "Opponent", null);

		/// <summary>
		/// The opponent counts and the variant are ignored: every room holds the player and the one
		/// mirroring opponent, and setup always succeeds, where the plug-in matches real players.
		/// </summary>
		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			Open(listener);
		}

		/// <summary>
		/// No invitation screen is shown; this opens the same mirrored room at once, where the
		/// plug-in lets the player choose whom to invite.
		/// </summary>
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOppponents, uint variant, RealTimeMultiplayerListener listener)
		{
			Open(listener);
		}

		/// <summary>
		/// No inbox screen is shown: the pending invitation is accepted silently, and with none or
		/// when signed out the call does nothing, where the plug-in opens the inbox for the player
		/// to choose from.
		/// </summary>
		public void AcceptFromInbox(RealTimeMultiplayerListener listener)
		{
			if (pending != null && PlayGamesPlatform.Instance.IsAuthenticated())
				AcceptInvitation(pending, listener);
		}

		/// <summary>
		/// The id is ignored, so any id opens a new mirrored room.
		/// </summary>
		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
		{
			pending = null;
			Open(listener);
		}

		public void DeclineInvitation(string invitationId)
		{
			if (invitationId == pending)
				pending = null;
			Debug.Log("Play Games: invitation " + invitationId + " declined");
		}

		void Open(RealTimeMultiplayerListener newListener)
		{
			room++;
			connected = false;
			listener = newListener;
			self = new Participant("p_1", PlayGamesPlatform.PlayerName, new Player(PlayGamesPlatform.PlayerId));
			Runner().StartCoroutine(SetUp(room));
		}

		IEnumerator SetUp(int id)
		{
			foreach (float percent in new float[] { 20f, 60f, 100f })
			{
				yield return new WaitForSeconds(0.5f);
				if (id != room)
					yield break;
				listener.OnRoomSetupProgress(percent);
			}
			connected = true;
			Debug.Log("Play Games: room connected with " + self.DisplayName + " and " + opponent.DisplayName);
			listener.OnRoomConnected(true);
			listener.OnPeersConnected(new string[] { opponent.ParticipantId });
		}

		public void SendMessageToAll(bool reliable, byte[] data)
		{
			if (connected && (data.Length == 0 || data[0] != 'L'))
				Runner().StartCoroutine(Mirror(room, reliable, (byte[])data.Clone()));
		}

		IEnumerator Mirror(int id, bool reliable, byte[] data)
		{
			yield return null;
			if (id == room && connected)
				listener.OnRealTimeMessageReceived(reliable, opponent.ParticipantId, data);
		}

		public void LeaveRoom()
		{
			if (connected)
				Runner().StartCoroutine(Invite(room));
			room++;
			connected = false;
			if (listener != null)
				Runner().StartCoroutine(Left(listener));
			listener = null;
		}

		IEnumerator Invite(int id)
		{
			yield return new WaitForSeconds(1f);
			pending = "i_" + id;
			if (PlayGamesPlatform.Instance.InvitationDelegate != null)
				PlayGamesPlatform.Instance.InvitationDelegate(new Invitation("i_" + id, opponent), false);
		}

		IEnumerator Left(RealTimeMultiplayerListener oldListener)
		{
			yield return null;
			oldListener.OnLeftRoom();
		}

		public bool IsRoomConnected()
		{
			return connected;
		}

		public List<Participant> GetConnectedParticipants()
		{
			return connected ? new List<Participant> { self, opponent } : new List<Participant>();
		}

		public Participant GetSelf()
		{
			return connected ? self : null;
		}

		public Participant GetParticipant(string participantId)
		{
			return GetConnectedParticipants().Find(p => p.ParticipantId == participantId);
		}

		static PlayGamesRunner runner;

		static PlayGamesRunner Runner()
		{
			if (runner == null)
			{
				GameObject go = new GameObject("PlayGamesRunner");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<PlayGamesRunner>();
			}
			return runner;
		}
	}

	class PlayGamesRunner : MonoBehaviour
	{
	}
}
