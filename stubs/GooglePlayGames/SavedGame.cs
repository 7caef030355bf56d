// Stand-in for the Google Play Games plug-in's saved games (GooglePlayGames.BasicApi.SavedGame), see README.
using System;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SelectUIStatus
	{
		SavedGameSelected,
		UserClosedUI
	}

	public interface ISavedGameMetadata
	{
	}

	public interface ISavedGameClient
	{
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
	}
}

namespace GooglePlayGames
{
	// The game writes no saved game, so the chooser has nothing to offer and is closed.
	class SavedGames : ISavedGameClient
	{
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			Debug.Log("Play Games: " + uiTitle + ": no saved games");
			if (callback != null)
				callback(SelectUIStatus.UserClosedUI, null);
		}
	}
}
