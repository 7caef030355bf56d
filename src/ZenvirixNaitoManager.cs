/*
 * Acts as the scene-aware hub that owns references to the ads, data, event UI, payment, puzzle and
 * war managers and turns each one on or off for the loaded scene. ALLSetup or SetupFirst registers
 * the first caller as the shared instance, keeps it and its managers alive across scene loads in
 * play mode, and posts an initial load-progress notification. ALLSetup then enables the set of
 * managers the current scene needs. Update turns the Escape key into alert dismissal, pausing,
 * quitting or navigation, depending on the scene and the Fungus room.
 */
using UnityEngine;

/// <summary>
/// Because the component also runs in the editor, every DontDestroyOnLoad in the registration
/// blocks is limited to play mode by Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class ZenvirixNaitoManager : MonoBehaviour {
	public tk2dSpriteCollectionData componentCollections;
	public ZenvirixAdsManager admobManager;
	public ZenvirixDataManager dataManager;
	public ZenvirixEventUIManager eventManager;
    public ZenvirixPaymentManager paymentManager;
	public ZenvirixPuzzleManager puzzleManager;
	public ZenvirixWarManager warManager;

	private static ZenvirixNaitoManager instance;

	/// <summary>
	/// Reads the scene name on every access. Any scene other than the three listed, including one
	/// loaded additively under a new name, yields OTHER.
	/// </summary>
	public Sys_ActiveScreen CurrentScreen {
		get {
			if (Application.loadedLevelName == "MenuScreen") {
				return Sys_ActiveScreen.MENU;
			} else if (Application.loadedLevelName == "NaitoPuzzle") {
				return Sys_ActiveScreen.PUZZLE;
			} else if (Application.loadedLevelName == "NaitoWar") {
				return Sys_ActiveScreen.WAR;
			} else {
				return Sys_ActiveScreen.OTHER;
			}
		}
	}

	/// <summary>
	/// Never returns null. If none exists in the scene, a new GameObject gets a fresh component
	/// whose manager fields are all unset.
	/// </summary>
	public static ZenvirixNaitoManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(ZenvirixNaitoManager)) as ZenvirixNaitoManager;
				if (instance == null) {
					GameObject g = new GameObject ("ZenvirixNaitoManager");
					instance = g.AddComponent<ZenvirixNaitoManager> ();
				}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The first caller becomes the instance. A later duplicate removes only its own component, not
	/// its GameObject, and returns before any notification or setup.
	/// </summary>
	public void ALLSetup() {
		if (instance == null) {
			instance = this;
			if (Application.isPlaying) {
				DontDestroyOnLoad (gameObject);
                DontDestroyOnLoad (admobManager.gameObject);
                DontDestroyOnLoad (dataManager.gameObject);
                DontDestroyOnLoad (eventManager.gameObject);
                DontDestroyOnLoad (paymentManager.gameObject);
                DontDestroyOnLoad (puzzleManager.gameObject);
                DontDestroyOnLoad (warManager.gameObject);
			}
		} else if (Instance != this) {
			Debug.Log ("Discarding unnecessary ZenvirixNaitoManager instance.");
			Destroy (this);
			return;
		}
        // Reports 0.1 as the load fraction with the "UpdateProgressLoadGame" notification, sent
        // from this GameObject.
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Init Setup..", 0.1f));

		// The event manager is set up first in every branch. MENU disables puzzle and war, PUZZLE
		// disables only war, WAR enables all six, and OTHER enables only the event manager.
		if (CurrentScreen == Sys_ActiveScreen.MENU) {
			SetupEventManager ();
			SetupAdmobManager ();
			SetupDataManager ();
            SetupPaymentManager();

			if (puzzleManager != null) {
				puzzleManager.DisableMe ();
			}
			if (warManager != null) {
				warManager.DisableMe ();
			}
		} else if (CurrentScreen == Sys_ActiveScreen.OTHER) {
			SetupEventManager ();
		} else if (CurrentScreen == Sys_ActiveScreen.WAR) {
			SetupEventManager ();
			SetupAdmobManager ();
			SetupDataManager ();
            SetupPaymentManager();
			SetupWarManager();
			SetupPuzzleManager ();
		} else if (CurrentScreen == Sys_ActiveScreen.PUZZLE) {
			SetupEventManager ();
			SetupAdmobManager ();
			SetupDataManager ();
            SetupPaymentManager();

			if (warManager != null) {
				warManager.DisableMe();
			}

			SetupPuzzleManager ();
		}
	}
	
	/// <summary>
	/// Each manager is skipped when unassigned, so this works on a partly wired instance.
	/// </summary>
	public void DisableAll() {
		if (admobManager != null) {
			admobManager.DisableMe ();
		}

		if (dataManager != null) {
			dataManager.DisableMe ();
		}

		if (eventManager != null) {
			eventManager.DisableMe ();
		}

		if (paymentManager != null) {
			paymentManager.DisableMe ();
		}

		if (puzzleManager != null) {
			puzzleManager.DisableMe ();
		}

		if (warManager != null) {
			warManager.DisableMe ();
		}
	}
	
	/// <summary>
	/// Performs the same registration and progress post as ALLSetup but enables no managers, so a
	/// later Setup call must follow for any manager to be turned on.
	/// </summary>
	public void SetupFirst() {
		if (instance == null) {
			instance = this;
			if (Application.isPlaying) {
				DontDestroyOnLoad (gameObject);
				DontDestroyOnLoad (admobManager.gameObject);
				DontDestroyOnLoad (dataManager.gameObject);
				DontDestroyOnLoad (eventManager.gameObject);
                DontDestroyOnLoad (paymentManager.gameObject);
				DontDestroyOnLoad (puzzleManager.gameObject);
				DontDestroyOnLoad (warManager.gameObject);
			}
		} else if (Instance != this) {
			Debug.Log ("Discarding unnecessary ZenvirixNaitoManager instance.");
			Destroy (this);
			return;
		}
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Init Setup..", 0.1f));
    }
    
	/// <summary>
	/// Each Setup method follows this pattern: do nothing when the reference is unset, otherwise
	/// enable the manager and mark its GameObject to survive scene loads.
	/// </summary>
	public void SetupAdmobManager() {
		if (admobManager != null) {
            admobManager.EnableMe ();
            DontDestroyOnLoad (admobManager.gameObject);
        }
    }
    
	public void SetupDataManager() {
		if (dataManager != null) {
            dataManager.EnableMe ();
            DontDestroyOnLoad (dataManager.gameObject);
        }
    }
    
	public void SetupEventManager() {
		if (eventManager != null) {
            eventManager.EnableMe ();
            DontDestroyOnLoad (eventManager.gameObject);
        }
    }
    
    public void SetupPaymentManager()
    {
        if (paymentManager != null)
        {
            paymentManager.EnableMe();
            DontDestroyOnLoad(paymentManager.gameObject);
        }
    }
    
	public void SetupPuzzleManager() {
		if (puzzleManager != null) {
            puzzleManager.EnableMe ();
            DontDestroyOnLoad (puzzleManager.gameObject);
        }
    }
    
	public void SetupWarManager() {
		if (warManager != null) {
            warManager.EnableMe ();
            DontDestroyOnLoad (warManager.gameObject);
        }
    }
	
	/// <summary>
	/// Handles the Escape key, which is the Android back button. It is ignored while a tutorial
	/// shows, during the title splash and loading rooms, and while Fungus commands are still
	/// queued.
	/// </summary>
	private void Update() {
        //android back button pressed
        if (Input.GetKeyDown(KeyCode.Escape) && !SceneProperties.IsTutorialShow)
        {
            if (Fungus.Game.GetInstance() == null || (Fungus.Game.GetInstance().activeRoom.name != "R_TitleSplashScreen" && Fungus.Game.GetInstance().activeRoom.name != "R_LoadingScreen" && Fungus.Game.GetInstance().commandQueue.CommandSize == 0))
            {
                // An open alert takes priority. All alerts are hidden unless the info alert is
                // showing or the puzzle has a finished game.
                if (Instance.eventManager.IsAlertMessageShow)
                {
                    if (!Instance.eventManager.InfoAlert.IsShow)
                    {
                        if (puzzleManager.WinningCondition == null || !puzzleManager.WinningCondition.IsGameOver)
                        {
                            Instance.eventManager.HideAllAlert();
                        }
                    }
                }
                else
				{
					// In the menu scene the action depends on the Fungus room: a two-player battle
					// is aborted, the title screen quits, and any other room goes back to the
					// title.
					if (CurrentScreen == Sys_ActiveScreen.MENU) {
						if (Fungus.Game.GetInstance().activeRoom.name == "R_Battle2P") {
							NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "AbortBattle");
						} else if (Fungus.Game.GetInstance().activeRoom.name == "R_TitleScreen") {
	                        Instance.eventManager.CallMethod("OnR_TitleScreen_ClickQuit");
	                    } else {
	                        Instance.eventManager.CallMethod("OnR_Other_MoveToTitle");
	                    }
					} else if (CurrentScreen == Sys_ActiveScreen.WAR || CurrentScreen == Sys_ActiveScreen.PUZZLE) {
						// In gameplay scenes the first press pauses, and a press while paused asks
						// to confirm quitting.
						if (!Instance.eventManager.IsPause) {
							NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "PauseGame");
						} else {
							NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowQuitGameAlert");
						}
					}
                }
            }
        }
    }
}
