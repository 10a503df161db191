/*
 * Spawns the splash prefab at the position and scale a CSplashEvent gives, at most once per half
 * second, and destroys each splash 1.5 seconds after it appears.
 */
using System.Collections;
using UnityEngine;

public class SFX_LiquidSplash : MonoBehaviour
{
    public GameObject prefab;

    bool bCanSplash = true;
	
	void Splash(CSplashEvent evt)
    {

        if (bCanSplash)
        {
            StartCoroutine(SplashLock());
            GameObject splashParticle = Instantiate(prefab, evt.pos, Quaternion.identity) as GameObject;
            splashParticle.transform.localScale = Vector3.one * evt.scale;
            Destroy(splashParticle, 1.5f);
        }
	}

    IEnumerator SplashLock()
    {
        bCanSplash = false;
        yield return new WaitForSeconds(0.5f);
        bCanSplash = true;
    }
}
