/*
 * Implements the social interface on Google Play Games. InitSocial builds a client configuration
 * with saved games and an invitation handler, installs it and activates the platform as
 * Social.Active; most other members then cast Social.Active back to PlayGamesPlatform. Room
 * creation, messaging, cleanup and player queries are handed to PlayerManager. Incoming
 * invitations are kept in mInvitation, where the accept and reject actions read them, and
 * rejecting declines the invitation and clears that state.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

public class NaitoSocialGPG : NaitoSocial
	{
		
		public NaitoSocialGPG ()
		{
		}

		public override void InitSocial ()
		{
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
				.WithInvitationDelegate(OnInvitationReceived)
				.Build();

				// The configuration is installed before Activate so the platform starts with saved
				// games and the invitation delegate already in place.
				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.DebugLogEnabled = true;
				PlayGamesPlatform.Activate ();
		}

		public override void DestroySocial ()
		{
		}

		/// <summary>
		/// The cast requires InitSocial to have activated Play Games as Social.Active; with any
		/// other active platform the cast throws.
		/// </summary>
		public override bool IsAuthenticated ()
		{
				return ((PlayGamesPlatform)Social.Active).IsAuthenticated ();
		}

		public override string getPlayerId ()
		{
				return PlayerManager.Instance.GetSelf ().Player.PlayerId;
		}

		public override string getParticipantId ()
		{
				return PlayerManager.Instance.GetSelf ().ParticipantId;
		}

		public override string getUserId ()
		{
				return ((PlayGamesPlatform)Social.Active).GetUserId ();
		}

		public override string GetUserDisplayName ()
		{
				return ((PlayGamesPlatform)Social.Active).GetUserDisplayName ();
		}
		public override float RoomSetupProgress ()
		{
				return PlayerManager.Instance.RoomSetupProgress;
		}

		public override bool isPlayer1 ()
		{
				return PlayerManager.Instance.isPlayer1 ();
		}

		/// <summary>
		/// Opens the saved-game picker with at most five entries, allowing deletion but not
		/// creating a new save; the choice arrives in OnSavedGameSelected.
		/// </summary>
		public override void ShowSavedGames ()
		{
				uint maxNumToDisplay = 5;
				bool allowCreateNew = false;
				bool allowDelete = true;
		
				ISavedGameClient savedGameClient = ((PlayGamesPlatform)Social.Active).SavedGame;
				savedGameClient.ShowSelectSavedGameUI("Select saved game",
			                                      maxNumToDisplay,
			                                      allowCreateNew,
			                                      allowDelete,
			                                      OnSavedGameSelected);  
		}

		/// <summary>
		/// Holds the most recently received invitation and its auto-accept flag;
		/// OnInvitationReceived sets them and Clear resets them.
		/// </summary>
		private Invitation mInvitation = null;
		private bool mShouldAutoAccept = false;
		public Invitation Invitation { get { return mInvitation; } }
		public bool ShouldAutoAccept { get { return mShouldAutoAccept; } }
				

			public override void Authenticate (System.Action<bool> callback)
			{
				PlayGamesPlatform.Instance.Authenticate(callback);
			}
		public override void ShowLeaderboardUI (string id)
		{
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (id);
		}

		public override void ShowAchievement ()
		{
				((PlayGamesPlatform)Social.Active).ShowAchievementsUI ();
		}

	 	public override void SignOut ()
		{
				((PlayGamesPlatform)Social.Active).SignOut ();
		}

		public override void ClearAchievement ()
		{
				Debug.Log(":: Android ClearAchievement");
		}

		#region RealTime

		#region RealTime
		public override void CleanUp ()
		{
				PlayerManager.Instance.CleanUp ();
		}

		public override void SendCommand (char command, string message)
		{
				PlayerManager.Instance.SendCommand (command, message);
		}

		public override void CreateQuickGame (uint GameVariant)
		{
				PlayerManager.Instance.CreateQuickGame (GameVariant);	
		}

		public override void CreateWithInvitationScreen (uint GameVariant)
		{
				PlayerManager.Instance.CreateWithInvitationScreen (GameVariant);
		}

		/// <summary>
		/// Uses the invitation stored by OnInvitationReceived and passes its id to PlayerManager;
		/// the stored invitation is kept afterwards.
		/// </summary>
		public override void AcceptInvitation ()
		{
				Invitation inv = Invitation;
				PlayerManager.Instance.AcceptInvitation (inv.InvitationId);
		}

		/// <summary>
		/// Declines only when an invitation is stored, then clears the stored state whether or not
		/// one existed.
		/// </summary>
		public override void RejectInvitation ()
		{
				Invitation inv = Invitation;
				if (inv != null)
				{
						PlayGamesPlatform.Instance.RealTime.DeclineInvitation(mInvitation.InvitationId);
				}
				Clear();
		}

		public override void AcceptFromInbox ()
		{
				PlayerManager.Instance.AcceptFromInbox ();
		}

		/// <summary>
		/// The invitation is stored before anything else, so the AcceptInvitation or
		/// RejectInvitation call triggered here can read it. Auto-accepted invitations skip the
		/// prompt; others show a confirmation naming the inviter, with AcceptInvitation and
		/// RejectInvitation as the two responses.
		/// </summary>
		private void OnInvitationReceived(Invitation inv, bool shouldAutoAccept)
		{
				mInvitation = inv;
				mShouldAutoAccept = shouldAutoAccept;
				
				if (mShouldAutoAccept)
				{
						ZenvirixNaitoManager.Instance.eventManager.SendMessage("AcceptInvitation");
				}
				else
				{
						ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow 
								(Confirmation_Type.Confirmation, 
				                 ZenvirixNaitoManager.Instance.eventManager.gameObject, 
				                 "AcceptInvitation", 
				                 "You are challenged by " + inv.Inviter.DisplayName + ", Accept?", 
				                 false, "RejectInvitation");
				}
		}

		void Clear()
		{
				mInvitation = null;
				mShouldAutoAccept = false;
		}

		#endregion
		#endregion

		#region SaveGame
		/// <summary>
		/// Only logs the outcome; any status other than SavedGameSelected is logged as a load
		/// error.
		/// </summary>
		public void OnSavedGameSelected (SelectUIStatus status, ISavedGameMetadata game) 
		{
				
				if (status == SelectUIStatus.SavedGameSelected) {
						Debug.Log("status :: " + status + " - " + game);
				} else {
						Debug.Log("Error Load");
				}
				
		}
		#endregion

		/// <summary>
		/// Collects the participant ids of everyone currently connected in the real-time room, in
		/// the order the platform returns them.
		/// </summary>
		public override string[] participantIds ()
		{
				List<Participant> participantIds = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();
				List<string> participants = new List<string>();
				foreach (Participant p in participantIds) {
						participants.Add(p.ParticipantId);
				}
				return participants.ToArray();
		
		}

		public override string getOtherPlayerId ()
		{
				return PlayerManager.Instance.GetOtherPlayerId ();
		}
	}
