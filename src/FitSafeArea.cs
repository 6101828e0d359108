/*
 * Pulls this RectTransform's edges inward by the device safe-area insets once, when it starts.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;

public class FitSafeArea : MonoBehaviour
{
    struct SafeArea
    {
        public int left, top, right, bottom;
    }
    private RectTransform _selfRect;
    private void Start()
    {
        _selfRect = GetComponent<RectTransform>();
        var _safe = LyGames.getSafeInsets();
        // offsetMax is the top-right corner, so a top inset of 44 moves the top edge down 44
        // units.
        _selfRect.offsetMax -= new Vector2(_safe.right, _safe.top);
        _selfRect.offsetMin += new Vector2(_safe.left, _safe.bottom);
    }
}
