using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Page view: the children of a content holder are pages side by side; a horizontal drag turns one
/// page.
/// </summary>
public class UIPageView : MonoBehaviour
{
    /// <summary>The holder whose children are the pages, moved along x to show one page.</summary>
    public Transform content;
    public float pageWidth = 1080f;
    /// <summary>Pixels a drag must move horizontally to turn a page.</summary>
    public float dragThreshold = 100f;
    public float turnTime = 0.3f;

    public int currentPage;
    public event Action<int> OnPageChanged;

    private float originX;
    private bool dragging;
    private float dragStartX;

    private void Awake()
    {
        originX = content.localPosition.x;
    }

    public int pageCount
    {
        get { return content.childCount; }
    }

    /// <summary>
    /// Shows the page (clamped to the pages there are), tweened unless immediately, and raises
    /// OnPageChanged.
    /// </summary>
    public void PageTo(int page, bool immediately)
    {
        currentPage = Mathf.Clamp(page, 0, Mathf.Max(0, pageCount - 1));
        MoveToCurrent(immediately);
        if (OnPageChanged != null)
        {
            OnPageChanged(currentPage);
        }
    }

    private void MoveToCurrent(bool immediately)
    {
        float x = originX - currentPage * pageWidth;
        if (immediately)
        {
            var p = content.localPosition;
            content.localPosition = new Vector3(x, p.y, p.z);
        }
        else
        {
            content.DOLocalMoveX(x, turnTime);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragging = true;
            dragStartX = Input.mousePosition.x;
        }
        if (dragging && Input.GetMouseButtonUp(0))
        {
            dragging = false;
            float dx = Input.mousePosition.x - dragStartX;
            int page = currentPage;
            if (dx < -dragThreshold)
            {
                page++;
            }
            else if (dx > dragThreshold)
            {
                page--;
            }
            if (page >= 0 && page < pageCount && page != currentPage)
            {
                PageTo(page, false);
            }
        }
    }
}
