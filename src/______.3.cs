/*
 * Adds hover scaling and a click sound to a UI Button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class 按钮视觉效果 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // SetUpdate(true) runs the tween on unscaled time, so the effect still plays while
        // Time.timeScale is 0.
        transform.DOScale(Vector3.one * 1.125f, 0.1f).SetUpdate(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(Vector3.one, 0.1f).SetUpdate(true);
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // The clip is loaded from Resources on every click and played at the main camera's
            // position.
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("点击音效"), Camera.main.transform.position);
        });
    }
}
