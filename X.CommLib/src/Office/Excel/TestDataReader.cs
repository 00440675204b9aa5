/*
 * Supplies generated rows for the outputers' test exports. It has a fixed row count, no header and
 * no column formats. Each cell is fresh text built from the column index, the row number and a
 * random number.
 */
using System;
using System.Collections.Generic;

namespace X.CommLib.Office.Excel
{
    /// <summary>
    /// 测试用的DataReader
    /// </summary>
    internal class TestDataReader : IDataReader
    {
        public TestDataReader(int columnLen = 7, int maxLen = 10000)
        {
            RowLen = maxLen;
            // A column count of zero or less falls back to 7; the row count is kept as given.
            ColumnLen = columnLen > 0 ? columnLen : 7;
        }

        public int RowLen
        {
            get;
            private set;
        }

        public int ColumnLen
        {
            get;
            private set;
        }

        private int _curLen = 0;
        #region IDataStream 成员

        public object[] ColumnHead
        {
            get { return new object[0]; }
        }

        public bool MoveNext()
        {
            _curLen++;
            // Rows are numbered from 1. With RowLen 100, MoveNext returns true for rows 1 to 100
            // and false after that; Reset goes back to 0.
            return _curLen <= RowLen;
        }

        public void Reset()
        {
            _curLen = 0;
        }

        public object[] Current
        {
            get
            {
                // A new Random is seeded on every read of Current, so reading the same row twice
                // gives different numbers.
                Random random = new Random(Guid.NewGuid().GetHashCode());
                string[] datas = new string[ColumnLen];
                for (int i = 0; i < datas.Length; i++)
                {
                    datas[i] = string.Format("{0:000} # {1:0000} # {2:00000000}", i, _curLen, random.Next(99999999));
                    if (i == 0)
                    {
                        // The arguments are evaluated before the outer assignment. Column 0
                        // therefore becomes its formatted text, then " # ", then 2000 letters a,
                        // for example "000 # 0003 # " plus eight random digits plus " # aaa…" on
                        // row 3.
                        datas[i] = string.Format("{0} # {1}", datas[i], (datas[i] = new string('a', 2000)));
                    }
                }
                return Array.ConvertAll(datas, len => (object)len);
            }
        }

        public string[] ColumnFormats
        {
            get { return new string[0]; }
        }

        #endregion

        #region IEnumerator<object[]> 成员

        object System.Collections.IEnumerator.Current
        {
            // The non-generic Current returns a freshly generated row in the same way.
            get { return Current; }
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
