namespace MHFNCV
{
    /// <summary>
    /// チャットログの定数クラスです
    /// </summary>
    public class ChatType
    {
        /// <summary>
        /// チャットログがAタイプを示す定数です
        /// </summary>
        public static string TYPE_A = "(A)";

        /// <summary>
        /// チャットログがFタイプを示す定数です
        /// </summary>
        public static string TYPE_F = "(F)";

        /// <summary>
        /// チャットログがGタイプを示す定数です
        /// </summary>
        public static string TYPE_G = "(G)";

        /// <summary>
        /// チャットログがQタイプを示す定数です
        /// </summary>
        public static string TYPE_Q = "(Q)";

        /// <summary>
        /// チャットログがPタイプを示す定数です
        /// </summary>
        public static string TYPE_P = "(P)";

        /// <summary>
        /// チャットログがWタイプを示す定数です
        /// </summary>
        public static string TYPE_W = "( )";
    }
}
