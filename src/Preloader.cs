/*
 * Loads scene 1 asynchronously and fills a progress sprite, but only when DownloadObb.Path is set,
 * in the editor, or in test mode. The object survives the load and then destroys itself once scene
 * 1 has arrived.
 */
using System.Collections;
using UnityEngine;

public class Preloader : MonoBehaviour {

public UISprite progressLoading;

public UILabel labelLoading;

IEnumerator Start() {
if(!string.IsNullOrEmpty(DownloadObb.Path) || Application.isEditor || Settings.gameMode == EGameMode.Test) {

Debug.Log("Path found " + DownloadObb.Path);

Screen.sleepTimeout = SleepTimeout.NeverSleep;

DontDestroyOnLoad(gameObject);

IndicatorLoading.isInLoading = true;

AsyncOperation async = Application.LoadLevelAsync(1);
yield return async;
// A tenth of ShopPreloader.onlineShopKf is added to the load progress shown on the sprite.
UpdateUI(async.progress + ShopPreloader.onlineShopKf * 0.1f);

while(!async.isDone) {
yield return 0;
UpdateUI(async.progress + ShopPreloader.onlineShopKf * 0.1f);
}

}
}

void OnLevelWasLoaded(int level) {
if (level == 1) {
Destroy(gameObject);
}
}

void UpdateUI(float progress) {
if (progressLoading != null) {
progressLoading.fillAmount = progress;
}
}
}
