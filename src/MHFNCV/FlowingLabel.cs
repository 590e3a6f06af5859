using System.Windows.Controls;

namespace MHFNCV
{
    /// <summary>
    /// MainWindowで使用する流れるようにチャットログを出していくレイヤーラベルです
    /// </summary>
    public class FlowingLabel : Label
    {
    }
}
