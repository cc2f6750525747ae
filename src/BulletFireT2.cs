/*
 * Fan bullet that, on each Init, cancels running tweens and grows from unit scale to ScaleDetal
 * times it over timeScale seconds.
 */
using DG.Tweening;
using UnityEngine;

public class BulletFireT2 : BulletFan {
    public float timeScale = 2f;
    public float ScaleDetal = 3f;
    public override void Init(UnityEngine.Object character) {
        base.Init(character);
        this.transform.DOKill(false);
        this.transform.localScale = Vector3.one;
        this.transform.DOScale(Vector3.one * this.ScaleDetal, this.timeScale);
    }
}
