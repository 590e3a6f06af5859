namespace MHFNCV
{
    /// <summary>
    /// FlowingLabelで表示するデータを格納します
    /// </summary>
    public class FlowingInfo
    {
        /// <summary>
        /// ChatTypeとしてAを示す定数です
        /// </summary>
        public const int TYPE_A = 0;
        /// <summary>
        /// ChatTypeとしてFを示す定数です
        /// </summary>
        public const int TYPE_F = 1;
        /// <summary>
        /// ChatTypeとしてGを示す定数です
        /// </summary>
        public const int TYPE_G = 2;
        /// <summary>
        /// ChatTypeとしてQを示す定数です
        /// </summary>
        public const int TYPE_Q = 3;
        /// <summary>
        /// ChatTypeとしてPを示す定数です
        /// </summary>
        public const int TYPE_P = 4;
        /// <summary>
        /// ChatTypeとしてWを示す定数です
        /// </summary>
        public const int TYPE_W = 5;
        /// <summary>
        /// ChatTypeとしてKを示す定数です
        /// </summary>
        public const int TYPE_K = 6;
        /// <summary>
        /// ChatTypeとしてSを示す定数です
        /// </summary>
        public const int TYPE_S = 7;

        /// <summary>
        /// FlowingLabelやLogInfoで表すことのできるChatType
        /// </summary>
        public int type;

        /// <summary>
        /// 最新のチャットログ
        /// </summary>
        public LogInfo logInfo;
    }
}
