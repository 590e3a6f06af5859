/*
 * Reads the application's settings from the appSettings section through ConfigurationManager and
 * returns them as one APPConfig object. AppConfigRead reads each key named in APPConfigKey once,
 * in a fixed order, and converts it with a typed helper (ReadInt, ReadDouble, ReadOnOff,
 * ReadBrush). Every helper goes through ReadValue, so a missing or empty key fails the same way as
 * a value that does not parse. The first failure stops all later reads, shows an error dialog and
 * rethrows, so a caller gets either a fully filled object or an exception.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace MHFNCV
{
    /// <summary>
    /// AppConfigAccessクラス
    /// </summary>
    public class AppConfigAccess
    {
        /// <summary>
        /// 定義ファイルの読み込み
        /// </summary>
        public static APPConfig AppConfigRead()
        {
            // Used only as the first line of the error dialog text.
            string methodName = "AppConfigRead";
            APPConfig config = new APPConfig();

            // Any throw inside this block ends all remaining reads, because each later assignment
            // is skipped.
            try
            {
                // チャットログの格納フォルダ
                config.targetFolder = ReadValue(APPConfigKey.TARGET_FOLDER);
                // The folder is checked right after it is read, so a bad path is reported before
                // any other key is looked at.
                if (!Directory.Exists(config.targetFolder))
                {
                    throw new Exception("指定されたチャットログの格納フォルダが存在しない");
                }

                config.targetPattern = ReadValue(APPConfigKey.TARGET_PATTERN);
                config.targetReadInterval = ReadInt(APPConfigKey.TARGET_READ_INTERVAL);

                // 設定パネル
                config.layoutConfigTop = ReadDouble(APPConfigKey.LAYOUT_CONFIG_TOP);
                config.layoutConfigLeft = ReadDouble(APPConfigKey.LAYOUT_CONFIG_LEFT);
                config.layoutConfigOpacityDefault = ReadDouble(APPConfigKey.LAYOUT_CONFIG_OPACITY_DEFAULT);
                config.layoutConfigOpacityFocus = ReadDouble(APPConfigKey.LAYOUT_CONFIG_OPACITY_FOCUS);

                // システムメッセージ
                config.systemFontSize = ReadInt(APPConfigKey.SYSTEM_FONT_SIZE);
                // ReadBrush sets two fields at once: it returns the brush and writes the raw
                // configured text into the out field, so each colour is kept both as a brush and
                // as the original string.
                config.systemFontColorBrush = ReadBrush(APPConfigKey.SYSTEM_FONT_COLOR, out config.systemFontColorString);
                config.systemFontOpacity = ReadDouble(APPConfigKey.SYSTEM_FONT_OPACITY);

                // 流れるメッセージ
                config.flowingFontColorBrushA = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_A, out config.flowingFontColorStringA);
                config.flowingFontColorBrushF = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_F, out config.flowingFontColorStringF);
                config.flowingFontColorBrushG = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_G, out config.flowingFontColorStringG);
                config.flowingFontColorBrushQ = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_Q, out config.flowingFontColorStringQ);
                config.flowingFontColorBrushP = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_P, out config.flowingFontColorStringP);
                config.flowingFontColorBrushW = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_W, out config.flowingFontColorStringW);
                config.flowingFontColorBrushK = ReadBrush(APPConfigKey.FLOWING_FONT_COLOR_K, out config.flowingFontColorStringK);
                config.flowingTotalTime = ReadDouble(APPConfigKey.FLOWING_TIME);
                config.flowingLineTop = ReadInt(APPConfigKey.FLOWING_LINE_TOP);
                config.flowingLineBottom = ReadInt(APPConfigKey.FLOWING_LINE_BOTTOM);
                config.flowingFontSize = ReadInt(APPConfigKey.FLOWING_FONT_SIZE);
                config.flowingFontOpacity = ReadDouble(APPConfigKey.FLOWING_FONT_OPACITY);
                // Accepts only the exact text ON or OFF; see ReadOnOff.
                config.flowingNameEnable = ReadOnOff(APPConfigKey.FLOWING_NAME_ENABLE);

                // リスト表示
                config.listLineBottom = ReadDouble(APPConfigKey.LIST_LINE_BOTTOM);
                config.listLineLeft = ReadDouble(APPConfigKey.LIST_LINE_LEFT);
                config.listFontSize = ReadInt(APPConfigKey.LIST_FONT_SIZE);
                config.listFontOpacity = ReadDouble(APPConfigKey.LIST_FONT_OPACITY);
                config.listMaxCount = ReadInt(APPConfigKey.LIST_MAX_COUNT);
                config.listBGBrushDefault = ReadBrush(APPConfigKey.LIST_BG_DEFAULT, out config.listBGStringDefault);
                config.listBGBrushFocus = ReadBrush(APPConfigKey.LIST_BG_FOCUS, out config.listBGStringFocus);
            }
            catch (Exception ex)
            {
                // The dialog text is the method name, a fixed message, and the exception message
                // in brackets, each on its own line.
                StringBuilder sb = new StringBuilder();
                sb.Append(methodName);
                sb.Append(Environment.NewLine);
                sb.Append("定義ファイル情報取得時に異常が発生しました。");
                sb.Append(Environment.NewLine);
                sb.Append("(理由=" + ex.Message + ")");
                MessageBox.Show(sb.ToString(), "MHFNCV エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                // Rethrowing with throw; keeps the original stack trace; the dialog is already
                // closed by then, because MessageBox.Show blocks until the user presses OK.
                throw;
            }

            return config;
        }

        /// <summary>
        /// 定義値の取得（未定義の場合は例外）
        /// </summary>
        private static string ReadValue(string key)
        {
            // The AppSettings indexer returns null for a key that is not present, so absent and
            // empty values both reach the throw below.
            string value = ConfigurationManager.AppSettings[key];
            if (value == null || value.Length == 0)
            {
                throw new Exception("定義値無し(" + key + ")");
            }
            return value;
        }

        /// <summary>
        /// 定義値不正の例外を作成
        /// </summary>
        private static Exception InvalidValue(string key, string value)
        {
            // The message carries the key and the raw text, e.g. key SystemFontSize with value abc
            // gives 定義値不正(SystemFontSize=abc).
            return new Exception("定義値不正(" + key + "=" + value + ")");
        }

        /// <summary>
        /// int.TryParse with no culture argument uses the current culture and the integer style, so
        /// text such as 12.0 or 1,000 is rejected and throws InvalidValue.
        /// </summary>
        private static int ReadInt(string key)
        {
            string value = ReadValue(key);
            int result;
            if (!int.TryParse(value, out result))
            {
                throw InvalidValue(key, value);
            }
            return result;
        }

        /// <summary>
        /// Parsing uses the invariant culture, so 0.8 means 0.8 whatever the system locale is;
        /// AllowThousands turns 1,234.5 into 1234.5, and Float allows signs and exponents, so 1e3
        /// becomes 1000.
        /// </summary>
        private static double ReadDouble(string key)
        {
            string value = ReadValue(key);
            double result;
            if (!double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                throw InvalidValue(key, value);
            }
            return result;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: on or Off is not accepted and throws
        /// InvalidValue.
        /// </summary>
        private static bool ReadOnOff(string key)
        {
            string value = ReadValue(key);
            if (value == "ON")
            {
                return true;
            }
            if (value == "OFF")
            {
                return false;
            }
            throw InvalidValue(key, value);
        }

        /// <summary>
        /// ColorConverter accepts hex forms such as #FF0000 or #80FF0000 as well as named colours
        /// such as Red. Any conversion error is replaced with InvalidValue for this key, and
        /// colorString is only assigned when conversion succeeds.
        /// </summary>
        private static SolidColorBrush ReadBrush(string key, out string colorString)
        {
            string value = ReadValue(key);
            SolidColorBrush brush;
            try
            {
                Color color = (Color)ColorConverter.ConvertFromString(value);
                brush = new SolidColorBrush(color);
            }
            catch (Exception)
            {
                throw InvalidValue(key, value);
            }
            colorString = value;
            return brush;
        }
    }

    /// <summary>
    /// APPConfigクラス
    /// </summary>
    public class APPConfig
    {
        /// <summary>
        /// Filled field by field by AppConfigRead; until that call returns, every field keeps its
        /// default value.
        /// </summary>
        public int targetReadInterval;
        public double flowingTotalTime;
        public int flowingLineTop;
        public int flowingLineBottom;
        public double layoutConfigTop;
        public double layoutConfigLeft;
        public double layoutConfigOpacityDefault;
        public double layoutConfigOpacityFocus;
        public int systemFontSize;
        public double systemFontOpacity;
        /// <summary>
        /// Each colour setting is stored as a pair: the raw configured text and a SolidColorBrush
        /// parsed from that same text, both written by one ReadBrush call.
        /// </summary>
        public string systemFontColorString;
        public SolidColorBrush systemFontColorBrush;
        public string flowingFontColorStringA;
        public string flowingFontColorStringF;
        public string flowingFontColorStringG;
        public string flowingFontColorStringQ;
        public string flowingFontColorStringP;
        public string flowingFontColorStringW;
        public string flowingFontColorStringK;
        public SolidColorBrush flowingFontColorBrushA;
        public SolidColorBrush flowingFontColorBrushF;
        public SolidColorBrush flowingFontColorBrushG;
        public SolidColorBrush flowingFontColorBrushQ;
        public SolidColorBrush flowingFontColorBrushP;
        public SolidColorBrush flowingFontColorBrushW;
        public SolidColorBrush flowingFontColorBrushK;
        public int flowingFontSize;
        public double flowingFontOpacity;
        public bool flowingNameEnable;
        public double listLineBottom;
        public double listLineLeft;
        public int listMaxCount;
        public int listFontSize;
        public double listFontOpacity;
        public string listBGStringDefault;
        public SolidColorBrush listBGBrushDefault;
        public string listBGStringFocus;
        public SolidColorBrush listBGBrushFocus;
        /// <summary>
        /// Only these two fields start as empty strings; the other reference fields stay null until
        /// they are read.
        /// </summary>
        public string targetFolder = "";
        public string targetPattern = "";
    }

    /// <summary>
    /// APPConfigKeyクラス
    /// </summary>
    public class APPConfigKey
    {
        /// <summary>
        /// Each field names an appSettings key, and AppConfigRead reads each key exactly once;
        /// changing a value here means the configuration file must use the new key name.
        /// </summary>
        public static string TARGET_FOLDER = "TargetFolder";
        public static string TARGET_PATTERN = "TargetPattern";
        public static string TARGET_READ_INTERVAL = "TargetReadInterval";
        public static string FLOWING_NAME_ENABLE = "FlowingNameEnable";
        public static string LAYOUT_CONFIG_TOP = "LayoutConfigTop";
        public static string LAYOUT_CONFIG_LEFT = "LayoutConfigLeft";
        public static string LAYOUT_CONFIG_OPACITY_DEFAULT = "LayoutConfigOpacityDefault";
        public static string LAYOUT_CONFIG_OPACITY_FOCUS = "LayoutConfigOpacityFocus";
        public static string SYSTEM_FONT_SIZE = "SystemFontSize";
        public static string SYSTEM_FONT_OPACITY = "SystemFontOpacity";
        public static string SYSTEM_FONT_COLOR = "SystemFontColor";
        public static string FLOWING_FONT_COLOR_A = "FlowingFontColorA";
        public static string FLOWING_FONT_COLOR_F = "FlowingFontColorF";
        public static string FLOWING_FONT_COLOR_G = "FlowingFontColorG";
        public static string FLOWING_FONT_COLOR_Q = "FlowingFontColorQ";
        public static string FLOWING_FONT_COLOR_P = "FlowingFontColorP";
        public static string FLOWING_FONT_COLOR_W = "FlowingFontColorW";
        public static string FLOWING_FONT_COLOR_K = "FlowingFontColorK";
        public static string FLOWING_TIME = "FlowingTime";
        public static string FLOWING_LINE_TOP = "FlowingLineTop";
        public static string FLOWING_LINE_BOTTOM = "FlowingLineBottom";
        public static string FLOWING_FONT_SIZE = "FlowingFontSize";
        public static string FLOWING_FONT_OPACITY = "FlowingFontOpacity";
        public static string LIST_LINE_BOTTOM = "ListLineBottom";
        public static string LIST_LINE_LEFT = "ListLineLeft";
        public static string LIST_MAX_COUNT = "ListMaxCount";
        public static string LIST_FONT_SIZE = "ListFontSize";
        public static string LIST_FONT_OPACITY = "ListFontOpacity";
        public static string LIST_BG_DEFAULT = "ListBGDefault";
        public static string LIST_BG_FOCUS = "ListBGFocus";
    }
}
