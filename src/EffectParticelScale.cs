/*
 * Rescales effects to the screen by multiplying each particle system's constant start size on X
 * and Y, and each listed transform's world y position, by GameManager's screen-scale percentages.
 */
using UnityEngine;

public class EffectParticelScale : MonoBehaviour {
    public ParticleSystem[] particleSystems;
    public Transform[] transforms;

	public void SetScreenScale()
    {
        if(GameManager.Get == null)
        {
            Debug.LogError( "GameManager == null" );
            return;
        }

        for ( int i = 0; i < particleSystems.Length; ++i )
        {
            // MainModule is a handle, so assigning startSizeX or startSizeY on it writes straight
            // back to the particle system. Only the curve's constant value is scaled.
            ParticleSystem.MainModule main = particleSystems[i].main;

            ParticleSystem.MinMaxCurve startSize = particleSystems[i].main.startSizeX;
            startSize.constant = particleSystems[i].main.startSizeX.constant * GameManager.Get.ScreenScalePercentX;
            main.startSizeX = startSize;

            main = particleSystems[i].main;
            startSize = particleSystems[i].main.startSizeY;
            startSize.constant = particleSystems[i].main.startSizeY.constant * GameManager.Get.ScreenScalePercentY;
            main.startSizeY = startSize;
        }

        // Scaling compounds on repeat calls: a y of 2 with a factor of 1.5 becomes 3, then 4.5.
        for (int i = 0; i < transforms.Length; ++i)
        {
            Vector3 pos = transforms[i].position;
            if (pos.y != 0)
            {
                pos.y *= GameManager.Get.ScreenScalePercentY;
                transforms[i].position = pos;
            }
        }
    }
}
