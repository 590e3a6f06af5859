/*
 * A label that draws its date, name and message itself in OnRender, as one styled run of text,
 * instead of using Content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;

namespace MHFNCV
{
    /// <summary>
    /// ログ管理ウィンドウで日付・名前・メッセージを描画するラベルです。
    /// </summary>
    public class ListLabelFormat : ListLabel
    {
        /// <summary>
        /// 日付です
        /// </summary>
        public string date;
        /// <summary>
        /// 名前です
        /// </summary>
        public string name;
        /// <summary>
        /// メッセージです
        /// </summary>
        public string message;

        public ListLabelFormat(string _date ,string _name,string _message)
        {
            date = _date;
            name = _name;
            message = _message;
        }

        /// <summary>
        /// テキストを描画します
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The three fields are joined with no separator. The index ranges below count
            // positions in this joined string, so they do not follow the field boundaries.
            // Spaces pad a shorter line to 56 characters, so that every range below lies inside it.
            string testStr = (date + name + message).PadRight(56);

            FormattedText textFromStr = 
                new FormattedText(
                    testStr
                    , CultureInfo.GetCultureInfo("en-us")
                    , FlowDirection.LeftToRight
                    , new Typeface("Verdana")
                    , 16
                    , Brushes.Black);
            // The first five characters are drawn at size 48. Characters 6 to 16 (start 6, count
            // 11) get bold weight and a gradient brush.
            textFromStr.SetFontSize(48, 0, 5);
            textFromStr.SetFontWeight(FontWeights.Bold, 6, 11);
            textFromStr.SetForegroundBrush(new LinearGradientBrush(Colors.Orange, Colors.Teal, 90.0), 6, 11);
            // This italicises 28 characters starting at index 28, so characters 28 to 55.
            textFromStr.SetFontStyle(FontStyles.Italic, 28, 28);
            drawingContext.DrawText(textFromStr, new Point(10, 0));
        }
    }
}
