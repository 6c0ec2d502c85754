using UnityEngine;
using DG.Tweening;

public class FireTween : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loops forever, squashing Y scale to 0.3 and back every 0.1 s.
		transform.DOScaleY(0.3f,0.1f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
	}
}
