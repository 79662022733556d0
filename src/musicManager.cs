/*
 * Keeps one background music player alive across scene loads and records its track number in
 * GameManager.musicNum.
 */
using UnityEngine;

public class musicManager : MonoBehaviour {
    public int MusicID;
    public static musicManager Instance = null;

    void Awake()
	{
		// A new manager with a different MusicID replaces the surviving one, while one with the
		// same MusicID destroys itself so the track plays on. Example: track 1 survives a scene
		// that also places track 1, but a scene with track 2 replaces it.
		if(Instance == null)
		{
            GameManager.Instance.musicNum = MusicID;
            Instance = this;
			DontDestroyOnLoad(transform.gameObject);
		} else {
            if (GameManager.Instance.musicNum != MusicID)
            {
                Destroy(Instance.gameObject);
                Instance = this;
                GameManager.Instance.musicNum = MusicID;
                DontDestroyOnLoad(transform.gameObject);
            }
            else
            {
                Destroy(transform.gameObject);
            }
        }
    }

    public void changeMusic(int id)
    {
        // Loads music/music_{id} and plays it only when id differs from the current track, so
        // repeating a call does not restart playback.
        if (GameManager.Instance.musicNum != id)
        {
            string file = "music/music_" + id;
            GameManager.Instance.musicNum = id;
            MusicID = id;
            gameObject.GetComponent<AudioSource>().clip = Resources.Load(file, typeof(AudioClip)) as AudioClip;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void stopMusic()
    {
        // Pause keeps the playback position, so playMusic resumes from there.
        gameObject.GetComponent<AudioSource>().Pause();
    }

    public void playMusic()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }
}
