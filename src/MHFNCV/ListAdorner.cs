/*
 * An adorner that draws a fixed red greeting over the element it is attached to.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Threading;

namespace MHFNCV
{
    /// <summary>
    /// ログ管理ウィンドウで使用するアドーナーです。
    /// </summary>
    class ListAdorner : Adorner
    {
        public ListAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// 描画処理。
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The base rendering runs first, so the text is drawn on top at (1,1) in the adorned
            // element's coordinates. It uses the current thread's culture, a Meiryo typeface and
            // size 12.
            base.OnRender(drawingContext);

            drawingContext.DrawText(
                new FormattedText(
                    "こんにちは世界"
                    ,Thread.CurrentThread.CurrentCulture
                    ,FlowDirection.LeftToRight,
                    new Typeface("メイリオ"),
                    12.0,
                    Brushes.Red)
                , new Point(1, 1));
        }
    }
}
