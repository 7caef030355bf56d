/*
 * Singleton listener for Google Play Games real-time rooms that runs a two-player match. The API
 * methods start or join a room with this instance as listener, and the room callbacks update the
 * game state and pass events to the UI as notifications. Every message is one command character
 * followed by a UTF-8 payload; SendCommand builds it and ConvertCommandToString splits it. On
 * connection, the client whose participant id sorts first picks the creator (P1) and a battle
 * level and sends both, and each client then shares its slot settings and coins. Ready flags per
 * participant live in mReadyPlayer, which both local sends and received 'R' messages write.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Fungus;

public class PlayerManager : RealTimeMultiplayerListener {
	// Name of the RTMP track we create (we only have one), which tracks the
	// race progress of all players.
	private const string RaceTrackName = "PlayerType";

	// Number of additional players (aka opponents).
	private const int QuickGameOpponents = 1;

	// game variant numbers
	private const int MatchGameVariant = 0;
	private const int WarGameVariant = 1;

	// Minimum and maximum players for the room to be created in quick game.
	// For us, that means min = 2 (local player + 1 additional player).
	// max = 2 (local player + 1 additional player - we only need 2 players
	// for a quick game).
	private const int MinOpponents = 1;
	private const int MaxOpponents = 1;

	// Points to collect to finish the race.
	private const int PointsToFinish = 100;

	// For our fake progress bar during setup, how fast we run the progress bar
	// (in percentage per second)
	private const float FakeProgressSpeed = 1f;

	// Our fake progress bar runs until it hits this cap (in percentage)
	private const float MaxFakeProgress = 30f;

	// Current state of the game
	private GameState mGameState;

	// We keep track of our player's finish order
	private int mFinishRank = 0;
	/// <summary>
	/// Latest real percentage from the room setup callback; RoomSetupProgress adds fake progress on
	/// top of it.
	/// </summary>
	private float mRoomSetupProgress = 0f;
	/// <summary>
	/// Time of construction, which is the zero point for the fake progress in RoomSetupProgress.
	/// </summary>
	private float mRoomSetupStartTime;

	/// <summary>
	/// Playing is set on a successful connection and SetupFailed on a failed one. Aborted is set
	/// when a peer disconnects, when the room is left before Finished, or when CleanUp leaves a
	/// connected room.
	/// </summary>
	public enum GameState { SettingUp, Playing, Finished, SetupFailed, Aborted };

	/// <summary>
	/// Ready flag per participant id; AddReadyParticipant upserts, so a repeated id overwrites its
	/// entry instead of throwing.
	/// </summary>
	private Dictionary<string, bool> mReadyPlayer = new Dictionary<string, bool> ();
	private string mMyParticipantId = string.Empty;
	/// <summary>
	/// Participant id of P1; null until it is chosen or received, and reset to null when a peer
	/// disconnects.
	/// </summary>
	private string creatorParticipantId;
	/// <summary>
	/// Private, so instances come only from Instance; each one starts in SettingUp with no creator.
	/// </summary>
	private PlayerManager() {
		mRoomSetupStartTime = Time.time;
		mReadyPlayer.Clear ();
		mGameState = GameState.SettingUp;
		creatorParticipantId = null;
	}

	// singleton pattern
	static private PlayerManager sInstance = null;

	#region API

	/// <summary>
	/// Leaves any connected room first so the new match does not start while still in an old one.
	/// The opponent count is passed as both minimum and maximum, so the room waits for exactly one
	/// opponent.
	/// </summary>
	public void CreateQuickGame(uint GameVariant) {
		if (GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected ()) {  
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
		}
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.CreateQuickGame (QuickGameOpponents, 
			QuickGameOpponents, GameVariant, sInstance); 
	}

	/// <summary>
	/// Uses the same one-opponent minimum and maximum as the quick game, with this singleton as
	/// listener.
	/// </summary>
	public void CreateWithInvitationScreen(uint GameVariant) {
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen (
			QuickGameOpponents, QuickGameOpponents, GameVariant, sInstance);
	}

	public void AcceptFromInbox() {
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.AcceptFromInbox (sInstance);
	}

	public void AcceptInvitation(string invitationId) {
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitationId, sInstance);
	}

	public GameState State {
		get {
			return mGameState;
		}
	}
	#endregion

	#region MANAGEMENT

	/// <summary>
	/// Creates the single instance lazily on first access; after CleanUp clears it, the next access
	/// builds a new one with fresh state and a fresh setup timer.
	/// </summary>
	public static PlayerManager Instance {
		get {
			if (sInstance == null) {
				sInstance = new PlayerManager ();
			}
			return sInstance;
		}
	}



	public int FinishRank {
		get {
			return mFinishRank;
		}
	}

	/// <summary>
	/// Returns true when no creator is known, which is the case after a peer disconnect clears it;
	/// otherwise returns true only if this client is the creator.
	/// </summary>
	public bool isPlayer1(){
		if (string.IsNullOrEmpty(creatorParticipantId)) { //When disconnect
			return true;
		} else { 
			if(creatorParticipantId == mMyParticipantId){
				return true; 
			}else{
				return false;
			}
		}
	}

	public void OnRoomSetupProgress(float percent) {
		mRoomSetupProgress = percent;
		NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "ChangeProgressBar",mRoomSetupProgress); 
	}


	public void OnRoomConnected(bool success) {
		if (success) {
			SceneProperties.isBattleConnected = true;
			mGameState = GameState.Playing;
			// The own id must be set before creator handling, because SetCreatorParticipant and
			// the election below compare against it.
			mMyParticipantId = GetSelf ().ParticipantId;
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "ConnectPlayer", "OnRoomConnected "+mMyParticipantId); 
			List<Participant> players = GetPlayers ();
			string[] ParticipantIds = new string[players.Count];
			// Every connected participant, including self, starts as not ready.
			for (int i = 0; i < players.Count; i++) {
				ParticipantIds [i] = players [i].ParticipantId;
				AddReadyParticipant (ParticipantIds[i], false);
			}
			// Elects only when no creator is known yet. If a 'W' arrived earlier it is applied
			// again here, so the avatar position is posted now that the own id is set.
			if (string.IsNullOrEmpty (creatorParticipantId)) {
				if (ParticipantIds.Length > 1) {
					Array.Sort (ParticipantIds);// sort by participant id, to have code execute on all clients
					// Only the client with the smallest id runs the election, so it happens once
					// per room.
					if (ParticipantIds [0] == mMyParticipantId) {
						// Random.Range(0f, 1f) rounded gives 0 or 1, an index into the connected
						// players, so either player can become P1.
						int abc = Mathf.RoundToInt (UnityEngine.Random.Range (0f, 1f));
						Participant PP1 = GetPlayers () [abc];
						// Applied locally first, then sent to the others as 'W' with the creator
						// id and 'H' with the level.
						SetCreatorParticipant (PP1.ParticipantId);
						// The integer overload of Range excludes the upper bound, so the level is
						// 1 to 5.
						int randomLevelBattle = UnityEngine.Random.Range (1, 6);
						SceneProperties.loadLevelBattle = randomLevelBattle;
						SendCommand ('W', PP1.ParticipantId);
						SendCommand ('H', SceneProperties.loadLevelBattle.ToString ());
					}
				}
			} else {
				SetCreatorParticipant (creatorParticipantId);
			}
			// Becomes true when at least one attacker slot has a tile type other than NONE. Only
			// then are the slot settings sent as 'T', together with general value "7".
			bool checkHasEmptySlot = false;
			foreach (SlotAttackerData data in ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings) {
				if (data.Tiles != Slot_TilesType.NONE) {
					checkHasEmptySlot = true;
					break;
				}
			}
			if (checkHasEmptySlot) {
				SendCommand ('T', SlotDataPost.ConvertSlotDataToString (ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings, ZenvirixNaitoManager.Instance.dataManager.GetGeneralValue("7")));
			}
			// The own coin count goes out as 'X'; the receiver caps it at 500.
			SendCommand ('X', "" + ZenvirixNaitoManager.Instance.dataManager.CurrentCoins);
		} else {
			mGameState = GameState.SetupFailed;
		}
	}

	/// <summary>
	/// A finished game stays Finished; any other state becomes Aborted.
	/// </summary>
	public void OnLeftRoom() {
		if (mGameState != GameState.Finished) {
			mGameState = GameState.Aborted;
		}
	}

	public void OnPeersConnected(string[] participantIds) {
	}

	/// <summary>
	/// Stores the creator and, once the own id is known, posts P1 or P2 for the avatar side. Before
	/// that, only the id is stored.
	/// </summary>
	private void SetCreatorParticipant(string id){
		creatorParticipantId = id;
		if (!string.IsNullOrEmpty (mMyParticipantId)) {
			if(id == mMyParticipantId){
				NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SetAvatarPosition","P1");
			}else{
				NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SetAvatarPosition","P2");
			}
		}
	}

	/// <summary>
	/// Any peer loss aborts the match and clears the creator, so isPlayer1 returns true afterwards.
	/// </summary>
	public void OnPeersDisconnected(string[] participantIds) {
		mGameState = GameState.Aborted;
		creatorParticipantId = null;
		NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "DisconnectPlayer"); 
	}

	/// <summary>
	/// Dispatches on the first byte. Null or empty data is ignored, and for every command the
	/// remaining bytes are decoded as the payload.
	/// </summary>
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) {
		if (data == null || data.Length == 0) {
			return;
		}
		char messageType = (char)data[0];
		string message = ConvertCommandToString (data);
		// A chat message is dropped if the sender is not a known participant.
		if (data [0] == 'M') { //Chat
			Participant pp = GetParticipant (senderId);
			if (pp == null) {
				return;
			}
			SendMessageData sendMessageData = new SendMessageData (message, pp.ParticipantId, pp.DisplayName);
			NotificationCenter.DefaultCenter ().PostNotification (ZenvirixNaitoManager.Instance.eventManager.gameObject, "ReceivedChatMessage", sendMessageData); 
		} else if (data [0] == 'R') { //READY
			// Payload "1" marks the sender ready; any other payload marks it not ready.
			if (message == "1") {
				AddReadyParticipant (senderId, true);
			} else {
				AddReadyParticipant(senderId,false);
			}
			// ReadyToPlay is posted only for the opponent's messages and carries the whole ready
			// dictionary.
			if (senderId == GetOtherPlayerId ()) {
				NotificationCenter.DefaultCenter ().PostNotification (ZenvirixNaitoManager.Instance.eventManager.gameObject, "ReadyToPlay", mReadyPlayer); 
			}
		} else if (data [0] == 'W') { //Master Acknowledged
			SetCreatorParticipant(message);
		} else if (data [0] == 'I') { //UserInfo
			ZenvirixNaitoManager.Instance.eventManager.LoadImageAvatar(message, false);
		} else if (data [0] == 'K') { //Enter Room
			SceneProperties.enterRoom = true;
		} else if (data [0] == 'T') { //TowerSetting
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SetSlotSettings",SlotDataPost.ConvertStringToSlotDataPost(message)); 
		} else if (data [0] == 'P') { //Pause
			string pauseMessage = message;
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
			// "0" requests pause and anything else requests unpause. Each branch posts PauseGame
			// only when the local IsPause state differs from the request.
			if (pauseMessage == "0") { //Pause
				if (!ZenvirixNaitoManager.Instance.eventManager.IsPause) {
					NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "PauseGame"); 
				}
			} else { //unpause
				if (ZenvirixNaitoManager.Instance.eventManager.IsPause) {
					NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "PauseGame"); 
				}
			}
		} else if (data [0] == 'C') {
			ZenvirixNaitoManager.Instance.puzzleManager.ShowPuzzleBoard();
		} else if (data [0] == 'L') { //Send to receiver whether win or lose
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "WhoWin",message); 
		} else if (data [0] == 'S') { //Summon Hero in Network
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SummonHeroInNetwork",message); 
		} else if (data [0] == 'Y') { //Start Battle

		} else if (data [0] == 'J') { //Sync Score
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SyncScore",message); 
		} else if (data [0] == 'B') { //Sync Treasure
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SyncTreasure",message); 
		} else if (data [0] == 'H') { //SceneProperties.loadLevelBattle
			// A payload that is not an integer falls back to level 1, e.g. "abc" gives 1.
			try{
				SceneProperties.loadLevelBattle = int.Parse(message);
			}catch{
				SceneProperties.loadLevelBattle = 1;
			}
		} else if (data [0] == 'X') { //Coin Max
			int coinMax;
			// Non-numeric payloads are ignored. Numeric ones are capped, e.g. "750" stores 500 and
			// "300" stores 300, while the notification still carries the raw text.
			if (!int.TryParse(message, out coinMax)) {
				return;
			}
			SceneProperties.coinMaxBidding = Mathf.Min(500,coinMax);
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "RefreshBiddingPanel",message); 
		} else if (data [0] == 'E') {
			NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "SetBiddingPanel",message); 
		}
	} 

	public Participant GetSelf() {
		return GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf ();
	}

	/// <summary>
	/// Returns the first connected participant whose id differs from the own one, or null when
	/// nobody else is connected.
	/// </summary>
	public string GetOtherPlayerId() {
		foreach (Participant p in GetPlayers()) {
			if (p.ParticipantId != mMyParticipantId) {
				return p.ParticipantId;
			}
		}
		return null;
	}

	public List<Participant> GetPlayers() {
		return GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();
	}

	public Participant GetParticipant(string participantId) {
		return GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetParticipant (participantId);
	}

	/// <summary>
	/// Frames the message as one command byte followed by the UTF-8 bytes; e.g. ('X', "42") becomes
	/// 'X','4','2'. The char is cast to a single byte, so commands are single-byte characters like
	/// the letters used here.
	/// </summary>
	public void SendCommand(char command, string message){
		byte[] stringInBytes = System.Text.Encoding.UTF8.GetBytes(message);
		byte[] messageToSend = new byte[stringInBytes.Length + 1];
		messageToSend [0] = (byte)command;
		System.Buffer.BlockCopy(stringInBytes, 0, messageToSend, 1, stringInBytes.Length);
		// A ready command also updates the own entry and posts BattleReady locally before sending,
		// so the local dictionary shows the own choice at once.
		if (command == 'R') {
			if (message == "1") {
				mReadyPlayer [mMyParticipantId] = true;
			} else if (message == "0") {
				mReadyPlayer [mMyParticipantId] = false;
			} 
			NotificationCenter.DefaultCenter ().PostNotification (ZenvirixNaitoManager.Instance.eventManager.gameObject,
				"BattleReady", mReadyPlayer); 
		}
		// Sent reliably to all other participants.
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, messageToSend);
	}

	/// <summary>
	/// Callers must pass at least one byte. The first byte is dropped and the rest is decoded as
	/// UTF-8, so a lone command byte gives an empty string.
	/// </summary>
	private string ConvertCommandToString(byte[] data){
		byte[] theData = new byte[data.Length - 1];  // -1 of the length, because the command byte gets removed
		System.Buffer.BlockCopy(data, 1, theData, 0, theData.Length);
		return System.Text.Encoding.UTF8.GetString( theData );
	}
		
	/// <summary>
	/// True only when each connected participant has a true entry; with no connected participants
	/// it returns true.
	/// </summary>
	private bool checkParticipantReady(){
		foreach (Participant p in GetPlayers()) {
			if (!mReadyPlayer.ContainsKey( p.ParticipantId) || !mReadyPlayer[p.ParticipantId]) {
				return false;
			}
		}
		return true;
	}

	private void AddReadyParticipant(string userId,bool value){
		if (mReadyPlayer.ContainsKey (userId)) {
			mReadyPlayer [userId] = value;
		} else {
			mReadyPlayer.Add (userId, value);
		}
	}

	/// <summary>
	/// Does nothing unless a room is connected. In that case it leaves the room, marks Aborted and
	/// drops the singleton, so the next Instance access starts fresh.
	/// </summary>
	public void CleanUp() {
		if (GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected ()) {
			GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
			mGameState = GameState.Aborted;
			sInstance = null;
		}
	}

	private void RemovePlayerFor(string participantId) {
	}

	/// <summary>
	/// Adds time-based fake progress (1 percent per second, capped at 30) to the reported percent
	/// and caps the sum at 99. E.g. 10 s after construction with 50 reported gives 60; 40 s with 80
	/// reported gives 30 + 80 = 110, returned as 99.
	/// </summary>
	public float RoomSetupProgress {
		get {
			// compute fake progress
			float fakeProgress = (Time.time - mRoomSetupStartTime) * FakeProgressSpeed;
			if (fakeProgress > MaxFakeProgress) {
				fakeProgress = MaxFakeProgress;
			}
			float p = mRoomSetupProgress + fakeProgress;
			return p < 99f ? p : 99f;
		}
	}
	#endregion
}
