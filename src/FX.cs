/*
 * Despawns an effect after timeDespawn seconds. Black-hole bullet explosions are just deactivated,
 * while every other type is handed back to GameController.RemoveFX.
 */
using UnityEngine;
using SkyForce;

public class FX : MonoBehaviour {
    public TypeEffectExploision effectType;
    public float timeDespawn;
    float timeActive;

    void Update() {
        timeActive += Time.deltaTime;
        if (timeActive > timeDespawn) {
            if (effectType == TypeEffectExploision.Effect_Exploision_Bullet_BlackHole) {
                gameObject.SetActive(false);
            }
            else {
                Singleton<GameController>.Instance.RemoveFX(this, effectType);
            }
            // Resetting the timer lets the same instance run its full lifetime again when it is
            // reused.
            timeActive = 0;
        }
    }
}
