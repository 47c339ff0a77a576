/*
 * While a pointer is held down on this object, Update calls Game3PageControl.instance.OnLeftButton
 * every frame; pointer-up or re-enabling the object stops the repeat.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeftButtonControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool isClick;

    private void OnEnable()
    {
        isClick = false;
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        isClick = true;
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        isClick = false;
    }

    void Update()
    {
        if (isClick)
        {
            Game3PageControl.instance.OnLeftButton();
        }
    }
}
