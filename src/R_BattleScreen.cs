/*
 * Runs the two-player lobby before a battle. It shows both avatars and hero slot panels, a chat
 * log, a ready toggle and a bet toggle, and starts the battle once both sides are ready. Awake
 * caches child objects by name and subscribes to notifications. OnEnter either resets the lobby
 * and opens a quick game, or, when already connected, resends the local slot data. Four handlers
 * each add a quarter to processDone, and the chat and ready controls appear only when it reaches
 * 1. Outgoing actions go through SendCommand with a one-letter code, and BattleReady starts the
 * PlayGame countdown that loads the level.
 */
using UnityEngine;
using System.Collections;
using Fungus;
using System.Collections.Generic;

public class R_BattleScreen : Room
{
		private tk2dSpriteFromTexture imageAvatarPlayer1;
		private tk2dSpriteFromTexture imageAvatarPlayer2;
		private tk2dTextMesh playerNameA;
		private tk2dTextMesh playerNameB;

		/// <summary>
		/// Inline color codes that SendMessageText puts in front of each chat line's sender name
		/// and its message body.
		/// </summary>
		private string avatarSystemColor = "^cf00f";
		private string avatarPlayerColor = "^c0f0f";
		private string messageColor = "^cffff";
		/// <summary>
		/// Chat lines with the newest at index 0; SendMessageText keeps it at no more than 30
		/// entries.
		/// </summary>
		private List<string> chatBuffer;

		private tk2dUIScrollableArea scrollArea;
		private tk2dTextMesh areaText;
		private GameObject chatboxPanel;

		private tk2dUITextInput inputSendMessage;
		private tk2dUIItem sendButton;
		private tk2dUIToggleControl readyCheckbox;
		private tk2dTextMesh statusText;
		/// <summary>
		/// Content length of the scroll area as set in the scene, read once in Awake;
		/// RefreshTextArea uses it as the upper end of the content size.
		/// </summary>
		private float maxVisibleArea;

		public tk2dSpriteCollectionData frameIconData;
		/// <summary>
		/// Starting world positions of the two avatars; SetAvatarPosition can swap them, and the
		/// reset paths put them back.
		/// </summary>
		private Vector3 positionPlayer1;
		private Vector3 positionPlayer2;
		private BattleAttackerMenuPanel heroPanelPlayerA;
		private BattleAttackerMenuPanel heroPanelPlayerB;
		private GameObject newOpponentRequestBtn;
		private tk2dTextMesh biddingText;
		private tk2dUIToggleControl bidCheckbox;

		/// <summary>
		/// Set by the first SetSlotSettings after a reset, so that repeated slot updates from the
		/// opponent add their quarter to processDone only once.
		/// </summary>
		private bool hasSetSlot;
		/// <summary>
		/// Lobby readiness counted in quarters: own avatar, opponent avatar, avatar position and
		/// first opponent slot data each add 0.25, and RefreshPanel shows the controls at 1.0. Four
		/// additions of 0.25 give exactly 1.0 in binary floating point.
		/// </summary>
		private float processDone;

