using System;
using System.Windows.Controls;


namespace MHFNCV
{
    /// <summary>
    /// FlowingLabelで表示するシステムメッセージです
    /// </summary>
    public class SysInfo
    {
        /// <summary>
        /// 表示するメッセージです
        /// </summary>
        public string message;

        /// <summary>
        /// 表示時間です
        /// </summary>
        public DateTime date;
    }
}
