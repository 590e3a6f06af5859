namespace MHFNCV
{
    /// <summary>
    /// リストレイヤーで使用するデータを格納します。
    /// <remarks>
    ///  int type LogInfoのchatTypeの文字列型の値をTYPE_Xに変換して格納
    ///  LogInfo logInfo FlowingInfoで更新対象となった最新ログ
    ///  bool keyResult このクラスをリストに追加する際の同じA/F/G/Q/Pログがあるかの判定結果を
    ///  　格納。存在しないならfalse、存在するならtrue
    ///  bool lockResult MainWindow側でセットされる。同じA/F/G/Q/Pのログの
    ///  　LogInfoListのLockプロパティがtrueならtrue、falseならfalse
    /// </remarks>
    /// </summary>
    public class ListInfo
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
        /// FlowingLabelやLogInfoで表すことのできるChatType
        /// </summary>
        public int type;

        /// <summary>
        /// LogInfoからとった情報を格納する
        /// </summary>
        public LogInfo logInfo;

        /// <summary>
        /// ログがキー設定されているかどうか
        /// </summary>
        public bool keyResult = false;
        /// <summary>
        /// ログがロック設定されているかどうか
        /// </summary>
        public bool lockResult = false;
    }
}
