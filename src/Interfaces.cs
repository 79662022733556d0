using UnityEngine;



public enum SMGroupStatus
{
    /// <summary>
    /// The group is a new one and the player never visited it before
    /// </summary>
    New = 0,

    /// <summary>
    /// The group is open and ready to be played
    /// </summary>
    Open = 1,

    /// <summary>
    /// The group was visited but is not done yet
    /// </summary>
    Visited = 2,

    /// <summary>
    /// The group is finished
    /// </summary>
    Done = 3
}



/// <summary>
///   Describes a configuration adapter for use with a scene manager.
/// </summary>
public interface SMIConfigurationAdapter
{
    /// <summary>
    ///   The name of the scene group.
    /// </summary>
    string Name { get; }

    /// <summary>
    ///   The ids of all the levels in this group.
    /// </summary>
    string[] Levels { get; }

    /// <summary>
    /// The ids of all the groups in this configuration
    /// </summary>
    string[] Groups { get; }

    /// <summary>
    /// The ids of all the screen in this configuration
    /// </summary>
    string[] Screens { get; }

    /// <summary>
    /// The id of the first screen to display
    /// </summary>
    string FirstScreen { get; }

    /// <summary>
    /// The id of the first screen to display after the last level in a group
    /// </summary>
    string FirstScreenAfterLastLevel { get; }

    /// <summary>
    /// What to do with the last level in the group
    /// </summary>
    SMWorkflowActionType ActionAfterGroup { get; }

    /// <summary>
    /// The id of the first screen to display when leaving the group passed a level in the group
    /// </summary>
    string FirstScreenAfterGroup { get; }

    /// <summary>
    ///   Gets the ids of all the levels in the specified group.
    /// </summary>
    /// <param name="groupId">
    ///   The id of the wanted group.
    /// </param>
    /// <returns>
    ///   An array containing the ids of the levels in the group.
    /// </returns>
    string[] GetLevelsInGroup(string groupId);

    /// <summary>
    ///   Gets the id of the group that contains the specified level.
    /// </summary>
    /// <param name="levelId">
    ///   The id of the wanted level.
    /// </param>
    /// <returns>
    ///   The id of the group containing the level, or string.Empty if the level was not found.
    /// </returns>
    string GetGroupOfLevel(string levelId);

    /// <summary>
    ///   Check if a level exists in the current configuration
    /// </summary>
    /// <param name="levelId">
    ///   The id of the level to check if it exists
    /// </param>
    /// <returns>
    ///   True if the level exists, False if it doesn't
    /// </returns>
    bool LevelExists(string levelId);

    /// <summary>
    /// Check if a group exists in the current configuration
    /// </summary>
    /// <param name="groupId">
    /// The id of the group to check if it exists
    /// </param>
    /// <returns>
    /// True if the group exists, False if it doesn't
    /// </returns>
    bool GroupExists(string groupId);
}

/// <summary>
///   Describes a class that mantains the progress of the player thru a scene group.
/// </summary>
public interface SMILevelProgress
{
    /// <summary>
    /// Gets the status of a level.
    /// This interface is obsolete and was removed.
    /// Use the member functions GetLevelStatus and SetLevelStatus instead.
    /// </summary>
    [System.Obsolete("Replaced by SetLevelStatus and GetLevelStatus with Scene Manager 1.4.0")]
    SMLevelStatus this[string levelId] { get; set;}

    /// <summary>
    ///   Gets or sets the id of the last level played.
    /// </summary>
    string LastLevelId { get; set; }

    /// <summary>
    ///   Gets or sets the id of the current level.
    /// </summary>
    string CurrentLevelId { get; set; }

    /// <summary>
    /// Specifies if the player has played before or not, may be used to detect the first time the game is played
    /// </summary>
    bool HasPlayed { get; }

    /// <summary>
    ///   Clears the last level value. LastLevelId must be null after this call.
    /// </summary>
    void ResetLastLevel();

    /// <summary>
    /// Gets the status of a group
    /// </summary>
    /// <param name="groupId">
    /// The id of the group
    /// </param>
    /// <returns>
    /// The status of the specified group
    /// </returns>
    SMGroupStatus GetGroupStatus(string groupId);

    /// <summary>
    /// Sets the status of a group
    /// </summary>
    /// <param name="groupId">
    /// The id of the group
    /// </param>
    /// <param name="groupStatus">
    /// The new status of the group
    /// </param>
    void SetGroupStatus(string groupId, SMGroupStatus groupStatus);

    /// <summary>
    /// Gets the status of a level
    /// </summary>
    /// <param name="levelId">
    /// The id of the level
    /// </param>
    /// <returns>
    /// The status of the specified level
    /// </returns>
    SMLevelStatus GetLevelStatus(string levelId);

    /// <summary>
    /// Sets the status of a level
    /// </summary>
    /// <param name="levelId">
    /// The id of the level
    /// </param>
    /// <param name="levelStatus">
    /// The new status of the level
    /// </param>
    void SetLevelStatus(string levelId, SMLevelStatus levelStatus);
}

public enum SMLevelStatus
{
    /// <summary>
    /// The level is a new level and the player never visited it before
    /// </summary>
    New = 0,

    /// <summary>
    ///   The level is open and ready to be played.
    /// </summary>
    Open = 1,

    /// <summary>
    /// The level was visited but not done yet
    /// </summary>
    Visited = 2,

    /// <summary>
    ///   The level is done.
    /// </summary>
    Done = 3
}

/// <summary>
///   Specifies the state of a transition.
/// </summary>
public enum SMTransitionState
{
    /// <summary>
    ///   The transition is being executed in the way changing to a new level on the way in.
    /// </summary>
    In,

    /// <summary>
    ///   The transition is being executed in the way changing to a new level on the way out.
    /// </summary>
    Out,

    /// <summary>
    ///   The transition is being executed as a single two-direction transition.
    /// </summary>
    Hold,

    /// <summary>
    ///   The transition is being executed in the way changing to a new level on the way
    ///   in and preloading the new level.
    /// </summary>
    Prefetch,

}

public enum SMWorkflowActionType
{ 
    LoadNextLevel,
    LoadScreen
}
