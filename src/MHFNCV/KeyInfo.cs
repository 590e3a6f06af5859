using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace MHFNCV
{
    /// <summary>
    /// KeyInfoクラス
    /// </summary>
    public class KeyInfo : Border
    {
        /// <summary>
        /// キーワードタイプ　→　AND
        /// </summary>
        public const int KEYTYPE_AND = 1;

        /// <summary>
        /// キーワードタイプ　→　OR
        /// </summary>
        public const int KEYTYPE_OR = 0;

        /// <summary>
        /// キーワードタイプ　→　ON
        /// </summary>
        public const int LOCKTYPE_ON = 1;

        /// <summary>
        /// キーワードタイプ　→　OFF
        /// </summary>
        public const int LOCKTYPE_OFF = 0;

        /// <summary>
        /// キーワードタイプ
        /// </summary>
        public int keyType = KEYTYPE_AND;

        /// <summary>
        /// キーワード固定表示
        /// </summary>
        public int lockType;

        /// <summary>
        /// 検索キーワード
        /// </summary>
        public string keyword = "";

        /// <summary>
        /// 検索キーワード（AND検索用リスト）
        /// </summary>
        public List<string> plusList = new List<string>();

        /// <summary>
        /// 除外キーワード（大括弧[]で囲われているキーワード）
        /// </summary>
        public List<string> minusList = new List<string>();
    }
}
