// Scene-manager plugin stand-in (the plugin's Interfaces.cs is in the game's sources; its SM
// classes are not): the members the game calls. A configuration is only its name, and loading a
// screen loads that scene through the engine; the transition is a visual and is only logged.
using UnityEngine;

public class SMSceneConfiguration
{
    public string name;
}

public static class SMSceneConfigurationLoader
{
    public static SMSceneConfiguration LoadActiveConfiguration(string name)
    {
        return new SMSceneConfiguration { name = name };
    }
}

public class SMLevelProgress
{
    public readonly string ConfigurationName;

    public SMLevelProgress(string configurationName)
    {
        ConfigurationName = configurationName;
    }
}

public class SMSceneManager
{
    private readonly SMSceneConfiguration configuration;

    public SMSceneManager(SMSceneConfiguration configuration)
    {
        this.configuration = configuration;
    }

    public string ConfigurationName { get { return configuration.name; } }

    public SMLevelProgress LevelProgress { get; set; }

    public string TransitionPrefab { get; set; }

    public void LoadScreen(string screenId)
    {
        Debug.Log("transition " + TransitionPrefab + " -> " + screenId);
        UnityEngine.SceneManagement.SceneManager.LoadScene(screenId);
    }
}