		void Awake ()
		{
				// Every lookup here goes by child name, so renaming a child in the scene makes the
				// chained call throw here in Awake.
				imageAvatarPlayer1 = transform.FindChild ("PlayerPanel").FindChild ("PlayerA").GetComponent<tk2dSpriteFromTexture> ();
				imageAvatarPlayer2 = transform.FindChild ("PlayerPanel").FindChild ("PlayerB").GetComponent<tk2dSpriteFromTexture> ();

				positionPlayer1 = imageAvatarPlayer1.transform.position;
				positionPlayer2 = imageAvatarPlayer2.transform.position;

				newOpponentRequestBtn = imageAvatarPlayer2.transform.FindChild ("RequestNewOpponentButton").gameObject;

				playerNameA = imageAvatarPlayer1.transform.FindChild ("PlayerNameA").GetComponent<tk2dTextMesh> ();
				playerNameB = imageAvatarPlayer2.transform.FindChild ("PlayerNameB").GetComponent<tk2dTextMesh> ();

				bidCheckbox = transform.FindChild ("PlayerPanel").FindChild ("Bidding").GetComponent<tk2dUIToggleControl> ();
				biddingText = bidCheckbox.transform.FindChild ("Description").GetComponent<tk2dTextMesh> ();

				chatBuffer = new List<string> ();

				GameObject chatContainer = transform.FindChild ("ChatPanel").gameObject;
				scrollArea = chatContainer.transform.FindChild ("ScrollableArea").GetComponent<tk2dUIScrollableArea> ();
				maxVisibleArea = scrollArea.ContentLength;
				areaText = scrollArea.transform.FindChild ("Content").FindChild ("TextArea").GetComponent<tk2dTextMesh> ();
				chatboxPanel = chatContainer.transform.FindChild ("ChatArea").gameObject;

				inputSendMessage = chatboxPanel.transform.FindChild ("TextInput").GetComponent<tk2dUITextInput> ();
				sendButton = chatboxPanel.transform.FindChild ("sendButton").GetComponent<tk2dUIItem> ();

				readyCheckbox = imageAvatarPlayer1.transform.FindChild ("ReadyCheckbox").GetComponent<tk2dUIToggleControl> ();
				statusText = imageAvatarPlayer2.transform.FindChild ("StatusText").GetComponent<tk2dTextMesh> ();

				heroPanelPlayerA = imageAvatarPlayer1.transform.FindChild ("HeroPanel").GetComponent<BattleAttackerMenuPanel> ();
				heroPanelPlayerB = imageAvatarPlayer2.transform.FindChild ("HeroPanel").GetComponent<BattleAttackerMenuPanel> ();
				// Both hero panels are set up before any handler can call LoadData or ResetSlot on
				// them.
				heroPanelPlayerA.Setup ();
				heroPanelPlayerB.Setup ();

				// Each name registered here matches the method of this class that handles it.
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "ChangeProgressBar");

				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "ReadyToPlay");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "ReceivedChatMessage");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "DisconnectPlayer");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "ConnectPlayer");

				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "ChangeAvatarPlayer");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "ChangeAvatarEnemy");

				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "AbortBattle");

				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "SetAvatarPosition");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "SetSlotSettings");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "BattleReady");

				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "RefreshBiddingPanel");
				NotificationCenter.DefaultCenter ().AddObserver (this.gameObject, "SetBiddingPanel");
		}

		void OnEnter ()
		{
				ZenvirixNaitoManager.Instance.admobManager.ShowBannerLoadingScreen ();
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.refreshNavigatorPanel ();
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowNavigatorLayout ();
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideStatusLayout ();
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowStatusSetting ();
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton ();
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton ();

				SceneProperties.enterRoom = false;

				ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup ();

				// Not connected: rebuild the lobby from scratch with default positions, empty
				// slots, hidden controls, no bet and no opponent, then open a new quick game.
				if (!SceneProperties.isBattleConnected) {
						hasSetSlot = false;
						imageAvatarPlayer1.transform.position = positionPlayer1;
						imageAvatarPlayer2.transform.position = positionPlayer2;

						// Starts from zero here; the ChangeAvatarEnemy(null) call below adds the
						// placeholder opponent's quarter, which makes 0.25.
						processDone = 0f;

						heroPanelPlayerA.ResetSlot ();
						heroPanelPlayerB.ResetSlot ();
						VisiblePanel (false);
						readyCheckbox.IsOn = false;

						heroPanelPlayerA.LoadData (SlotDataPost.ConvertSlotDataToSlotDataPost (ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings, ZenvirixNaitoManager.Instance.dataManager.GetGeneralValue ("7")));
						statusText.text = "Waiting...";

						biddingText.text = "No Bets";
						SceneProperties.coinBidding = 0;
						bidCheckbox.gameObject.SetActive (false);

						newOpponentRequestBtn.SetActive (false);

						SceneProperties.imageAvatarBattle2 = null;
						SceneProperties.userIdBattle2 = null;

						NaitoSocial.getInstance ().CreateQuickGame (0);
						ZenvirixNaitoManager.Instance.eventManager.LoadImageAvatar (NaitoSocial.getInstance ().getUserId (), true);

						ChangeAvatarEnemy (null);

						// Turns back on the ready and bet buttons that PlayGame switches off
						// during its countdown.
						readyCheckbox.transform.FindChild ("CheckboxButton").GetComponent<tk2dUIItem> ().enabled = true;
						bidCheckbox.transform.FindChild ("CheckboxButton").GetComponent<tk2dUIItem> ().enabled = true;

						chatBuffer.Clear ();
						SendMessageText ("You enter..");
				} else {
						// Already connected: resend the local slot data with 'T', but only if at
						// least one slot is unlocked. If every slot is locked, or there are none,
						// nothing is loaded or sent.
						bool isValid = false;
						foreach (SlotAttackerData a in ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings) {
								if (!a.SlotLocked) {
										isValid = true;
										break;
								}
						}

						if (isValid) {
								heroPanelPlayerA.LoadData (SlotDataPost.ConvertSlotDataToSlotDataPost (ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings, ZenvirixNaitoManager.Instance.dataManager.GetGeneralValue ("7")));
								NaitoSocial.getInstance ().SendCommand ('T', SlotDataPost.ConvertSlotDataToString (ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings, ZenvirixNaitoManager.Instance.dataManager.GetGeneralValue ("7")));
						}
				}
		}

		void OnReadyClick ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				// The toggle's state goes out as "1" or "0" with command 'R'.
				NaitoSocial.getInstance ().SendCommand ('R', (readyCheckbox.IsOn) ? "1" : "0");
		}

		void AbortBattle ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				// Same teardown as RequestNewOpponent, followed by a move to the title room.
				NaitoSocial.getInstance ().CleanUp ();
				DisconnectPlayer ();
				ZenvirixNaitoManager.Instance.eventManager.CallMethod ("OnR_Other_MoveToTitle");
		}

		void VisiblePanel (bool status)
		{
				chatboxPanel.SetActive (status);
				readyCheckbox.gameObject.SetActive (status);
				// Hiding also clears the opponent's hero slots, so each reset path that hides the
				// controls drops stale opponent data.
				if (!status) {
						heroPanelPlayerB.ResetSlot ();
				}
		}

		void LoadImage (GameObject imageAvatar, tk2dTextMesh playerName, Texture tex2d = null, string name = "[No Player]")
		{
				// A null or destroyed texture, by Unity's object truth test, shows the
				// "profile_pic" placeholder from frameIconData at a larger scale. A real texture
				// is assigned and rebuilt at a scale of 1.35. The name label is set in both cases.
				if (!tex2d) {
						imageAvatar.GetComponent<tk2dSpriteFromTexture> ().texture = null;
						imageAvatar.GetComponent<tk2dSprite> ().SetSprite (frameIconData, "profile_pic");
						imageAvatar.GetComponent<tk2dSprite> ().scale = new Vector3 (6.5f, 5f, 0.1f);
						imageAvatar.GetComponent<tk2dSprite> ().Build ();
				} else {
						imageAvatar.GetComponent<tk2dSpriteFromTexture> ().texture = tex2d;

						imageAvatar.GetComponent<tk2dSprite> ().scale = new Vector3 (1.35f, 1.35f, 0.1f);
						imageAvatar.GetComponent<tk2dSprite> ().Build ();
						imageAvatar.GetComponent<tk2dSpriteFromTexture> ().ForceBuild ();
				}

				playerName.text = name;
		}

		void RefreshTextArea ()
		{
				areaText.text = string.Empty;
				foreach (string a in chatBuffer) {
						areaText.text = areaText.text + a + "\n";
				}

				// Up to 10 lines, the content is exactly the visible area. Above that, the line
				// count is remapped from the range 10 to 30 onto the range between the visible
				// length and maxVisibleArea.
				if (chatBuffer.Count > 10) {
						scrollArea.ContentLength = ZenvirixTools.Remap (chatBuffer.Count, 10, 30, scrollArea.VisibleAreaLength, maxVisibleArea);
				} else {
						scrollArea.ContentLength = scrollArea.VisibleAreaLength;
				}
		}

		void SendMessageText (string message, string username = "")
		{
				// At 30 lines the oldest entry, the last one, is removed before the new one goes
				// in at the front, so the count stays at 30.
				if (chatBuffer.Count >= 30) {
						chatBuffer.RemoveAt (chatBuffer.Count - 1);
				}
				// An empty username marks a system line, which gets the system color and a fixed
				// sender label.
				if (username != string.Empty) {
						chatBuffer.Insert (0, avatarPlayerColor + username + messageColor + ": " + message);
				} else {
						chatBuffer.Insert (0, avatarSystemColor + "Naito" + messageColor + ": " + message);
				}

				RefreshTextArea ();
		}

		void sendMessageToFriends ()
		{                
				// Input of one character or less is ignored, so "a" is neither sent nor shown.
				if (inputSendMessage.Text.Length > 1) {
						ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
						if (NaitoSocial.getInstance ().IsSocialSupport ()) {
								// The raw text is sent with 'M' before any command parsing, so the
								// opponent also sees command lines as ordinary chat.
								NaitoSocial.getInstance ().SendCommand ('M', inputSendMessage.Text);

								// "changelevel N" with N from 1 to 5 sets the battle level and
								// sends it with 'H'. The +1 skips one separator, so "changelevel
								// 3" yields "3". Any failure, including Substring throwing on the
								// bare word, lands in the catch, and the text is shown as chat.
								if (inputSendMessage.Text.ToLower ().IndexOf ("changelevel") == 0) {
										string levelStr = inputSendMessage.Text.ToLower ().Substring ("changelevel".Length + 1);
										try {
												int level = int.Parse (levelStr);
												if (level >= 1 && level <= 5) {
														SceneProperties.loadLevelBattle = level;
														NaitoSocial.getInstance ().SendCommand ('H', SceneProperties.loadLevelBattle.ToString ());
														SendMessageText (SceneProperties.userIdBattle1 + " has changed level to : " + level);
												} else {
														SendMessageText (inputSendMessage.Text, SceneProperties.userIdBattle1);
												}
										} catch {
												SendMessageText (inputSendMessage.Text, SceneProperties.userIdBattle1);
										}
								} else if (inputSendMessage.Text.ToLower ().IndexOf ("bet") == 0) {
										string betStr = inputSendMessage.Text.ToLower ().Substring ("bet".Length + 1);
										try {
												int bet = int.Parse (betStr);
												if (bet >= 0 && bet <= ZenvirixNaitoManager.Instance.dataManager.CurrentCoins && bet <= SceneProperties.coinMaxBidding) {
														SceneProperties.coinMaxBidding = bet;
														NaitoSocial.getInstance ().SendCommand ('X', "" + bet);
														SendMessageText (SceneProperties.userIdBattle1 + " has changed bet coin to : " + bet);

														// An active bet follows the new cap at once.
														if (bidCheckbox.IsOn) {
																SceneProperties.coinBidding = SceneProperties.coinMaxBidding;
																biddingText.text = "Bets: " + SceneProperties.coinMaxBidding;
														}
												} else {
														SendMessageText (inputSendMessage.Text, SceneProperties.userIdBattle1);
												}
										} catch {
												SendMessageText (inputSendMessage.Text, SceneProperties.userIdBattle1);
										}
								} else {
										SendMessageText (inputSendMessage.Text, SceneProperties.userIdBattle1);
								}
						} else {
								// Without social support, the line is only echoed locally under a
								// fixed sender name.
								SendMessageText (inputSendMessage.Text, "Rudi Pamor");
						}
						inputSendMessage.Text = string.Empty;
				}
		}

		void ChangeProgressBar (Notification data)
		{
		}

		void ReceivedChatMessage (Notification data = null)
		{
				SendMessageData result = (SendMessageData)data.data;
				SendMessageText (result.Message, SceneProperties.userIdBattle2);
		}

		void ReadyToPlay (Notification data)
		{
				Dictionary<string, bool> readys = (Dictionary<string, bool>)data.data;
				string otherPlayerId = NaitoSocial.getInstance ().getOtherPlayerId ();
				// Precondition: the dictionary holds the other player's id, or the indexer throws.
				statusText.text = (readys [otherPlayerId]) ? "Ready!" : "Not Ready";

				// Passes the same data on, so the check for both players being ready runs on every
				// update.
				BattleReady (data);
		}

		void LoadPlayGame ()
		{
				// Only PUZZLE levels go to the puzzle scene. Every other type loads the war scene.
				if (SceneProperties.CurrentLevel.type == Sys_LevelType.PUZZLE) {
						Application.LoadLevel ("NaitoPuzzle");
				} else {
						Application.LoadLevel ("NaitoWar");
				}
		}

		void RequestNewOpponent ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				// Drops the current session; DisconnectPlayer then resets the lobby and opens a
				// new quick game.
				NaitoSocial.getInstance ().CleanUp ();
				DisconnectPlayer ();
		}

		void DisconnectPlayer ()
		{
				// Reads userIdBattle2 before it is set to null below.
				SendMessageText (SceneProperties.userIdBattle2 + " Leave..");
				VisiblePanel (false);
				biddingText.text = "No Bets";
				SceneProperties.coinBidding = 0;
				newOpponentRequestBtn.SetActive (false);
				SceneProperties.userIdBattle2 = null;
				SceneProperties.imageAvatarBattle2 = null;
				// The count starts again from our own avatar's quarter, so the panel stays hidden
				// until the next opponent is in.
				processDone = 0.25f;
				hasSetSlot = false;
				// Announces an opponent avatar change with the manager's object as sender; this
				// class observes that name.
				NotificationCenter.DefaultCenter ().PostNotification (ZenvirixNaitoManager.Instance.eventManager.gameObject, "ChangeAvatarEnemy");
				imageAvatarPlayer1.transform.position = positionPlayer1;
				imageAvatarPlayer2.transform.position = positionPlayer2;
				readyCheckbox.IsOn = false;
				statusText.text = "Waiting...";
				NaitoSocial.getInstance ().CreateQuickGame (0);
		}

		void ConnectPlayer ()
		{
				// Only with social support: sends own player id with 'I' and shows the opponent as
				// not ready.
				if (NaitoSocial.getInstance ().IsSocialSupport ()) {
						NaitoSocial.getInstance ().SendCommand ('I', NaitoSocial.getInstance ().getPlayerId ());
						statusText.text = "Not Ready";
				}
		}

		void ChangeAvatarPlayer (Notification data = null)
		{
				// The player's image is shown only when it exists and the player is authenticated;
				// otherwise the placeholder appears. One quarter is counted in every case.
				if (SceneProperties.imageAvatarBattle1 != null) {
						if (NaitoSocial.getInstance ().IsAuthenticated ()) {
								LoadImage (imageAvatarPlayer1.gameObject, playerNameA, SceneProperties.imageAvatarBattle1, SceneProperties.userIdBattle1);
						} else {
								LoadImage (imageAvatarPlayer1.gameObject, playerNameA, null, "[No Player]");
						}
				} else {
						LoadImage (imageAvatarPlayer1.gameObject, playerNameA, null, "[No Player]");
				}
				processDone += 0.25f;
				RefreshPanel ();
		}

		void ChangeAvatarEnemy (Notification data = null)
		{
				// An opponent with an image is announced in chat and enables the new-opponent
				// button; otherwise the placeholder is shown. Unlike the slot quarter, this
				// quarter is added on every call.
				if (SceneProperties.imageAvatarBattle2 != null) {
						LoadImage (imageAvatarPlayer2.gameObject, playerNameB, SceneProperties.imageAvatarBattle2, SceneProperties.userIdBattle2);
						SendMessageText (SceneProperties.userIdBattle2 + " enter..");
						newOpponentRequestBtn.SetActive (true);
				} else {
						LoadImage (imageAvatarPlayer2.gameObject, playerNameB, null, "[No Player]");
				}
				processDone += 0.25f;
				RefreshPanel ();
		}

		void SetSlotSettings (Notification data)
		{
				SlotDataPost datas = (SlotDataPost)data.data;
				// Keeps the opponent's slot data in SceneProperties.enemySetting and shows it on
				// every call, but only the first call after a reset counts a quarter.
				SceneProperties.enemySetting = datas;
				heroPanelPlayerB.LoadData (datas);

				if (!hasSetSlot) {
						processDone += 0.25f;
						hasSetSlot = true;
				}

				RefreshPanel ();
		}

		void RefreshBiddingPanel (Notification data)
		{
				// Hides the bet toggle when the cap or the player's coins are zero or below.
				// Otherwise it shows the toggle and, if it is on, sets the stake to the cap.
				if (SceneProperties.coinMaxBidding <= 0 || ZenvirixNaitoManager.Instance.dataManager.CurrentCoins <= 0) {
						bidCheckbox.gameObject.SetActive (false);
				} else {
						bidCheckbox.gameObject.SetActive (true);

						if (bidCheckbox.IsOn) {
								SceneProperties.coinBidding = SceneProperties.coinMaxBidding;
								biddingText.text = "Bets: " + SceneProperties.coinMaxBidding;
						}
				}
		}

		void SetBiddingPanel (Notification data)
		{
				// Mirrors the opponent's bid, parsed from a string, onto the toggle and label, and
				// is skipped while the toggle is hidden. Any value above zero turns the toggle on.
				if (bidCheckbox.gameObject.activeSelf) {
						int bid = int.Parse ((string)data.data);
						if (bid > 0) {
								bidCheckbox.IsOn = true;
								biddingText.text = "Bets: " + bid;
						} else {
								bidCheckbox.IsOn = false;
								biddingText.text = "No Bets";
						}
				}
		}

		void OnBiddingClick ()
		{
				// The stake is limited by both coins and cap: 30 coins against a cap of 100 stakes
				// 30. Switched off, the stake is 0. The result is sent with 'E' either way.
				if (bidCheckbox.IsOn) {
						SceneProperties.coinBidding = Mathf.Min (ZenvirixNaitoManager.Instance.dataManager.CurrentCoins, SceneProperties.coinMaxBidding);
						biddingText.text = "Bets: " + SceneProperties.coinBidding;
				} else {
						SceneProperties.coinBidding = 0;
						biddingText.text = "No Bets";
				}

				NaitoSocial.getInstance ().SendCommand ('E', "" + SceneProperties.coinBidding);
		}

		void SetAvatarPosition (Notification data)
		{
				string position = data.data.ToString ();

				// "P1" keeps the default layout; any other value swaps the two avatars' positions.
				if (position == "P1") {
						imageAvatarPlayer1.transform.position = positionPlayer1;
						imageAvatarPlayer2.transform.position = positionPlayer2;
				} else {
						imageAvatarPlayer1.transform.position = positionPlayer2;
						imageAvatarPlayer2.transform.position = positionPlayer1;
				}

				processDone += 0.25f;
				RefreshPanel ();
		}

		void RefreshPanel ()
		{
				if (processDone >= 1.0f) {
						VisiblePanel (true);
				}
		}

		void BattleReady (Notification data = null)
		{
				Dictionary<string, bool> readys = (Dictionary<string, bool>)data.data;
				string playerId = NaitoSocial.getInstance ().getParticipantId ();
				string otherPlayerId = NaitoSocial.getInstance ().getOtherPlayerId ();

				// Starts the countdown only when both ids map to true; both ids must be present in
				// the dictionary.
				if (readys [playerId] == true && readys [otherPlayerId] == true) {
						StartCoroutine (PlayGame (5));
				}
		}

		IEnumerator PlayGame (int counter)
		{              
				// Locks the ready, bet and abort controls and takes the stake from coins before
				// counting, so nothing changes during the count. A counter of 5 shows 5, 4, 3, 2,
				// 1 at one second each, then waits one more second after "Load Game..", six
				// seconds in all.
				readyCheckbox.transform.FindChild ("CheckboxButton").GetComponent<tk2dUIItem> ().enabled = false;
				gameObject.transform.FindChild ("AbortButton").gameObject.SetActive (false);

				bidCheckbox.transform.FindChild ("CheckboxButton").GetComponent<tk2dUIItem> ().enabled = false;
				ZenvirixNaitoManager.Instance.dataManager.SubstractCoin (SceneProperties.coinBidding);

				for (int i=counter; i>=1; i--) {
						SendMessageText ("" + i);
						ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.COUNTDOWN);
						yield return new WaitForSeconds (1);
				}

				SendMessageText ("Load Game..");
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK_ATTACK);
				yield return new WaitForSeconds (1);
				SceneProperties.enterRoom = false;

				// The level number comes from loadLevelBattle, which the changelevel chat command
				// can set. LoadPlayGame is handed to the loading screen before the transition
				// starts.
				PuzzleLevelData levelData = LevelDataCollections.getInstance ().getLevelData (SceneProperties.loadLevelBattle, Level_Type.BATTLE_WAR);
				SceneProperties.CurrentLevel = levelData;
				ZenvirixNaitoManager.Instance.eventManager.LoadingScreen.delegateEvent = LoadPlayGame;
				ZenvirixNaitoManager.Instance.eventManager.CallMethod ("OnR_LoadingScreen_Transition");
				ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();

				yield return null;
		}

}
