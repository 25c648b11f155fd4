using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text that rises from this point and fades out, then removes it.
/// </summary>
public class UIFloatTextPresenter : MonoBehaviour
{
    [SerializeField] private Text _textPrefab;
    [SerializeField] private float _riseDistance = 100f;
    [SerializeField] private float _duration = 1f;

    public void Show(string text) => Present(text, _textPrefab.color);

    public void Present(string text, Color color)
    {
        Text floatText = Instantiate(_textPrefab, transform);
        floatText.text = text;
        floatText.color = color;
        floatText.rectTransform.anchoredPosition = Vector2.zero;

        floatText.transform.DOLocalMove(Vector3.up * _riseDistance, _duration);
        floatText.DOFade(0f, _duration).OnComplete(() => Destroy(floatText.gameObject));
    }
}
