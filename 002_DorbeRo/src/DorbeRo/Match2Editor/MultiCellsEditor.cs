using System.Collections.Generic;
using System.Linq;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// Places and removes two-by-two blocks on the field: the cell the block is put on is its top
    /// left part (sub type 0), then top right (1), bottom left (2) and bottom right (3).
    /// </summary>
    public class MultiCellsEditor
    {
        private const int SIZE = 2;

        private readonly List<ItemCell> _itemCells;

        public MultiCellsEditor(List<ItemCell> itemCells)
        {
            _itemCells = itemCells;
        }

        public void OnMultiCellsSet(ItemCell cell, PreferencesTakeItemBase pref)
        {
            List<ItemCell> block = GetBlock(cell.x, cell.y);

            // A block needs all four cells on the field, none of them empty or under another
            // block.
            if (block.Count < SIZE * SIZE || block.Any(c => c.preferences.Any(p =>
                    p.type == EnumsGame.TypeItem.emptyCell ||
                    p.multiCellsPreferences.typeMultiCells != EnumsGame.MultiCellType.None)))
            {
                return;
            }

            for (int i = 0; i < block.Count; i++)
            {
                PreferencesTakeItemBase part = pref.GetClone(pref);
                part.multiCellsPreferences.subType = i;
                block[i].AddMultiCellSettings(part);
            }
        }

        public void OnMultiCellsRemove(ItemCell cell, PreferencesTakeItemBase pref)
        {
            PreferencesTakeItemBase part = cell.preferences.Find(p => p.type == EnumsGame.TypeItem.multiCells);

            if (part == null)
            {
                return;
            }

            int subType = part.multiCellsPreferences.subType;

            foreach (ItemCell blockCell in GetBlock(cell.x - subType % SIZE, cell.y - subType / SIZE))
            {
                blockCell.AddMultiCellSettings(pref);
            }
        }

        private List<ItemCell> GetBlock(int left, int top)
        {
            List<ItemCell> block = new List<ItemCell>();

            for (int y = top; y < top + SIZE; y++)
            {
                for (int x = left; x < left + SIZE; x++)
                {
                    ItemCell item = _itemCells.Find(c => c.x == x && c.y == y);

                    if (item != null)
                    {
                        block.Add(item);
                    }
                }
            }

            return block;
        }
    }
}
