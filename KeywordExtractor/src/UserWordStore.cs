/*
 * Keeps a SQLite table of words, each with a type string. InitDataBase creates or updates the
 * table with word as its key, EachUserWords hands every row to a callback, and InsertUserWords
 * adds a batch, skipping words already stored.
 */
namespace KeywordExtractor
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Linq;
    using Dapper;
    using WordUtilities;
    using X.CommLib.DbTools;

    /// <summary>
    /// 用户词库：处理中发现的新词，下次处理时作为用户词参与切词
    /// </summary>
    public class UserWordStore : SqliteDataManager
    {
        private const string TableName = "UserWords";

        protected override void InitDataBase(SQLiteConnection connection, SQLiteTransaction transaction)
        {
            var dbTool = new SqliteDbTool();
            DataColumn[] dataColumns = {
                dbTool.CreateUniqueDataColumn("word", typeof(string), false),
                dbTool.CreateDataColumn("type", typeof(string))
            };
            dbTool.CreateOrUpdateTable(connection, TableName, dataColumns, new[] { "word" }, transaction);
        }

        /// <summary>
        /// 遍历用户词库中的每个词（词，词性）
        /// </summary>
        public void EachUserWords(Action<string, string> action)
        {
            // All rows are read into a list inside QueryConnection, so the callback runs only
            // after the query has finished.
            var words = QueryConnection((connection, transaction) =>
                connection.Query<UserWord>($"SELECT word, type FROM [{TableName}];", null, transaction).ToList());
            words.ForEach(item => action(item.Word, item.Type));
        }

        /// <summary>
        /// 存入新词，已有的词跳过
        /// </summary>
        /// <returns>新存入的词数量</returns>
        public int InsertUserWords(IEnumerable<WordInfo> words)
        {
            // The property names word and type bind to @word and @type. Dapper runs the statement
            // once per item and returns the sum of changed rows, so an ignored word counts 0:
            // inserting a and b when a exists returns 1.
            var data = words.Select(item => new { word = item.Word, type = item.Type }).ToList();
            return ExecuteConnection((connection, transaction) =>
                connection.Execute($"INSERT OR IGNORE INTO [{TableName}] (word, type) VALUES (@word, @type);", data, transaction));
        }

        /// <summary>
        /// Dapper fills these properties from the word and type columns by matching names.
        /// </summary>
        private class UserWord
        {
            public string Word { get; set; }
            public string Type { get; set; }
        }
    }
}
