/*
 * Animates the respawn texture's alpha over 1.5 seconds. FadeIn runs it from 1 down towards 0, and
 * FadeOut from 0 up towards 1.
 */
using System.Collections;
using UnityEngine;

public class RespawnFadeEffect : MonoBehaviour
{
  public static RespawnFadeEffect Instance;

  public UITexture PlayerRespawnFadeEffectSprite;

  void OnEnable()
  {
    // Only the first instance to be enabled shows the texture and claims Instance; later enables
    // return early.
    if(Instance != null)
      return;

    PlayerRespawnFadeEffectSprite.gameObject.SetActive(true);
    PlayerRespawnFadeEffectSprite.alpha = 1f;
    Instance = this;
  }

  void Start()
  {
  }

  public void FadeIn()
  {
    PlayerRespawnFadeEffectSprite.alpha = 1f;
    StartCoroutine(FadeInCRT(-1));
  }

  public void FadeOut()
  {
    StartCoroutine(FadeInCRT(1));
  }

  private IEnumerator FadeInCRT(int dir)
  {
    float timeFade = 1.5f;

    // For dir 1, time starts at 0 and grows; for dir -1 it starts at 1.5 and shrinks. Alpha is
    // time/1.5, so halfway through a fade it is about 0.5.
    float time = dir == 1 ? 0 : timeFade;
    float elapsed = 0f;

    while( elapsed < timeFade )
    {
      time += Time.deltaTime * dir;
      
      PlayerRespawnFadeEffectSprite.alpha = ( time / timeFade ) * 1f;
      yield return null;
      elapsed += Time.deltaTime;
    }
  }
}
