using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MHFNCV
{
    /// <summary>
    /// ListWindowクラス
    /// </summary>
    public partial class ListWindow : Window
    {
        public ListWindow()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// ChatLogInfoクラス
    /// </summary>
    public class LogInfo
    {
        /// <summary>
        /// ログタイプ　→　話す
        /// </summary>
        public const int TYPE_A = 0;

        /// <summary>
        /// ログタイプ　→　ギルド
        /// </summary>
        public const int TYPE_F = 1;

        /// <summary>
        /// ログタイプ　→　パーティー
        /// </summary>
        public const int TYPE_G = 2;

        /// <summary>
        /// ログタイプ　→　フレンド
        /// </summary>
        public const int TYPE_Q = 3;

        /// <summary>
        /// ログタイプ　→　呟く
        /// </summary>
        public const int TYPE_P = 4;

        /// <summary>
        /// ログタイプ　→　ワールド
        /// </summary>
        public const int TYPE_W = 5;

        /// <summary>
        /// ログタイプ　→　不明
        /// </summary>
        public const int TYPE_S = 7;


        /// <summary>
        /// ログ種別
        /// </summary>
        public int type;

        /// <summary>
        /// IDコード
        /// </summary>
        public string id;

        /// <summary>
        /// 名前
        /// </summary>
        public string name;

        /// <summary>
        /// チャットメッセージ
        /// </summary>
        public string message;

        /// <summary>
        /// 日時
        /// </summary>
        public DateTime date;
    }

    /// <summary>
    /// ConfigPanelクラス
    /// </summary>
    public class ConfigPanel : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
            "Background", typeof(Brush), typeof(ConfigPanel),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender |
                FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Brush background = this.Background;

            if (background == null)
            {
                return;
            }

            drawingContext.DrawRectangle(background, null, new Rect(0.0, 0.0, RenderSize.Width, RenderSize.Height));
        }
    }


}
