namespace Dorleren.Omt.Express.Wizard
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A table of rows that link through both the columns and the rows.
    /// </summary>
    public class LinkedTable<T> where T : class
    {
        #region Fields (3)

        /// <summary>
        /// The outer list holds the columns and each inner list holds that column's rows.
        /// Navigation walks the rows of a column and then moves on to the next column.
        /// </summary>
        private readonly LinkedList<LinkedList<T>> m_table = new LinkedList<LinkedList<T>>();
        /// <summary>
        /// Null means navigation has not started yet; the first MoveNextRow or MoveNextColumn sets
        /// it.
        /// </summary>
        private LinkedListNode<LinkedList<T>> m_currentColumn;
        /// <summary>
        /// Null before navigation starts. MoveNextRow may also leave it null briefly when the table
        /// is empty.
        /// </summary>
        private LinkedListNode<T> m_currentRow;
        #endregion Fields

        #region Properties (6)

        /// <summary>
        /// Returns the value pointed to by the current row and column.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public T Value => m_currentRow?.Value;

        /// <summary>
        /// Returns what the next value would be.
        /// </summary>
        /// <value>
        /// The next value.
        /// </value>
        public T NextValue
        {
            get
            {
                // Before navigation starts, the next value is the first row of the first column.
                if (m_currentColumn == null || m_currentRow == null)
                    return m_table.First?.Value?.First?.Value;

                // At the end of a column, the next value is the first row of the following column.
                return m_currentRow.Next != null ? m_currentRow.Next.Value : m_currentColumn.Next?.Value?.First?.Value;
            }
        }

        /// <summary>
        /// The previous value.
        /// </summary>
        /// <value>
        /// The previous value.
        /// </value>
        public T PreviousValue
        {
            get
            {
                // There is no previous value before navigation starts.
                if (m_currentColumn == null || m_currentRow == null)
                    return default(T);

                // At the top of a column, the previous value is the last row of the preceding
                // column.
                return m_currentRow.Previous != null ? m_currentRow.Previous.Value : m_currentColumn.Previous?.Value?.Last?.Value;
            }
        }

        /// <summary>
        /// Returns a list of values following the current value.
        /// </summary>
        /// <value>
        /// The next values.
        /// </value>
        public IEnumerable<T> NextValues
        {
            get
            {
                if (CurrentRowOrFirst == null || CurrentColumnOrFirst == null)
                    return Enumerable.Empty<T>();

                // Before navigation starts, the first value is included; afterwards the current
                // value is left out. For example, columns [a,b] and [c] with current a yield b, c.
                var node = m_currentRow == null ? CurrentRowOrFirst : CurrentRowOrFirst.Next;

                var values = new List<T>();
                for (; node != null; node = node.Next)
                    values.Add(node.Value);

                for (var column = CurrentColumnOrFirst.Next; column != null; column = column.Next)
                    values.AddRange(column.Value);

                return values;
            }
        }

        /// <summary>
        /// Falls back to the first column while navigation has not started.
        /// </summary>
        private LinkedListNode<LinkedList<T>> CurrentColumnOrFirst => m_currentColumn ?? m_table.First;

        /// <summary>
        /// Falls back to the first row of the first column while navigation has not started.
        /// </summary>
        private LinkedListNode<T> CurrentRowOrFirst => m_currentRow ?? m_table.First?.Value?.First;

        #endregion Properties 

        #region Methods (8)

        // Public Methods (7) 

        /// <summary>
        /// Adds a new column with the particular rows in them. At least one row is required.
        /// </summary>
        /// <param name="rows">The rows.</param>
        public void AddColumn(params T[] rows)
        {
            if (rows == null)
                throw new System.ArgumentNullException(nameof(rows));

            // The navigation code assumes every column has at least one row.
            if (!rows.Any())
                throw new System.ArgumentException("rows can not be empty");

            m_table.AddLast(new LinkedList<T>(rows));
        }

        /// <summary>
        /// Adds a value after the value. Will search in the current row, then all other columns, then start over at the first row and first column.
        /// </summary>
        /// <param name="addAfter">The add after.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the location was found and the value was added.</returns>
        public bool AddAfter(T addAfter, T value)
        {
            // A match in the current row's column is preferred; otherwise the columns are scanned
            // from the current one onward, so earlier columns are never searched.
            var node = FindAfterInTable(CurrentRowOrFirst, addAfter);

            if (node == null)
                return false;

            node.List.AddAfter(node, value);

            return true;
        }

        /// <summary>
        /// Adds a value before the value. Will search in the current row, then all other columns, then start over at the first row and first column.
        /// </summary>
        /// <param name="addBefore">The add before.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the location was found and the value was added.</returns>
        public bool AddBefore(T addBefore, T value)
        {
            // The same search as AddAfter; the value is inserted before the match.
            var node = FindAfterInTable(CurrentRowOrFirst, addBefore);

            if (node == null)
                return false;

            node.List.AddBefore(node, value);

            return true;
        }

        /// <summary>
        /// Removes the specified value, wherever it may be. Compared with ReferenceEquals.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True if the value was removed.</returns>
        public bool Remove(T value)
        {
            // Values are matched by reference. When the same instance appears more than once, the
            // first found, in the search order above, is removed.
            var node = FindAfterInTable(CurrentRowOrFirst, value) ?? m_table.Select(column => FindAfterInRow(column.First, value)).FirstOrDefault(found => found != null);

            if (node == null)
                return false;

            // Removing the value at the current row moves the navigation back to the row before it
            // (at the top of a column, to the previous column's last row, or to the start), so the
            // row after it is still the next value. The only row of a column stays current, and the
            // next value is then the first row of the following column.
            if (node == m_currentRow && (node.Previous != null || node.Next != null))
            {
                m_currentRow = node.Previous ?? m_currentColumn.Previous?.Value.Last;
                if (node.Previous == null)
                    m_currentColumn = m_currentRow != null ? m_currentColumn.Previous : null;
            }

            node.List.Remove(node);
            return true;
        }

        /// <summary>
        /// Moves to the next row. Returns true if successful. False if there are no more rows.
        /// </summary>
        public bool MoveNextRow()
        {
            if (m_currentColumn == null || m_currentRow == null)
            {
                // The first move only positions on the first value; it returns false when the
                // table is empty.
                m_currentColumn = m_table.First;
                m_currentRow = m_currentColumn?.Value?.First;

                return m_currentRow != null;
            }
            else
            {
                // Does not go on to the next column; MoveNextColumn does that.
                if (m_currentRow != null && m_currentRow.Next == null)
                    return false;

                m_currentRow = m_currentRow.Next;

                return true;
            }
        }

        /// <summary>
        /// Moves to the previous row. Returns true if successful. False means there are no previous rows.
        /// </summary>
        public bool MovePreviousRow()
        {
            // Stops at the top of the column instead of going back to the previous column.
            if (m_currentColumn == null || m_currentRow?.Previous == null)
                return false;

            m_currentRow = m_currentRow.Previous;
            return true;
        }

        /// <summary>
        /// Moves the next column. Returns true if successful.
        /// </summary>
        public bool MoveNextColumn()
        {
            if (m_currentColumn == null)
            {
                // The first call only positions on the first column.
                m_currentColumn = m_table.First;
                m_currentRow = m_currentColumn?.Value?.First;

                return true;
            }
            else
            {
                if (m_currentColumn.Next == null)
                    return false;

                m_currentColumn = m_currentColumn.Next;
                // Moving to another column always resets the position to that column's first row.
                m_currentRow = m_currentColumn.Value?.First;

                return true;
            }
        }

        /// <summary>
        /// Moves the previous column. Returns true if successful.
        /// </summary>
        public bool MovePreviousColumn()
        {
            if (m_currentColumn?.Previous == null)
                return false;

            m_currentColumn = m_currentColumn.Previous;
            // Moving back also lands on the first row, not the last.
            m_currentRow = m_currentColumn.Value?.First;

            return true;
        }

        /// <summary>
        /// Retrieves the offset the specified value is from the current value. Will search for a match starting in the current
        /// row and going down the column. Will return the offset required to find a match. Zero means the value is specified in
        /// the current row.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>-1 is returned if the value couldn't be found.</returns>
        public int GetForwardColumnOffset(T value)
        {
            // An offset of 0 covers only the current row and the rows below it; rows above it in
            // the current column are not searched.
            if (FindAfterInRow(CurrentRowOrFirst, value) != null)
                return 0;

            if (CurrentColumnOrFirst == null)
                return -1;

            // Columns before the current one are never searched, so a value behind the current
            // position returns -1.
            var column = CurrentColumnOrFirst.Next;

            var offset = 1;
            while (column != null)
            {
                if (column.Value != null && FindAfterInRow(column.Value.First, value) != null)
                    return offset;

                column = column.Next;
                ++offset;
            }

            return -1;
        }

        // Private Methods (2) 

        private LinkedListNode<T> FindAfterInTable(LinkedListNode<T> node, T value)
        {
            // Search in the node's row
            var foundInRow = FindAfterInRow(node, value);
            if (foundInRow != null)
                return foundInRow;

            // Search all of the other rows
            for (var column = CurrentColumnOrFirst; column != null; column = column.Next)
            {
                // Each later column is searched from its first row.
                node = FindAfterInRow(column.Value.First, value);

                if (node != null)
                    return node;
            }

            return null;
        }

        private LinkedListNode<T> FindAfterInRow(LinkedListNode<T> node, T value)
        {
            for (; node != null; node = node.Next)
            {
                // Matching is by reference, so an equal but distinct instance is not found.
                if (ReferenceEquals(node.Value, value))
                    return node;
            }

            return null;
        }
        #endregion Methods
    }
}
