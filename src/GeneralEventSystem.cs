/*
 * Scene loader kept alive across scene changes as a singleton: it raises the start-loading event
 * with the scene name, then loads the scene. The config variant runs a coroutine on this
 * persistent object that waits until loading ends, then hands the ISceneDTO to listeners in the
 * new scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class GeneralEventSystem : Bigfoot.Singleton<GeneralEventSystem>
{
    public static Action<string> OnLevelStartLoadingEvent;

    public static void LevelStartLoading(string levelName)
    {
        if (OnLevelStartLoadingEvent != null)
        {
            OnLevelStartLoadingEvent(levelName);
        }
    }

    public static Action<ISceneDTO> OnLevelFinishedLoadingWithConfigEvent;

    public static void LevelFinishedLoadingWithConfig(ISceneDTO dto)
    {
        if (OnLevelFinishedLoadingWithConfigEvent != null)
        {
            OnLevelFinishedLoadingWithConfigEvent(dto);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Without this, the object and the coroutine waiting on it would be destroyed with the old
        // scene.
        DontDestroyOnLoad(gameObject);
    }

    public void LoadLevel(string levelName)
    {
        LevelStartLoading(levelName);
        Application.LoadLevel(levelName);
    }

    public void LoadLevelWithConfig(string levelName, ISceneDTO dto)
    {
        LevelStartLoading(levelName);
        StartCoroutine(LoadWithConfig(levelName, dto));
    }

    private IEnumerator LoadWithConfig(string levelName, ISceneDTO dto)
    {
        Application.LoadLevel(levelName);
        // The new scene runs Start in the frame after it loads, before this resumes.
        while (Application.isLoadingLevel)
        {
            yield return null;
        }
        LevelFinishedLoadingWithConfig(dto);
    }
}
