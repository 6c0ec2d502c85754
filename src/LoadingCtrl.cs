/*
 * Spins one transform endlessly and turns another every five seconds after a two-second wait.
 * Meanwhile it loads the scene named in Main asynchronously.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class LoadingCtrl : MonoBehaviour {
    public Transform zi;
    public Transform lun;
	// Use this for initialization
    AsyncOperation async;
	void Start () {
        // Linear easing with restarting loops gives a steady full turn every two seconds.
        lun.DOLocalRotate(new Vector3(0, 0, -360), 2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
       
        InvokeRepeating("Rotate3D", 2f, 5f);

        StartCoroutine(loadScene());
	}
    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync(Main.Sington().sceneName);

        yield return async;
    }
    void Rotate3D()
    {
        zi.DOLocalRotate(new Vector3(0, 0, 360), 1).SetEase(Ease.OutExpo);
    }
}
