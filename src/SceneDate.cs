/*
 * Holds the scene's road objects, the wheel ground effect objects and a dust flag, all reached
 * through single, which Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

public class SceneDate : MonoBehaviour {

	public List<GameObject> roads = new List<GameObject>();//盛放所有道路

	public GameObject[] wheelGtoundEffects;

	public static SceneDate single;

	public bool raiseDust;

	void Awake () {
		single = this;
	}



}
