/*
 * Swaps the sprite and tint of a child Image named "Animation" between a normal look and a pressed
 * look as pointer events arrive. It can also shrink the object while pressed, and it forwards each
 * pointer event to its UnityEvent. Start must run before any pointer event, because it finds that
 * Image and records the resting scale that the handlers restore. Pointer enter and down apply the
 * pressed look, exit and up restore the normal look, and click changes nothing visual.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

[Serializable]
public class ButtonControl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
{
    public UnityEvent OnEnterEvent;
    public UnityEvent OnExitEvent;
    public UnityEvent OnClickEvent;
    public UnityEvent OnPointerUpEvent;
    public UnityEvent OnPointerDownEvent;
    [SerializeField]
    public Image Background;
    [SerializeField]
    public Image Button;
    [SerializeField]
    public Sprite NormalSprite;
    [SerializeField]
    public Sprite PressSprite;
    [SerializeField]
    public Color NormalColor;
    [SerializeField]
    public Color PressColor;
    [SerializeField]
    public bool ScaleWhenPress;

    Vector2 _normalScale;
    Vector2 _pressScale;
    Image _render;

    void Start()
    {

        // Requires a direct child named "Animation" that has an Image; without one this line
        // throws and _render stays null for every handler.
        _render = transform.Find("Animation").GetComponent<Image>();
        _render.sprite = NormalSprite;
        _render.color = NormalColor;

        _normalScale = this.transform.localScale;
        // The pressed scale is 90% of the starting scale, so a scale of 2 becomes 1.8.
        _pressScale = _normalScale * 0.9f;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ScaleWhenPress)
            this.transform.localScale = _pressScale;
        _render.sprite = PressSprite;
        _render.color = PressColor;
        OnEnterEvent.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {

        if (ScaleWhenPress)
            this.transform.localScale = _normalScale;
        _render.sprite = NormalSprite;
        _render.color = NormalColor;
        OnExitEvent.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClickEvent.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {


        if (ScaleWhenPress)
            this.transform.localScale = _normalScale;
        _render.sprite = NormalSprite;
        _render.color = NormalColor;

        OnPointerUpEvent.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {


        if (ScaleWhenPress)
            this.transform.localScale = _pressScale;
        _render.sprite = PressSprite;
        _render.color = PressColor;
        OnPointerDownEvent.Invoke();
    }

    public bool isShowEvents = true;
    public bool isShowSprites = true;

}
