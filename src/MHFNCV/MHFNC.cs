/*
 * Support types for the viewer: XML load and save of settings, locating the newest chat log,
 * reading the lines added since a given line count, the bookkeeping kept between reads, the parsed
 * entry and the per-type filter flags, plus a lookup of embedded sounds. The log path runs through
 * GetTargetFilePath, then GetTargetFileAllLines with the count stored in MHFLogManage. That call
 * returns the new lines together with the updated count for the next poll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Windows;


namespace MHFNCV
{
    #region オーディオ
    public class SoundManager
    {
        private System.Media.SoundPlayer water1;

        public SoundManager()
        {
        }

        public void Play(string resName)
        {
            var resSet = Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, false, true);
        }



        /// <summary>
        /// Maps a resource name to its embedded sound stream. Only "water2" is known; any other
        /// name returns null.
        /// </summary>
        public UnmanagedMemoryStream GetSoundStreamOld(string resName)
        {
            UnmanagedMemoryStream stream = null;
            switch (resName)
            {
                case "water2":
                    stream = Properties.Resources.water2;
                    break;
                default:
                    break;
            }

            return stream;
        }

    }


    #endregion

    #region MHFクラス付随情報

    public class MHFLogManage
    {
        public DateTime targetFiledate { get; set; }
        /// <summary>
        /// Index of the first line of the most recent read. targetAllLastCount is the number of
        /// lines consumed so far and becomes the next start.
        /// </summary>
        public int targetAllStartCount { get; set; }
        /// <summary>
        /// A field rather than a property because it is passed as an out argument, which C# allows
        /// for variables and fields but not properties.
        /// </summary>
        public int targetAllLastCount;
        public List<string> targetAllLines { get; set; }
    }
    #endregion

    #region INIファイル
    public class IniFile
    {
        
        /// <summary>
        /// Rejects any DTD in the document and resolves no external references. Deserialize throws
        /// if the XML does not match T.
        /// </summary>
        public static T GetAppConfig<T>(string _path)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            using (var reader = new System.Xml.XmlTextReader(_path))
            {
                reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                T config = (T)serializer.Deserialize(reader);
                return config;
            }
        }

        public static void SetAppConfig<T>(string _path, T source)
        {
            // Overwrites the file, written as UTF-8 without a byte order mark. The serializer uses
            // the runtime type of source, so a null source throws.
            using (StreamWriter sw = new StreamWriter(_path, false, new UTF8Encoding(false)))
            {
                XmlSerializer serializer = new XmlSerializer(source.GetType());
                serializer.Serialize(sw, source);
            }
        }



    }

    #endregion

    #region チャットログ

    public class LogFileAccess
    { 


        /// <summary>
        /// Empty settings or a missing folder throw with a message before any search. Among the
        /// files matching the pattern in the folder itself (no subfolders), the one with the latest
        /// write time is returned.
        /// </summary>
        public static string GetTargetFilePath(string _targetFolder, string _targetPattern)
        {
            string filePath;
            
            // Baseline for the comparison: a file last written before this date is returned only
            // through the first-file fallback below.
            var create_date = new DateTime(2000, 1, 1);
            create_date.AddYears(-1);

            if (_targetFolder.Length == 0)
            {
                throw new Exception("未設定です");
            } else if (!Directory.Exists(_targetFolder))
            {
                throw new Exception("ディレクトリが見つかりません");
            }
            else if (_targetPattern.Length == 0)
            {
                throw new Exception("未設定です");
            }

            try
            {
                var directoryInfo = new DirectoryInfo(_targetFolder);
                var files = directoryInfo.GetFiles(_targetPattern, SearchOption.TopDirectoryOnly);

                if (files.Length == 0)
                {
                    throw new Exception("ファイルが見つかりません");
                }

                filePath = files[0].FullName;
                foreach(var file in files)
                {
                    // The <= test lets an equal write time replace the current pick, so ties go to
                    // the later file in the array.
                    if(create_date <= file.LastWriteTime)
                    {
                        create_date = file.LastWriteTime;
                        filePath = file.FullName;
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
            
            
            return filePath;
        }


        /// <summary>
        /// Reads the whole file as Shift-JIS on each call and returns the lines from index
        /// _startCount on; _lastCount ends as _startCount plus the number returned. Example: 125
        /// lines with start 120 gives 5 lines and 125. If the file now has 100 lines, nothing is
        /// returned and _lastCount stays 120.
        /// </summary>
        public static List<string> GetTargetFileAllLines(string _filepath, int _startCount, out int _lastCount)
        {
            var allLines = new List<string>();
            _lastCount = _startCount;


            try
            {
                var lineList = File.ReadAllLines(_filepath, Encoding.GetEncoding("shift-jis"));


                if (lineList.Length > _startCount)
                {
                    for (int i = _startCount; i < lineList.Length; i++)
                    {
                        allLines.Add(lineList[i]);
                        _lastCount++;
                    }
                }


            }
            catch (Exception)
            {
                throw;
            }

            return allLines;
        }

    }


    #endregion

    #region MHF関連クラス
    /// <summary>
    /// One parsed chat entry. The id and date are cut from fixed positions of the header, the name
    /// and message come from the body, and the type code is chosen by marker search.
    /// </summary>
    public class LogInfo
    {
        public string id { get; set; }
        public string name { get; set; }
        public string message { get; set; }
        public DateTime date { get; set; }
        public int type { get; set; }
    }



    /// <summary>
    /// One flag per chat type letter, plus typeK for keyword matching. The UI thread sets them and
    /// the log thread reads them for each message.
    /// </summary>
    public class ChatState
    {
        public bool typeA { get; set; }
        public bool typeF { get; set; }
        public bool typeG { get; set; }
        public bool typeQ { get; set; }
        public bool typeP { get; set; }
        public bool typeW { get; set; }
        public bool typeK { get; set; }

    }



    #endregion
}
