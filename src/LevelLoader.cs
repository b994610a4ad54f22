/*
 * Loads a level through an intermediate step. LoadLevel records the target, clears or preloads
 * shop icons, and switches synchronously to scene index 2. A LevelLoader's Start then survives
 * scene changes and loads the target asynchronously while filling the progress sprite. It destroys
 * itself once that level reports loaded.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour
{
	public UISprite progressLoading;

	public static bool withoutDestroy = false;
	public static string levelName;
	// True from LoadLevel until the target level has loaded.
	public static bool isInLoading = false;

	public static int targetLevel
	{
		get
		{
			return _targetLevel;
		}
	}

	private static int _targetLevel = -1;

	private IEnumerator Start()
	{

		DontDestroyOnLoad(gameObject);
		AsyncOperation loadTask = Application.LoadLevelAsync(_targetLevel);
		while (!loadTask.isDone)
		{
			UpdateUI(loadTask.progress);
			yield return null;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if (level == _targetLevel)
		{
			isInLoading = false;
			Destroy(gameObject);
			if (withoutDestroy)
			{
				withoutDestroy = false;
			}
		}
	}

	public static void ClearLevel()
	{
		_targetLevel = -1;
	}

	public static void LoadLevel(int level, bool destroyPool = false)
	{
		// A request for the level already targeted is ignored until ClearLevel resets the target
		// to -1.
		if (_targetLevel == level)
		{
			return;
		}
		if (destroyPool)
		{
			if (ShopPreloader.instance != null)
			{
				if (ShopPreloader.instance.shopIcons != null)
				{
					ShopPreloader.instance.shopIcons.Clear();
				}
			}
		}
		else
		{
			ShopPreloader.LoadIcons();
		}
		_targetLevel = level;
		isInLoading = true;
		withoutDestroy = destroyPool;
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(2);
	}

	private void UpdateUI(float progress)
	{
		if (progressLoading != null)
		{
			progressLoading.fillAmount = progress;
			Debug.Log("progress=" + progress);
		}
	}
}
