using System.Windows;
using System.Windows.Controls;

namespace MHFNCV
{
    /// <summary>
    /// ログ管理ウィンドウで使用するレイヤーラベルです。
    /// </summary>
    public class ListLabel : Label
    {
        /// <summary>
        /// LogInfo.lockの参照です
        /// </summary>
        public bool lockState = false;
    }
}
