/*
 * Collectible star that bobs and spins endlessly. When the car touches it, it adds a star and its
 * score through InGame, plays a sound, spawns a particle effect and removes itself.
 */
using UnityEngine;
using GameDataEditor;
using DG.Tweening;

public class Star : MonoBehaviour {
    public int score;
    public float delay;
    public ParticleSystem par;
    public bool isUse = false;
	// Use this for initialization
	void Start () {
        GameDataEditor.GDERoadPropsData roaddata;
        // A "star" record in the game data overrides the inspector score. Without one, the
        // inspector value stays.
        Main.Sington().GetGameDate().TryGetCustom("star", out roaddata);
        if (roaddata != null)
        {
            score = roaddata.score;
        }
        transform.DOMoveY(0.5f, 0.5f).SetRelative().SetEase(Ease.InSine).SetLoops(-1,LoopType.Yoyo);
        transform.DORotate(new Vector3(360, 0, 0), 1, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart).SetDelay(delay);
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy runs at the end of the frame, so this flag stops a second car collider in the
        // same frame from collecting the star twice.
        if (isUse)
        {
            return;
        }
        if (InGame.single.IsChildOfCar(other.transform))
        {
            isUse = true;
            InGame.single.AddStar();
            InGame.single.ChangeScore(score);
            LANVOZASound.Single().Play2DSound("EatStar");
            Instantiate(par, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
