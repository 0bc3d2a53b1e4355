/*
 * Makes the image pulse for ever by tweening its scale up by the added amount over one second and
 * back; Pause halts it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GuiDoScale : MonoBehaviour {

    private RectTransform rectTransform;
    public Vector3 scale;

    void Start()
    {
        rectTransform = GetComponent<Image>().rectTransform;
        rectTransform.DOScale(scale, 1f).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    public void Pause()
    {
        rectTransform.DOPause();
    }
}
