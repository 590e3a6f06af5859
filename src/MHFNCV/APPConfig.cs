/*
 * Holds the program's settings as public read/write properties that XmlSerializer fills from the
 * configuration file, grouped into chat log source, panel layout, flowing text, list rows and
 * system notices. Colors are stored as text and become WPF brushes only when the Brush properties
 * are read, through GetBrushColor.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace MHFNCV
{
    /// <summary>
    /// Mainのコンフィグパラメーター
    /// </summary>
    public class APPConfig
    {
        /// <summary>
        /// Set only by the constructor. XmlSerializer does not assign readonly fields, so after
        /// loading this still holds the application's base directory.
        /// </summary>
        public readonly string apppath = "";

        
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. It calls this one before filling
        /// the properties from the file.
        /// </summary>
        public APPConfig()
        {
            this.apppath = AppDomain.CurrentDomain.BaseDirectory;
        }
        


        // チャットログ
        public string targetFolder { get; set; }
        /// <summary>
        /// Search pattern handed to DirectoryInfo.GetFiles for the log folder, so wildcards such as
        /// * and ? apply.
        /// </summary>
        public string targetPattern { get; set; }
        /// <summary>
        /// Polling period in milliseconds, passed straight to Thread.Sleep in the log thread.
        /// </summary>
        public int targetReadInterval { get; set; }


        // レイアウト
        public double layoutConfigOpacityDefault { get; set; }
        public double layoutConfigOpacityFocus { get; set; }
        public double layoutConfigTop { get; set; }
        public double layoutConfigLeft { get; set; }



        // フロー表示

        public double flowingTotalTime { get; set; }
        public double flowingFontSize { get; set; }
        public double flowingFontOpacity { get; set; }
        public bool flowingNameEnable { get; set; }
        /// <summary>
        /// The vertical band for flowing lanes. Each new lane top is compared with
        /// flowingLineBottom and restarts at flowingLineTop once it passes it.
        /// </summary>
        public double flowingLineTop { get; set; }
        public double flowingLineBottom { get; set; }


        /// <summary>
        /// Color text per chat type letter, parsed by BrushConverter, so a color name or a hex form
        /// such as #FFFF0000 is accepted.
        /// </summary>
        public string flowingFontColorA { get; set; }
        public string flowingFontColorF { get; set; }
        public string flowingFontColorG { get; set; }
        public string flowingFontColorQ { get; set; }
        public string flowingFontColorP { get; set; }
        public string flowingFontColorW { get; set; }
        public string flowingFontColorK { get; set; }

        /// <summary>
        /// These properties are get-only, so XmlSerializer skips them and only the strings above
        /// are stored. Each read parses the string again, and an unparseable string throws where
        /// the brush is used.
        /// </summary>
        public Brush flowingFontColorBrushA { get { return this.GetBrushColor(this.flowingFontColorA); } }
        public Brush flowingFontColorBrushF { get { return this.GetBrushColor(this.flowingFontColorF); } }
        public Brush flowingFontColorBrushG { get { return this.GetBrushColor(this.flowingFontColorG); } }
        public Brush flowingFontColorBrushQ { get { return this.GetBrushColor(this.flowingFontColorQ); } }
        public Brush flowingFontColorBrushP { get { return this.GetBrushColor(this.flowingFontColorP); } }
        public Brush flowingFontColorBrushW { get { return this.GetBrushColor(this.flowingFontColorW); } }
        public Brush flowingFontColorBrushK { get { return this.GetBrushColor(this.flowingFontColorK); } }



        // リスト表示
        public int listMaxCount { get; set; }
        public double listFontSize { get; set; }
        public double listFontOpacity { get; set; }
        public double listLineTop { get; set; }
        public double listLineBottom { get; set; }
        public double listLineLeft { get; set; }

        public string listBGFocus { get; set; }
        public string listBGDefault { get; set; }

        public Brush listBGBrushFocus { get { return this.GetBrushColor(this.listBGFocus); } }
        public Brush listBGBrushDefault { get { return this.GetBrushColor(this.listBGDefault); } }






        // システム表示

        public double systemFontSize { get; set; }
        public double systemFontOpacity { get; set; }


        public string systemFontColor { get; set; }

        public Brush systemFontColorBrush { get { return this.GetBrushColor(this.systemFontColor); } }



        /// <summary>
        /// Brush変換
        /// </summary>
        /// <param name="colorString"></param>
        /// <returns></returns>
        private Brush GetBrushColor(string colorString)
        {
            // Any conversion exception passes to the caller unchanged.
            Brush brush;
            try
            {
                brush = (SolidColorBrush)new BrushConverter().ConvertFrom(colorString);
            }
            catch (Exception)
            {
                throw;
            }

            return brush;

        }

    }


}
