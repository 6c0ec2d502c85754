/*
 * Each frame copies the target button's graphic color onto this object's Image, mirroring the
 * button's state tint.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ColorFollow : MonoBehaviour
{

    public Button target;
    Image self;

    void Start()
    {

        self = this.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {

        self.color = target.targetGraphic.color;

    }

}
