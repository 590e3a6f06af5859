/*
 * Finds the chat log file to read and reads it line by line, returning only the lines after a
 * given count. GetTargetFilePath chooses one path from a folder, and GetTargetFileAllLines reads
 * that path from its first line. It also reports through lastCount the total number of lines it
 * read. A caller can pass that count back as startCount on the next call to get only the lines
 * appended since then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Controls;
using System.Windows;

namespace MHFNCV
{
    /// <summary>
    /// ログファイルへのアクセスを担当するクラス
    /// </summary>
    class LogFileAccess
    {
        /// <summary>
        /// 該当するファイルを検索し、もっとも新しいファイルのパスを取得します。
        /// </summary>
        /// <param name="_folderpath">ファイルのあるフォルダのパス</param>
        /// <param name="_searchPattern">検索対象ファイルの条件</param>
        /// <returns>検索した条件に当てまったファイルのパスを返しす。</returns>
        public static string GetTargetFilePath(string _folderpath, string _searchPattern)
        {
            string[] filePaths = Directory.GetFiles(_folderpath, _searchPattern);
            // An empty match is reported by throwing here, so the sort below never sees an empty
            // list and index Count - 1 is always valid.
            if (filePaths.Length == 0)
            {
                throw new Exception("指定のチャットログフォルダに該当ファイルが存在しません");
            }

            List<string> sortTarget = new List<string>();
            
            sortTarget.AddRange(filePaths);
            // Sort uses the default string comparison, and the last entry is taken as the newest.
            // This holds only when file names sort in time order: given "log01.txt" and
            // "log02.txt", "log02.txt" is returned.
            sortTarget.Sort();
            return sortTarget[sortTarget.Count - 1];
        }


        /// <summary>
        /// 指定のファイルを開いている最中であってもファイルの読み込みを行うことができます。
        /// </summary>
        /// <param name="_filepath">読み込むファイルのパスです</param>
        /// <param name="startCount">この行数より後の行を読み込みます</param>
        /// <param name="lastCount">該当ファイルページを全行読んだ際のカウントです</param>
        /// <returns>読み込んだ行のリストです</returns>
        public static List<string> GetTargetFileAllLines(string _filepath
            ,int startCount,out int lastCount)
        {
            List<string> retLogLine = new List<string>();
            int lineCount = 0;

            try
            {

                // FileShare.ReadWrite lets this stream open the file while another process still
                // has it open for writing.
                using (FileStream fs = new FileStream(_filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (TextReader reader = new StreamReader(fs, Encoding.GetEncoding("shift-jis")))
                {
                    string text;
                    while ((text = reader.ReadLine()) != null)
                    {
                        lineCount++;
                        // 開始位置より後の行のみ格納する。
                        if (startCount < lineCount)
                        {
                            retLogLine.Add(text);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // ファイルクラスの読み込み時にエラーが発生した場合
                StringBuilder builder = new StringBuilder();
                builder.Append("指定のチャットログファイル読み込み時にエラーが発生しました。");
                builder.Append(Environment.NewLine);
                builder.Append("終了します。");
                builder.Append(Environment.NewLine);
                builder.Append(e.StackTrace);
                MessageBox.Show(builder.ToString(), "MHFNCV エラー",MessageBoxButton.OK,MessageBoxImage.Error);
                // The thrown exception carries no message, because the details were already shown
                // in the dialog. lastCount is never assigned on this path.
                throw new Exception();
            }
            // This is the total line count, not the number of lines returned, so it can serve as
            // the next startCount.
            lastCount = lineCount;
            return retLogLine;
        }
    }
}
