/// <summary>
/// Holds one level's saved progress under its level id: two type values, a score, a main-goal flag,
/// three mini-goal flags, and whether the level is opened and completed. Every value except the
/// Sys_LevelType has a setter, so callers update one instance in place rather than building a new
/// one when progress changes.
/// </summary>
[System.Serializable]
public class CurrentDataLevel : CurrentData
{
	private Sys_LevelType levelType;
	private long yourScore;
	/// <summary>
	/// Exposed as GroupType, separately from the Sys_LevelType kept in levelType.
	/// </summary>
	private Level_Type type;
	private bool isMainGoalSuccess;
	private bool isMiniGoal1Success;
	private bool isMiniGoal2Success;
	private bool isMiniGoal3Success;

	private bool isOpened;
	private bool hasCompleted;
	
	/// <summary>
	/// isOpen and isComplete default to false, so a caller that leaves them out creates an
	/// unopened, uncompleted record; pType is stored into type last.
	/// </summary>
	public CurrentDataLevel(string levelId, Sys_LevelType levelType, Level_Type pType, long yourScore, bool isMainGoalSuccess, bool isMiniGoal1Success, bool isMiniGoal2Success, bool isMiniGoal3Success, bool isOpen = false, bool isComplete = false) : base (levelId)
	{
		this.levelType = levelType;
		this.yourScore = yourScore;
		this.isMainGoalSuccess = isMainGoalSuccess;
		this.isMiniGoal1Success = isMiniGoal1Success;
		this.isMiniGoal2Success = isMiniGoal2Success;
		this.isMiniGoal3Success = isMiniGoal3Success;
		this.isOpened = isOpen;
		this.hasCompleted = isComplete;
		this.type = pType;
	}

	/// <summary>
	/// The only value with no setter; it keeps what the constructor was given.
	/// </summary>
	public Sys_LevelType LevelType {
		get {
			return levelType;
		}
	}
	
	public Level_Type GroupType {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	public long YourScore {
		get {
			return yourScore;
		}
		set {
			yourScore = value;
		}
	}

	public bool MainGoalSuccess {
		get {
			return isMainGoalSuccess;
		}
		set {
			isMainGoalSuccess = value;
		}
	}

	public bool MiniGoal1Success {
		get {
			return isMiniGoal1Success;
		}
		set {
			isMiniGoal1Success = value;
		}
	}

	public bool MiniGoal2Success {
		get {
			return isMiniGoal2Success;
		}
		set {
			isMiniGoal2Success = value;
		}
	}

	public bool MiniGoal3Success {
		get {
			return isMiniGoal3Success;
		}
		set {
			isMiniGoal3Success = value;
		}
	}

	public bool IsOpened {
		get {
			return isOpened;
		}
		set {
			isOpened = value;
		}
	}

	public bool HasCompleted {
		get {
			return hasCompleted;
		}
		set {
			hasCompleted = value;
		}
	}

	public override string ToString ()
	{
		return string.Format ("[CurrentDataLevel: levelType={0}, yourScore={1}, type={2}, isMainGoalSuccess={3}, isMiniGoal1Success={4}, isMiniGoal2Success={5}, isMiniGoal3Success={6}, isOpened={7}, hasCompleted={8}, id={9}]", levelType, yourScore, type, isMainGoalSuccess, isMiniGoal1Success, isMiniGoal2Success, isMiniGoal3Success, isOpened, hasCompleted, Id);
	}
}
