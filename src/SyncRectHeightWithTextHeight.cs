/*
 * Each frame, in edit mode as well, sets this RectTransform's height to the preferred height of
 * the assigned text plus _offset and keeps its width. A TMP_Text wins if both are set. Example: a
 * preferred height of 48 with an offset of 12 gives 60.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SyncRectHeightWithTextHeight: MonoBehaviour
{
    RectTransform _rt;
    
    [Header("Choose one")]
    [SerializeField] Text _text;
    [SerializeField] TMP_Text _tmpText;
    
    [Header("Params")]
    [SerializeField] float _offset;
    
    void Awake()
    {
        _rt = transform as RectTransform;
    }

    void Update()
    {
        float newHeight = 0f;
        if(_tmpText != null)
        {
            newHeight = _tmpText.preferredHeight;
            _rt.sizeDelta = new Vector2(_rt.sizeDelta.x, newHeight + _offset);
            return;
        }

        if(_text != null)
        {
            newHeight = _text.preferredHeight;
            _rt.sizeDelta = new Vector2(_rt.sizeDelta.x, newHeight + _offset);
            return;
        }
    }
}
