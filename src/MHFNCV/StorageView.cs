/*
 * Carrier types that the log thread hands to the UI thread for list and flowing display, and a
 * Label subclass that draws its own string, with a black outline and shadow under the
 * foreground-colored text.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace MHFNCV
{
    /// <summary>
    /// keyResult tells whether a keyword entry matched; lockResult is true only when that entry had
    /// lock on.
    /// </summary>
    public class ListInfo
    {
        public int type { get; set; }
        public LogInfo logInfo { get; set; }
        public bool keyResult { get; set; }
        public bool lockResult { get; set; }
    }


    public class FlowingInfo
    {
        public int type { get; set; }
        public LogInfo logInfo { get; set; }
    }

    /// <summary>
    /// フローチャットメッセージ設定保管用クラス
    /// </summary>
    public class FlowingLabel : Label
    {
        /// <summary>
        /// 縁取り文字の文字列を取得または設定します。
        /// </summary>
        public new string Content
        {
            // Hides Label.Content with a string-typed accessor over the same ContentProperty. The
            // getter throws if a non-string value was stored.
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// ラベルの外観を描画します。
        /// </summary>
        /// <param name="drawingContext">描画に使用する System.Windows.Media.DrawingContext。</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Builds the text once in black with the control's font settings. A null Content is
            // drawn as an empty string.
            var formattedText = new FormattedText(
                Content ?? "",
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection,
                new Typeface(
                    FontFamily,
                    FontStyle,
                    FontWeight,
                    FontStretch),
                FontSize,
                System.Windows.Media.Brushes.Black
            );

            // 黒枠
            formattedText.SetTextEffects(new TextEffectCollection {
            new TextEffect {
                // Eight copies of the whole text, each shifted one unit toward a neighbor in the
                // surrounding 3x3 grid, form the black outline.
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(-1, -1)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(-1, 1)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(1, -1)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(1, 1)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(0, -1)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(-1, 0)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(1, 0)
            },
            new TextEffect {
                PositionStart = 0,
                PositionCount = formattedText.Text.Length,
                Transform = new TranslateTransform(0, 1)
            }
        });

            // 影
            drawingContext.DrawText(formattedText, new System.Windows.Point(+1, +1));


            // ブラシを Foreground に設定
            formattedText.SetForegroundBrush(Foreground);
            // Drawn after the black pass at (+1, +1), so the foreground text lies on top of it.
            // The outline effects are still set on formattedText for this call.
            drawingContext.DrawText(formattedText, new System.Windows.Point(0, 0));
        }
    }
}
