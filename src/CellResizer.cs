/*
 * Once at Start, this sets the grid's cell width to this RectTransform's width and keeps the cell
 * height, so each cell fills a whole row.
 */
using UnityEngine;

public class CellResizer : IxdeniaBehaviour
{
    void Start()
    {
        ResizeCellsToFitScreen();
    }

    void ResizeCellsToFitScreen()
    {
        Vector2 cellSize = GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize;
        cellSize.x = ((RectTransform)transform).GetComponent<RectTransform>().rect.width;
        GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize = cellSize;
    }
}
