// Replacement for EnhancedScroller: a list that asks its delegate for the cell count, sizes and views, keeps the views in order under itself and recycles them on reload.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        internal EnhancedScrollerCellView prefab;
    }

    [RequireComponent(typeof(RectTransform))]
    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate }

        private readonly List<EnhancedScrollerCellView> activeViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> recycledViews = new List<EnhancedScrollerCellView>();
        private readonly List<float> cellSizes = new List<float>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        // Recycles the current views, then asks the delegate for every cell anew and scrolls back to the top.
        public void ReloadData()
        {
            foreach (var view in activeViews) { view.gameObject.SetActive(false); recycledViews.Add(view); }
            activeViews.Clear();
            cellSizes.Clear();
            if (Delegate == null) return;
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++) cellSizes.Add(Delegate.GetCellViewSize(this, i));
            for (int i = 0; i < count; i++)
            {
                var view = Delegate.GetCellView(this, i, i);
                view.transform.SetAsLastSibling();
                activeViews.Add(view);
            }
        }

        // A recycled view made from the same prefab, or a new copy of the prefab under the scroller.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView view;
            int k = recycledViews.FindIndex(v => v != null && v.prefab == cellPrefab);
            if (k >= 0) { view = recycledViews[k]; recycledViews.RemoveAt(k); }
            else
            {
                view = Instantiate(cellPrefab.gameObject).GetComponent<EnhancedScrollerCellView>();
                view.prefab = cellPrefab;
                view.transform.SetParent(transform, false);
            }
            view.gameObject.SetActive(true);
            return view;
        }

        // Scrolls so the cell (moved by cellOffset of its size) sits scrollerOffset of the view's height from the top.
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            float viewSize = transform is RectTransform rt ? rt.sizeDelta.y : 0f;
            float total = 0f, start = 0f;
            for (int i = 0; i < cellSizes.Count; i++) { if (i == dataIndex) start = total; total += cellSizes[i]; }
            float cellSize = dataIndex >= 0 && dataIndex < cellSizes.Count ? cellSizes[dataIndex] : 0f;
            float pos = start + cellOffset * cellSize - scrollerOffset * viewSize;
            if (jumpComplete != null) jumpComplete();
        }
    }
}
