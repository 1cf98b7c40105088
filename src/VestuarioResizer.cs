/*
 * Sizes a card grid. At start it scales the cell height by the screen aspect ratio, and whenever
 * RellenarScrollView applies a filter it fits the content to the shown card count and toggles the
 * empty notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class VestuarioResizer : MonoBehaviour
{
    public GridLayoutGroup gridLayout;
    public RectTransform scrollCartas;
    public RectTransform viewport;
    public RectTransform content;
    public GameObject avisoNoEquipacion;
    float aspectRatio;

    float _referenceAspectRatio = 1.70667f;

    void Awake()
    {
        RellenarScrollView.onFilterApplied += ResizeScroll;
    }

    private void OnDestroy()
    {
        RellenarScrollView.onFilterApplied -= ResizeScroll;
    }

    // Use this for initialization
    void Start()
    {
        _referenceAspectRatio = 1.7066667f;
        aspectRatio = ((float)Screen.width / Screen.height);

        ResizeCellSize();
        ResizeScroll(RellenarScrollView.cardsShowing);
    }

    public void ResizeScroll(int numberOfElements)
    {
        // Four columns are assumed: 9 cards give ceil(9/4) = 3 rows, so the content height is 3 ×
        // (cell height + row spacing).
        int numberOfRows = Mathf.CeilToInt((numberOfElements * 1f) / 4);
        content.sizeDelta = new Vector2(content.sizeDelta.x, gridLayout.cellSize.y * numberOfRows + gridLayout.spacing.y * numberOfRows);

        if (HomeTutorialManager.GetCurrentTutorial() == 2)
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.sizeDelta.y);

        // A zero sizeDelta makes the viewport exactly fill its anchor rectangle.
        viewport.sizeDelta = Vector2.zero;
        if (avisoNoEquipacion != null)
            avisoNoEquipacion.SetActive(numberOfElements == 0);
    }

    void ResizeCellSize()
    {
        // Taller screens than the reference get taller cells: 200 at aspect 1.7066667 becomes 253
        // at 2.1666667 after truncation.
        int cellSize = (int)(gridLayout.cellSize.y * (aspectRatio / _referenceAspectRatio));
        // Rounds up to the next multiple of 5, so 253 becomes 255; an exact multiple such as 250
        // still moves up by 5.
        cellSize += 5 - cellSize % 5;
        gridLayout.cellSize = new Vector2(gridLayout.cellSize.x, cellSize);
    }
}
