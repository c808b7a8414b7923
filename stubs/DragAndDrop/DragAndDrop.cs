// Stand-in for the small drag-and-drop UI package: cells (DragAndDropCell) that hold an item
// (a DragAndDropItem child). Dragging by touch is not rebuilt; the calls the game makes are.
using UnityEngine;

public class DragAndDropCell : MonoBehaviour
{
	public enum CellType { Swap, DropOnly, DragOnly, UnlimitedSource }

	public CellType cellType = CellType.Swap;

	/// <summary>The item this cell holds (its DragAndDropItem child), or null.</summary>
	public DragAndDropItem GetItem()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			DragAndDropItem item = transform.GetChild(i).GetComponent<DragAndDropItem>();
			if (item != null) return item;
		}
		return null;
	}

	/// <summary>Swaps the items of the two cells (an empty cell takes the other's item).</summary>
	public void SwapItems(DragAndDropCell firstCell, DragAndDropCell secondCell)
	{
		if (firstCell == null || secondCell == null) return;
		DragAndDropItem first = firstCell.GetItem(), second = secondCell.GetItem();
		if (first != null) PlaceItem(first, secondCell);
		if (second != null) PlaceItem(second, firstCell);
	}

	static void PlaceItem(DragAndDropItem item, DragAndDropCell cell)
	{
		item.transform.SetParent(cell.transform);
		item.transform.localPosition = Vector3.zero;
	}
}

public class DragAndDropItem : MonoBehaviour
{
	/// <summary>The cell each dragged item came from (one per combo slot), so it can go back.</summary>
	public static DragAndDropCell[] previousCell = new DragAndDropCell[3];
}
