/*
 * Opens a SQLite connection to a fixed local database file without a password and writes out its
 * schema through DataBaseTools.OutputDBSchema.
 */
using X.CommLib.DataBase;
using System.Data.SQLite;

namespace X.CommLib.DataBase
{
  /// <summary>
  /// X1 数据库测试
  /// </summary>
  public class XBeeTester
  {
    static void Test()
    {
      string dbPath = @"C:\Users\someuser\Desktop\工作临时目录\BradeNia1 数据\CustomerRepository_nokey.db";
      using (var connection = SqliteHelper.CreateConnection(dbPath, pwd: null))
      {
        DataBaseTools.OutputDBSchema(connection);
      }
    }   
  }
}
