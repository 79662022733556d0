/*
 * Lazily creates one shared scene manager from the active configuration named Config and attaches
 * a level-progress tracker keyed by that configuration's name, so callers read scenes and progress
 * through one object.
 */
using UnityEngine;


public class GameEnvironment
{
	private static GameEnvironment instance;

	private SMSceneManager sceneManager;
	
	private GameEnvironment() {
		//配置文件
		sceneManager = new SMSceneManager( SMSceneConfigurationLoader.LoadActiveConfiguration("Config") );
		sceneManager.LevelProgress = new SMLevelProgress( sceneManager.ConfigurationName );
	}

	/// <summary>
	/// 单例
	/// </summary>
	public static GameEnvironment Instance
	{
		get	{
			if ( instance == null ) {
				instance = new GameEnvironment();
			}
			return instance;
		}
	}

	/// <summary>
	/// 场景管理器
	/// </summary>
	public SMSceneManager SceneManager {
		get { return sceneManager; }
	}
}
