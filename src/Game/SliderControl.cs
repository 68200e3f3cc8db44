using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TELVEREN.Game
{
    /// <summary>
    /// Snaps the level-select scroll view to whole pages when a drag ends.
    /// </summary>
    public class SliderControl : MonoBehaviour, IEndDragHandler
    {
        public static Action<int> OnSlideFinished;

        [SerializeField]
        ScrollRect scrollRect;

        [SerializeField]
        int pageCount;

        public void OnEndDrag(PointerEventData eventData)
        {
            // Pages are spaced evenly over 0 to 1; with 3 pages, 0.3 snaps to page 1 at 0.5.
            int page = Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * (pageCount - 1));
            scrollRect.horizontalNormalizedPosition = page / (pageCount - 1f);

            if (OnSlideFinished != null)
            {
                OnSlideFinished(page);
            }
        }
    }
}
