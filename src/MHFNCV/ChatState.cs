namespace MHFNCV
{
    /// <summary>
    /// FlowingLabelでログを表示するかのチェック状態を管理します。
    /// </summary>
    public class ChatState
    {
        /// <summary>
        /// チャットAログを表示するかどうか
        /// </summary>
        public bool typeA = false;

        /// <summary>
        /// チャットFログを表示するかどうか
        /// </summary>
        public bool typeF = false;

        /// <summary>
        /// チャットGログを表示するかどうか
        /// </summary>
        public bool typeG = false;

        /// <summary> 
        /// チャットQログを表示するかどうか
        /// </summary>
        public bool typeQ = false;

        /// <summary>
        /// チャットPログを表示するかどうか
        /// </summary>
        public bool typeP = false;

        /// <summary>
        /// チャットWログを表示するかどうか
        /// </summary>
        public bool typeW = false;

        /// <summary>
        /// チャットKログを表示するかどうか
        /// </summary>
        public bool typeK = false;

        /// <summary>
        /// チャットSログを表示するかどうか
        /// </summary>
        public bool typeS = true;
    }
}
