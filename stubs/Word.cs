// Stand-in for Word's automation API (Microsoft.Office.Interop.Word): Word is a host program that cannot run here.
// Only what BookmarkClass calls, plus the least a caller needs to lay out a table and bookmark one of its cells.
// A table is a list of rows of cell texts; rows may hold different numbers of cells, as merged cells do in Word.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits
    {
        wdCell = 12
    }

    public enum WdMovementType
    {
        wdMove = 0
    }

    public class Application
    {
        public Document ActiveDocument { get; } = new Document();

        public Selection Selection
        {
            get { return ActiveDocument.Selection; }
        }
    }

    public class Document
    {
        public List<Bookmark> Bookmarks { get; } = new List<Bookmark>();
        internal Selection Selection { get; } = new Selection();

        public void AddBookmark(string pName, List<List<string>> pTable, int pRow, int pCell)
        {
            Bookmarks.Add(new Bookmark(pName, () => Selection.Select(pTable, pRow, pCell)));
        }
    }

    public class Bookmark
    {
        private readonly Action mSelect;

        internal Bookmark(string pName, Action pSelect)
        {
            Name = pName;
            mSelect = pSelect;
        }

        public string Name { get; }

        public void Select()
        {
            mSelect();
        }
    }

    public class Selection
    {
        private List<List<string>> mTable;
        private int mRow;
        private int mCell;

        internal void Select(List<List<string>> pTable, int pRow, int pCell)
        {
            mTable = pTable;
            mRow = pRow;
            mCell = pCell;
        }

        public void InsertAfter(string pText)
        {
            mTable[mRow][mCell] += pText;
        }

        /// <summary>
        /// This stub ignores Unit and Extend, always moves by cells and returns nothing; Word's
        /// MoveRight honours both and returns the count moved.
        /// </summary>
        public void MoveRight(ref object Unit, ref object Count, ref object Extend)
        {
            for (int i = 0; i < (int)Count; i++)
            {
                if (++mCell == mTable[mRow].Count)
                {
                    mRow++;
                    mCell = 0;
                }
            }
        }

        public void InsertRowsBelow(ref object NumRows)
        {
            for (int i = 0; i < (int)NumRows; i++)
            {
                mTable.Insert(mRow + 1, Enumerable.Repeat("", mTable[mRow].Count).ToList());
            }

            // The new row is selected as a whole: the next move lands in its first cell.
            mRow++;
            mCell = -1;
        }
    }
}
