/*
 * Defines the social-service interface whose virtual members return neutral defaults: empty
 * strings, null arrays, false, a setup progress of 1 and a first-player answer of true. This lets
 * callers run without a backend. getInstance lazily creates one shared instance of the Google Play
 * Games subclass, so that subclass's overrides replace these defaults at run time. IsSocialSupport
 * is not virtual and reports support only on Android and iPhone players.
 */
using System;
using UnityEngine;

public class NaitoSocial
{
		private static NaitoSocial instance;
	
		public NaitoSocial ()
		{
				
		}

		public static NaitoSocial getInstance ()
		{
				// The shared instance is created on the first call and reused by every later call.
				if (instance == null) {
						instance = new NaitoSocialGPG ();
				}
				return instance;
		}

		public bool IsSocialSupport(){
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						return true;
				} else {
						return false;
				}
		}

		public virtual void InitSocial ()
		{
		}

		public virtual void DestroySocial ()
		{
		}

		public virtual string getUserId ()
		{
				return string.Empty;
		}

		public virtual string getPlayerId ()
		{
				return string.Empty;
		}

		public virtual bool IsAuthenticated ()
		{
				return false;
		}

		public virtual void ShowLeaderboardUI (string id)
		{
		}

		public virtual void ShowAchievement ()
		{
		}

		public virtual void Authenticate (Action<bool> callback)
		{
		}
	
		public virtual void SignOut ()
		{
		
		}

		public virtual void ClearAchievement ()
		{
		}

		public virtual void AcceptInvitation ()
		{
		}

		public virtual void RejectInvitation ()
		{
		}

		public virtual void AcceptFromInbox ()
		{
		}

		public virtual string getParticipantId ()
		{
				return string.Empty;
		}

		public virtual string getOtherPlayerId ()
		{
				return null;
		}

		public virtual string[] participantIds ()
		{
				return null;
		}

		public virtual void CleanUp ()
		{
		}

		public virtual void ShowSavedGames ()
		{
		}
	
		public virtual void SendCommand (char command, string message)
		{

		}

		public virtual void CreateQuickGame (uint GameVariant)
		{
		}

		public virtual void CreateWithInvitationScreen (uint GameVariant)
		{
		}

		/// <summary>
		/// Returning 1 makes room setup read as complete when no multiplayer backend overrides
		/// this.
		/// </summary>
		public virtual float RoomSetupProgress ()
		{
				return 1f;
		}

		public virtual string GetUserDisplayName ()
		{
				return string.Empty;
		}

		/// <summary>
		/// Defaults to true, so without a backend the local player is treated as the first player.
		/// </summary>
		public virtual bool isPlayer1 ()
		{
				return true;
		}
}
