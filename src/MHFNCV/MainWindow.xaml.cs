/*
 * Shows chat from a game log file in two overlays: messages that slide across NicoCanvas, and a
 * capped list stacked upward in ListCanvas. Window_Loaded reads the settings, counts the lines the
 * newest log already has and starts LogThreadProc. That thread polls the file's write time, parses
 * new header/body line pairs, filters them by the checkbox flags and keyword entries, and posts
 * FlowingInfo and ListInfo objects to the UI thread through Dispatcher.BeginInvoke. Both threads
 * share flowChatState, listChatState, mhfLogManage, threadEnd and keyInfoList, the last guarded by
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.IO;

namespace MHFNCV
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public SoundManager soundManager;
        /// <summary>
        /// Replaced whole by resetMhfLogManage on the UI thread, and updated in place by the log
        /// thread after each changed write time.
        /// </summary>
        public MHFLogManage mhfLogManage;
        public APPConfig appConfig;
        /// <summary>
        /// Written by the checkbox handlers on the UI thread and read by the log thread for each
        /// parsed message. No handler in this class sets flowChatState.typeK, so it stays false.
        /// </summary>
        public ChatState flowChatState;
        public ChatState listChatState;

        /// <summary>
        /// The log polling thread. It is a foreground thread, so the process stays alive until it
        /// ends; processEnd and Window_Closing set threadEnd and wait for it.
        /// </summary>
        private Thread threadInstance;
        /// <summary>
        /// Stop request. The thread checks it only after each sleep, so it can take up to
        /// targetReadInterval milliseconds to be seen.
        /// </summary>
        private bool threadEnd;

        private bool tbConfigDragState;
        /// <summary>
        /// Mouse position inside the config panel at the press. It is subtracted during moves so
        /// the grabbed point stays under the cursor.
        /// </summary>
        private System.Windows.Point tbConfigDragOffset;

        private bool listDragState;
        private System.Windows.Point listDragOffset;
        /// <summary>
        /// Total displacement of the move handle during the current drag. It is applied to the list
        /// rows and the list anchor on release.
        /// </summary>
        private System.Windows.Point listDragMovePoint;
        /// <summary>
        /// Shift state tracked by PreviewKeyDown and KeyUp, so that Shift+Enter in the keyword box
        /// removes the newest entry instead of adding one.
        /// </summary>
        private bool tbListChatKeywordLeftShift;
        private bool tbListChatKeywordRightShift;

        /// <summary>
        /// Path the log thread polls. resetMhfLogManage sets it only after the new read state is
        /// built.
        /// </summary>
        public string targetFilepath = "";
        /// <summary>
        /// Width from the layout, kept so tbConfig_MouseEnter can restore it after the panel has
        /// been narrowed to 20.
        /// </summary>
        private double tbConfigWidthDefault;

        /// <summary>
        /// Keyword entries in the order added. Every access is inside lock, because the log thread
        /// copies the list while the UI adds and removes entries.
        /// </summary>
        private List<KeyInfo> keyInfoList;

        private List<LogInfo> logInfoList;



        public MainWindow()
        {
            InitializeComponent();
        }

        // 起動処理
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception during startup, including the settings read and the first log read,
            // ends in the catch below and closes the window.
            try
            {
                // 画面位置
                this.Top = 0;
                this.Left = 0;

                // フローチャット初期表示
                this.flowChatState = new ChatState();
                // Flowing starts with only type P shown. The list starts with G, Q, P, W and
                // keyword matching on.
                this.cbFlowChatA.IsChecked = false;
                this.cbFlowChatF.IsChecked = false;
                this.cbFlowChatG.IsChecked = false;
                this.cbFlowChatQ.IsChecked = false;
                this.cbFlowChatP.IsChecked = true;
                this.cbFlowChatW.IsChecked = false;

                // リストチャット初期表示
                this.listChatState = new ChatState();
                this.cbListChatA.IsChecked = false;
                this.cbListChatF.IsChecked = false;
                this.cbListChatG.IsChecked = true;
                this.cbListChatQ.IsChecked = true;
                this.cbListChatP.IsChecked = true;
                this.cbListChatW.IsChecked = true;
                this.cbListChatKye.IsChecked = true;

                // Copies the checkbox values into the ChatState objects created above. Setting
                // IsChecked from code raises no Click, so these calls are what brings the flags in
                // line with the boxes.
                cbFlowChat_Set();
                cbListChat_Set();

                // New keyword entries default to AND mode, without lock.
                this.cbListChatKyeAndOr.IsChecked = true;
                this.cbListChatKyeLock.IsChecked = false;

                this.cbSettingFlowingView.IsChecked = true;
                this.cbSettingListView.IsChecked = true;


                // カーソル表示
                this.btnFlowAllCheck.Cursor = System.Windows.Input.Cursors.Hand;
                this.btnFlowAllNonCheck.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbFlowChatA.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbFlowChatF.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbFlowChatG.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbFlowChatQ.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbFlowChatP.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbFlowChatW.Cursor = System.Windows.Input.Cursors.Hand;

                this.btnListAllCheck.Cursor = System.Windows.Input.Cursors.Hand;
                this.btnListAllNonCheck.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbListChatA.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbListChatF.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbListChatG.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbListChatQ.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbListChatP.Cursor = System.Windows.Input.Cursors.Hand;
                this.cbListChatW.Cursor = System.Windows.Input.Cursors.Hand;

                // マージン
                Thickness zero = new Thickness(0, 0, 0, 0);
                this.NicoCanvas.Margin = zero;
                this.ListCanvas.Margin = zero;
                this.SystemCanvas.Margin = zero;

                // Everything below reads appConfig, so the settings must be loaded first.
                appConfig = AppConfigAccess.AppConfigRead();


                tbConfig.Opacity = appConfig.layoutConfigOpacityDefault;
                this.borderListMove.Opacity = appConfig.layoutConfigOpacityDefault;
    

                // The panel starts collapsed to a 20-wide strip. tbConfig_MouseEnter widens it
                // back to this width.
                tbConfigWidthDefault = tbConfig.Width;
                tbConfig.Width = 20;

                // The position comes from the settings; dragging changes the margin at run time.
                tbConfig.Margin = new Thickness(appConfig.layoutConfigLeft, appConfig.layoutConfigTop, 0, 0);


                // 抽出キーワード
                this.keyInfoList = new List<KeyInfo>();


                // ログ情報
                this.logInfoList = new List<LogInfo>();




                // Must run before the thread starts, because it sets targetFilepath and
                // mhfLogManage, which the thread reads on its first pass. Lines already in the log
                // are only counted here, so only lines written after startup are shown.
                resetMhfLogManage();

                // サウンド初期化
                soundManager = new SoundManager();



                // スレッド開始
                this.threadInstance = new Thread(new ThreadStart(LogThreadProc));
                // Started after keyInfoList, the read state and the chat flags exist, since the
                // thread uses all of them.
                this.threadInstance.Start();


                // The move handle's top-left corner goes at listLineLeft/listLineBottom, the point
                // where new list rows get their left edge and bottom edge.
                this.borderListMove.Margin = new Thickness(appConfig.listLineLeft, appConfig.listLineBottom, 0, 0);




            }
            catch (Exception)
            {
                // If resetMhfLogManage failed, it has already shown its own message before this
                // one.
                MessageBox.Show("初期処理で異常が発生しました。" + Environment.NewLine
                        + "終了します。", "MHFNCV エラー", MessageBoxButton.OK,
                       MessageBoxImage.Error);

                // processEnd also works when the thread was never started; it then only closes the
                // window.
                this.processEnd();
            }
        }
        private void resetMhfLogManage()
        {
            // Prefix naming this method in the error text.
            string logMessage = "resetMhfLogManage";


            try
            {
                // A local variable that shadows the field. The field is assigned only at the end,
                // together with mhfLogManage, so a failure leaves the previous target and counts
                // in place.
                string targetFilepath = LogFileAccess.GetTargetFilePath(this.appConfig.targetFolder, this.appConfig.targetPattern);


                DateTime targetFiledate = File.GetLastWriteTime(targetFilepath);
 
                MHFLogManage mhfLogManage = new MHFLogManage();
                mhfLogManage.targetFiledate = targetFiledate;
                mhfLogManage.targetAllStartCount = 0;
                mhfLogManage.targetAllLastCount = 0;
                // Reading from 0 sets targetAllLastCount to the file's current line count. The
                // returned lines are stored but not parsed, so the next poll starts after them.
                // Example: a log with 300 lines gives start 0, last 300.
                mhfLogManage.targetAllLines = LogFileAccess.GetTargetFileAllLines(targetFilepath, mhfLogManage.targetAllStartCount, out mhfLogManage.targetAllLastCount);
                this.mhfLogManage = mhfLogManage;
                this.targetFilepath = targetFilepath;

            }
            catch (Exception ex)
            {
                StringBuilder message = new StringBuilder();
                message.Append(logMessage);
                message.Append(Environment.NewLine);
                message.Append("ログファイルの初期取得時に異常が発生しました。");
                message.Append(Environment.NewLine);
                message.Append("(理由=" + ex.Message + ")");
                

                MessageBox.Show(message.ToString(), "MHFNCV エラー", MessageBoxButton.OK, MessageBoxImage.Error);




                // Rethrown after the message, so each caller decides what follows; both callers
                // close the window.
                throw;
            }
        }


        // MHF監視処理
        private void LogThreadProc()
        {
            // Any exception stops polling for good: the catch shows a message and asks the UI
            // thread to shut down. Examples include a vanished log file, a header shorter than 30
            // characters (because of the fixed Substring offsets) and a date text that
            // DateTime.Parse rejects.
            try
            {
                while (true)
                {
                    // The thread sleeps first, so the first check comes one interval after start.
                    Thread.Sleep(this.appConfig.targetReadInterval);

                    if (this.threadEnd)
                    {
                        break;
                    }


                    // Only the last write time is compared. A changed time triggers a read of the
                    // lines past the stored count.
                    DateTime targetFiledate = File.GetLastWriteTime(this.targetFilepath);

                    if (this.mhfLogManage.targetFiledate != targetFiledate)
                    {

                        this.mhfLogManage.targetFiledate = targetFiledate;
                        // Continues from where the previous read ended. Example: a last count of
                        // 120 with 125 lines in the file gives the 5 new lines and a last count of
                        // 125. A file cut down to 100 lines gives no lines and the count stays
                        // 120, so nothing shows until the file grows past 120 lines.
                        this.mhfLogManage.targetAllStartCount = this.mhfLogManage.targetAllLastCount;
                        this.mhfLogManage.targetAllLines = LogFileAccess.GetTargetFileAllLines(this.targetFilepath, this.mhfLogManage.targetAllStartCount, out this.mhfLogManage.targetAllLastCount);

                        // The write time changed but no line was added.
                        if (this.mhfLogManage.targetAllLines.Count()==0)
                        {
                            continue;
                        }


                        // i is also advanced inside the loop when a header takes its following
                        // line as the body.
                        for (int i = 0; i < this.mhfLogManage.targetAllLines.Count(); i++)
                        {
                            string id = "";
                            string name = "";
                            string message = "";
                            string date = "";
                            int type = 0;


                            string sline = this.mhfLogManage.targetAllLines[i];

                            if (sline.Length > 0)
                            {
                                // A header starts with 【 and ends with 】. From it, a 6-character
                                // id at offset 4 and a 19-character date at offset 11 are cut out.
                                // Lines that are neither a header nor taken as a body are ignored.
                                if (String.Compare("【", sline.Substring(0, 1)) == 0 &&
                                    String.Compare("】", sline.Substring(sline.Length - 1, 1)) == 0)
                                {
                                    id = sline.Substring(4, 6);
                                    date = sline.Substring(11, 19);

                                    // The type is the first ChatType marker found, tested in the
                                    // order A, F, G, Q, P with ordinal search. A header with none
                                    // of them is type W.
                                    int t = sline.IndexOf(ChatType.TYPE_A, StringComparison.Ordinal);
                                    if (t >= 0)
                                    {
                                        type = LogInfo.TYPE_A;
                                    }
                                    else
                                    {
                                        t = sline.IndexOf(ChatType.TYPE_F, StringComparison.Ordinal);
                                        if (t >= 0)
                                        {
                                            type = LogInfo.TYPE_F;
                                        }
                                        else
                                        {
                                            t = sline.IndexOf(ChatType.TYPE_G, StringComparison.Ordinal);
                                            if (t >= 0)
                                            {
                                                type = LogInfo.TYPE_G;
                                            }
                                            else
                                            {
                                                t = sline.IndexOf(ChatType.TYPE_Q, StringComparison.Ordinal);
                                                if (t >= 0)
                                                {
                                                    type = LogInfo.TYPE_Q;
                                                }
                                                else
                                                {
                                                    t = sline.IndexOf(ChatType.TYPE_P, StringComparison.Ordinal);
                                                    if (t >= 0)
                                                    {
                                                        type = LogInfo.TYPE_P;
                                                    }
                                                    else
                                                    {
                                                        type = LogInfo.TYPE_W;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The body is the next line of the same batch. A header that
                                    // is the last line of its batch gets no body, and no message
                                    // is produced for it.
                                    if (i + 1 < this.mhfLogManage.targetAllLines.Count())
                                    {
                                        i++;
                                        sline = this.mhfLogManage.targetAllLines[i];

                                        // If the next line is another header, no message is made,
                                        // and since i already points at that header it is passed
                                        // over too.
                                        if ((sline.Length <= 0) ||
                                            (String.Compare("【", sline.Substring(0, 1)) != 0) ||
                                            (String.Compare("】", sline.Substring(sline.Length - 1, 1)) != 0))
                                        {
                                            // A body needs at least 16 bytes in Shift_JIS and a "
                                            // > " separator. The name is the text before the first
                                            // separator with trailing spaces cut; the message is
                                            // the rest with spaces trimmed. Example: "Alice > good
                                            // morning" is 20 bytes and gives name "Alice", message
                                            // "good morning".
                                            int lensj = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(sline);
                                            int delimiterIndex = sline.IndexOf(" > ", StringComparison.Ordinal);
                                            if (lensj >= 16 && delimiterIndex >= 0)
                                            {
                                                name = sline.Substring(0, delimiterIndex).TrimEnd(' ');
                                                message = sline.Substring(delimiterIndex + 3).Trim(' ');

                                                LogInfo add_loginfo = new LogInfo();
                                                add_loginfo.id = id;
                                                add_loginfo.name = name;
                                                add_loginfo.message = message;
                                                // Parsed with the current culture; a failure throws
                                                // and ends the thread.
                                                add_loginfo.date = DateTime.Parse(date);
                                                add_loginfo.type = type;


                                                // Flowing filter by type, from the flow checkboxes.
                                                // A type without a case uses the A flag.
                                                bool allow = false;
                                                switch (type)
                                                {
                                                    case LogInfo.TYPE_A: allow = this.flowChatState.typeA; break;
                                                    case LogInfo.TYPE_F: allow = this.flowChatState.typeF; break;
                                                    case LogInfo.TYPE_G: allow = this.flowChatState.typeG; break;
                                                    case LogInfo.TYPE_Q: allow = this.flowChatState.typeQ; break;
                                                    case LogInfo.TYPE_P: allow = this.flowChatState.typeP; break;
                                                    case LogInfo.TYPE_W: allow = this.flowChatState.typeW; break;
                                                    default: allow = this.flowChatState.typeA; break;
                                                }
                                                if (allow)
                                                {
                                                    // Queued to the UI thread, where the label is
                                                    // created and animated.
                                                    FlowingInfo flowInfo = new FlowingInfo();
                                                    flowInfo.type = type;
                                                    flowInfo.logInfo = add_loginfo;
                                                    this.AddFlowingMessageDispatcher(flowInfo);
                                                }

                                                // List filter, from the list checkboxes and
                                                // independent of the flowing one.
                                                bool allowList = false;
                                                switch (type)
                                                {
                                                    case LogInfo.TYPE_A: allowList = this.listChatState.typeA; break;
                                                    case LogInfo.TYPE_F: allowList = this.listChatState.typeF; break;
                                                    case LogInfo.TYPE_G: allowList = this.listChatState.typeG; break;
                                                    case LogInfo.TYPE_Q: allowList = this.listChatState.typeQ; break;
                                                    case LogInfo.TYPE_P: allowList = this.listChatState.typeP; break;
                                                    case LogInfo.TYPE_W: allowList = this.listChatState.typeW; break;
                                                    default: allowList = this.listChatState.typeA; break;
                                                }

                                                // Keyword matching runs only with the keyword
                                                // checkbox on. Entries are tried in order and the
                                                // first match wins, its lock flag becoming
                                                // allowLockKey.
                                                bool allowKey = false;
                                                bool allowLockKey = false;
                                                if (this.listChatState.typeK)
                                                {

                                                    
                                                    List<KeyInfo> keyInfoList;
                                                    lock (this.keyInfoList)
                                                    {
                                                        // Copied under the lock, so the UI can add or remove
                                                        // entries while this loop runs on the copy.
                                                        keyInfoList = new List<KeyInfo>(this.keyInfoList);
                                                    }
                                                    

                                                    foreach(KeyInfo keyInfo in keyInfoList)
                                                    {
                                                        allowKey = false;

                                                        if (keyInfo.lockType == KeyInfo.LOCKTYPE_ON)
                                                        {
                                                            allowLockKey = true;
                                                        }
                                                        else
                                                        {
                                                            allowLockKey = false;
                                                        }


                                                        // OR entries match on the first plus word found. AND
                                                        // entries fail on the first plus word missing and
                                                        // match only if every one is found. An entry with no
                                                        // plus words never matches. Example: AND with plus
                                                        // {rare, trade} matches "rare trade" but not "rare
                                                        // item".
                                                        foreach(String plusString in keyInfo.plusList)
                                                        {
                                                            delimiterIndex = message.IndexOf(plusString, StringComparison.Ordinal);
                                                            if (delimiterIndex >= 0)
                                                            {
                                                                // plusString 有
                                                                allowKey = true;

                                                                if (keyInfo.keyType == KeyInfo.KEYTYPE_OR)
                                                                {
                                                                    // keyType or

                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // plusString 無
                                                                allowKey = false;

                                                                if (keyInfo.keyType == KeyInfo.KEYTYPE_AND)
                                                                {
                                                                    // keyType and

                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        // A matching OR entry is accepted at once, without
                                                        // checking its minus words. A matching AND entry is
                                                        // rejected if any minus word appears in the message.
                                                        // Example: AND with plus {sell} and minus {buy}
                                                        // rejects "sell or buy", and the next entry is
                                                        // tried.
                                                        if (allowKey == true)
                                                        {
                                                            // plusString[] 全行あり

                                                            
                                                            if (keyInfo.keyType==KeyInfo.KEYTYPE_OR)
                                                            {
                                                                // 抽出 or
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                // 抽出 and : minusString チェック

                                                                foreach (String minusString in keyInfo.minusList)
                                                                {
                                                                    delimiterIndex = message.IndexOf(minusString, StringComparison.Ordinal);
                                                                    if (delimiterIndex >= 0)
                                                                    {
                                                                        // minusString 有

                                                                        // plusString除外 
                                                                        allowKey = false;
                                                                        break;

                                                                    }
                                                                }

                                                                // No minus word was found, so this AND entry is the
                                                                // match and ends the search.
                                                                if (allowKey == true)
                                                                {
                                                                    //  minusString なし

                                                                    // 抽出 and は　抽出する →これでfor抜ける
                                                                    break;
                                                                }
                                                                
                                                            }
                                                        }
                                                        
                                                    }
                                                }





                                                // A message reaches the list if its type is enabled
                                                // or a keyword matched. lockResult is set only for a
                                                // keyword match, so rows from a lock entry arrive
                                                // highlighted and locked.
                                                if (allowList || allowKey)
                                                {
                                                    ListInfo listInfo = new ListInfo();
                                                    listInfo.type = type;
                                                    listInfo.logInfo = add_loginfo;
                                                    listInfo.keyResult = allowKey;
                                                    if(allowKey == true)
                                                    {
                                                        listInfo.lockResult = allowLockKey;
                                                    }
                                                    this.AddListMessageDispatcher(listInfo);
                                                }

                                            }
                                        }
                                    }

                                }
                            }

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // The text includes the stack trace. processEnd must run on the UI thread, so it
                // is posted through processEndDispatcher rather than called here.
                StringBuilder message = new StringBuilder();
                message.Append("チャットログの解析時にエラーが発生しました。");
                message.Append(Environment.NewLine);
                message.Append("終了します。");
                message.Append(Environment.NewLine);
                message.Append(ex.StackTrace);

                System.Windows.MessageBox.Show(message.ToString(), "MHFNCV エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                this.processEndDispatcher();


            }
        }



        /// <summary>
        /// Reloads the log target: picks the newest matching file again, which may be a different
        /// file, and skips the lines it already has. A failure closes the window.
        /// </summary>
        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                resetMhfLogManage();
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("ログファイルのリロードで異常が発生しました。" + Environment.NewLine + "終了します。", "MHFNCV エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                this.processEnd();
            }


            // The reload notice goes through the same dispatcher path that the log thread uses for
            // its messages.
            SysInfo sysInfo = new SysInfo();
            sysInfo.message =  "チャットログファイルのリロードを行いました";
            sysInfo.date = DateTime.Now;
            this.AddSystemMessageDispatcher(sysInfo);

        }

        #region システムメッセージ表示

        /// <summary>
        /// BeginInvoke queues AddSystemMessage on the window's dispatcher and returns at once, so
        /// this can be called from any thread.
        /// </summary>
        private void AddSystemMessageDispatcher(SysInfo _sysInfo)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<SysInfo>(this.AddSystemMessage), _sysInfo);
        }
        /// <summary>
        /// Each notice sits at (30, 30) on SystemCanvas and fades from systemFontOpacity to 0 over
        /// 5 seconds; the completed handler then removes it.
        /// </summary>
        private void AddSystemMessage(SysInfo _sysInfo)
        {
            Label label = new Label()
            {
                Content = _sysInfo.message,
                FontSize = this.appConfig.systemFontSize,
                FontWeight = System.Windows.FontWeights.Bold,
                Opacity = this.appConfig.systemFontOpacity,
                Foreground = appConfig.systemFontColorBrush


            };

            this.SystemCanvas.Children.Add(label);

            label.UpdateLayout();

            Canvas.SetTop(label, 30);
            Canvas.SetLeft(label, 30);



            var animation = new DoubleAnimation();
            animation.From = label.Opacity;
            animation.To = 0;
            animation.Duration = TimeSpan.FromSeconds(5);
            animation.Completed += new EventHandler(this.sysInfoAnimationCompleted);


            label.BeginAnimation(UIElement.OpacityProperty, animation);






        }

        /// <summary>
        /// Removes every label whose opacity reads 0. An animation holds its final value by
        /// default, so a finished fade reads 0, while notices still fading stay. SystemCanvas may
        /// hold only Label children, since each one is cast in the foreach.
        /// </summary>
        private void sysInfoAnimationCompleted(object sender, EventArgs e)
        {

            var collection = this.SystemCanvas.Children;

            List<Label> removeList = new List<Label>();
            foreach (Label label in collection)
            {
                if(label.Opacity == 0)
                {
                    removeList.Add(label);
                }
            }

            // Removal happens in a second pass, so the collection is not changed while it is being
            // enumerated.
            foreach (Label label in removeList)
            {
                collection.Remove(label);
            }
        }

        #endregion



        #region リストチャット表示追加

        /// <summary>
        /// Queues AddListMessage on the UI thread; called from the log thread.
        /// </summary>
        private void AddListMessageDispatcher(ListInfo _listInfo)
        {
            
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<ListInfo>(this.AddListMessage), _listInfo);
            
        }

        /// <summary>
        /// Builds the same padded row as AddListMessage and also hands the time, name and message
        /// pieces to a ListLabelFormat, before passing it on to SetMessageList.
        /// </summary>
        private void AddListMessageTest(ListInfo _listInfo)
        {
            int lenSize;
            StringBuilder assembleMessage = new StringBuilder();

            string formatTime = "";
            string formatName = "";
            string formatMessage = "";

            int keta;
            string timeMessage;

            keta = 9;
            timeMessage = _listInfo.logInfo.date.ToString("HH:mm:ss");
            assembleMessage.Append(timeMessage);
            lenSize = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(timeMessage);

            if( (keta - lenSize)>0 )
            {
                formatTime = timeMessage.PadRight(keta - lenSize);
                assembleMessage.Append("".PadRight(keta - lenSize));
            }


            keta = 12;
            assembleMessage.Append(_listInfo.logInfo.name);
            lenSize = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(_listInfo.logInfo.name);

            if ((keta - lenSize) > 0)
            {
                formatName = _listInfo.logInfo.name.PadRight(keta - lenSize);
                assembleMessage.Append("".PadRight(keta - lenSize));
            }

            assembleMessage.Append(" > ");


            keta = 92;
            assembleMessage.Append(_listInfo.logInfo.message);
            lenSize = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(_listInfo.logInfo.message);

            if ((keta - lenSize) > 0)
            {
                formatMessage += _listInfo.logInfo.message.PadRight(keta - lenSize);
                assembleMessage.Append("".PadRight(keta - lenSize));
            }
            else
            {
                formatMessage = _listInfo.logInfo.message;
            }

            ListLabelFormat label = new ListLabelFormat(formatTime, formatName, formatMessage);

            label.Content = assembleMessage.ToString();
            label.FontSize = this.appConfig.listFontSize;
            label.Opacity = this.appConfig.listFontOpacity;

            label.FontFamily = new FontFamily("MS Gothic");

            if (_listInfo.lockResult)
            {
                label.Background = this.appConfig.listBGBrushFocus;
                label.lockState = true;
            }
            else
            {
                label.Background = this.appConfig.listBGBrushDefault;
                label.lockState = false;
            }


            label.MouseEnter += new MouseEventHandler(this.listLabel_MouseEnter);
            label.MouseLeave += new MouseEventHandler(this.listLabel_MouseLeave);
            label.MouseDown += new MouseButtonEventHandler(this.listLabel_MouseDown);


            switch (_listInfo.type)
            {
                case ListInfo.TYPE_A:
                    label.Foreground = appConfig.flowingFontColorBrushA;
                    break;
                case ListInfo.TYPE_F:
                    label.Foreground = appConfig.flowingFontColorBrushF;
                    break;
                case ListInfo.TYPE_G:
                    label.Foreground = appConfig.flowingFontColorBrushG;
                    break;
                case ListInfo.TYPE_Q:
                    label.Foreground = appConfig.flowingFontColorBrushQ;
                    break;
                case ListInfo.TYPE_P:
                    label.Foreground = appConfig.flowingFontColorBrushP;
                    break;
                case ListInfo.TYPE_W:
                    label.Foreground = appConfig.flowingFontColorBrushW;
                    break;
                default:
                    label.Foreground = appConfig.flowingFontColorBrushA;
                    break;
            }





            SetMessageList(label);

        }

        /// <summary>
        /// Builds one list row as monospaced text: time padded to 9 columns, name to 12 and message
        /// to 92. Width is counted in Shift_JIS bytes, so a full-width character counts twice.
        /// Example: "12:34:56" is 8 bytes and gets 1 space; a name of four full-width characters is
        /// 8 bytes and gets 4 spaces; a name of 12 bytes or more gets none and pushes the separator
        /// to the right.
        /// </summary>
        private void AddListMessage(ListInfo _listInfo)
        {
            ListLabel label = new ListLabel();


            int lenSize;
            StringBuilder assembleMessage = new StringBuilder();


            int keta;
            string timeMessage;

            keta = 9;
            timeMessage = _listInfo.logInfo.date.ToString("HH:mm:ss");
            assembleMessage.Append(timeMessage);
            lenSize = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(timeMessage);
            if ((keta - lenSize) > 0)
            {
                // "".PadRight(n) yields n spaces.
                assembleMessage.Append("".PadRight(keta - lenSize));
            }


            keta = 12;
            assembleMessage.Append(_listInfo.logInfo.name);
            lenSize = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(_listInfo.logInfo.name);
            if ((keta - lenSize) > 0)
            {
                assembleMessage.Append("".PadRight(keta - lenSize));
            }

            assembleMessage.Append(" > ");


            keta = 92;
            assembleMessage.Append(_listInfo.logInfo.message);
            lenSize = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(_listInfo.logInfo.message);
            if ((keta - lenSize) > 0)
            {
                assembleMessage.Append("".PadRight(keta - lenSize));
            }


            label.Content = assembleMessage.ToString();
            label.FontSize = this.appConfig.listFontSize;
            label.Opacity = this.appConfig.listFontOpacity;

            // A fixed-pitch font is needed for the padding to line the columns up.
            label.FontFamily = new FontFamily("MS Gothic");

            // lockResult comes from a matching lock entry. Such rows start highlighted and locked,
            // so SetMessageList will not evict them.
            if (_listInfo.lockResult)
            {
                label.Background = this.appConfig.listBGBrushFocus;
                label.lockState = true;
            }
            else
            {
                label.Background = this.appConfig.listBGBrushDefault;
                label.lockState = false;
            }


            // Hover highlights unlocked rows; a click toggles the lock.
            label.MouseEnter += new MouseEventHandler(this.listLabel_MouseEnter);
            label.MouseLeave += new MouseEventHandler(this.listLabel_MouseLeave);
            label.MouseDown += new MouseButtonEventHandler(this.listLabel_MouseDown);


            // Rows use the flowing color of their type. A type without a case uses the A color.
            switch (_listInfo.type)
            {
                case ListInfo.TYPE_A:
                    label.Foreground = appConfig.flowingFontColorBrushA;
                    break;
                case ListInfo.TYPE_F:
                    label.Foreground = appConfig.flowingFontColorBrushF;
                    break;
                case ListInfo.TYPE_G:
                    label.Foreground = appConfig.flowingFontColorBrushG;
                    break;
                case ListInfo.TYPE_Q:
                    label.Foreground = appConfig.flowingFontColorBrushQ;
                    break;
                case ListInfo.TYPE_P:
                    label.Foreground = appConfig.flowingFontColorBrushP;
                    break;
                case ListInfo.TYPE_W:
                    label.Foreground = appConfig.flowingFontColorBrushW;
                    break;
                default:
                    label.Foreground = appConfig.flowingFontColorBrushA;
                    break;
            }





            SetMessageList(label);

        }




        /// <summary>
        /// Keeps at most listMaxCount rows stacked upward, with the newest row's bottom on
        /// listLineBottom. Shifted rows move up by their own height, which keeps them contiguous
        /// when every row has the same height. At capacity the oldest unlocked row goes, the rows
        /// after it move up, and older locked rows stay put. If every row is locked, the new row is
        /// dropped.
        /// </summary>
        private void SetMessageList(ListLabel _label)
        {

            try
            {
                int maxCount = this.appConfig.listMaxCount;

                bool noRoom = false;
                var collection = this.ListCanvas.Children;
                int count = collection.Count;
                // Below capacity, every existing row moves up to make space.
                if (count < maxCount)
                {

                    foreach (ListLabel label in collection)
                    {
                        double top = Canvas.GetTop(label);
                        Canvas.SetTop(label, top - label.ActualHeight);
                    }

                }
                else
                {
                    List<Label> removeList = new List<Label>();
                    bool removed = false;


                    // Children are in insertion order, so index 0 is the oldest. removed turns
                    // true at the first unlocked row, the only one removed, and every later row
                    // then moves up. Example with capacity 3 and rows [locked, U1, U2]: U1 goes,
                    // U2 moves into its slot, the locked row stays on top and the new row takes
                    // the bottom.
                    for (int i = 0; i < count; i++)
                    {
                        ListLabel label = (ListLabel)collection[i];

                        if (i == 0)
                        {
                            if (label.lockState)
                            {
                                removed = false;

                            }
                            else
                            {
                                removed = true;

                                removeList.Add(label);
                            }
                        }
                        else
                        {
                            if (removed)
                            {
                                removed = true;

                                double top = Canvas.GetTop(label);
                                Canvas.SetTop(label, top - label.ActualHeight);
                            }
                            else if (label.lockState)
                            {
                                removed = false;
                            }
                            else
                            {
                                removed = true;

                                removeList.Add(label);
                            }
                        }
                    }

                    // Every row is locked, so the new row is not shown. With listMaxCount 0 or
                    // less the list is empty at this point too, so nothing is ever shown.
                    if (removeList.Count == 0)
                    {
                        noRoom = true;
                    }
                    else
                    {
                        foreach (Label label in removeList)
                        {
                            collection.Remove(label);
                        }
                    }

                }


                if (!noRoom)
                {
                    this.ListCanvas.Children.Add(_label);
                    // Layout is updated so that ActualHeight is known before the row is placed
                    // with its bottom edge on listLineBottom.
                    _label.UpdateLayout();
                    Canvas.SetTop(_label, this.appConfig.listLineBottom - _label.ActualHeight);
                    Canvas.SetLeft(_label, this.appConfig.listLineLeft);
                }


            }
            catch (Exception)
            {
                // A position error closes the window.
                System.Windows.MessageBox.Show("表示位置計算で例外が発生しました。" + Environment.NewLine + "終了します。", "MHFNCV エラー", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                this.processEnd();

            }
            


        }

        #endregion



        #region フロー表示追加
        /// <param name="_flowingInfo">追加するストリングセット</param>
        private void AddFlowingMessageDispatcher(FlowingInfo _flowingInfo)
        {
            // Queues AddFlowingMessage on the UI thread; called from the log thread.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<FlowingInfo>(this.AddFlowingMessage), _flowingInfo);
        }



        /// <summary>
        /// Creates a FlowingLabel showing "name &gt; message" or the message alone, colored by
        /// type, and places it in the next lane. Canvas.Left then slides from the window width to
        /// minus twice the label width over flowingTotalTime seconds. Every message takes the same
        /// time, so longer ones move faster. Example: a window 1920 wide and a label 300 wide give
        /// 2520 units of travel in flowingTotalTime seconds.
        /// </summary>
        private void AddFlowingMessage(FlowingInfo _flowingInfo)
        {

            FlowingLabel label = new FlowingLabel();

            string sMessage;
            if (this.appConfig.flowingNameEnable)
            {
                sMessage = _flowingInfo.logInfo.name + " > " + _flowingInfo.logInfo.message;
            }
            else
            {
                sMessage = _flowingInfo.logInfo.message;
            }

            label.Content = sMessage;
            label.FontSize = this.appConfig.flowingFontSize;
            label.Opacity = this.appConfig.flowingFontOpacity;

            switch (_flowingInfo.type)
            {
                case FlowingInfo.TYPE_A:
                    label.Foreground = appConfig.flowingFontColorBrushA;
                    break;
                case FlowingInfo.TYPE_F:
                    label.Foreground = appConfig.flowingFontColorBrushF;
                    break;
                case FlowingInfo.TYPE_G:
                    label.Foreground = appConfig.flowingFontColorBrushG;
                    break;
                case FlowingInfo.TYPE_Q:
                    label.Foreground = appConfig.flowingFontColorBrushQ;
                    break;
                case FlowingInfo.TYPE_P:
                    label.Foreground = appConfig.flowingFontColorBrushP;
                    break;
                case FlowingInfo.TYPE_W:
                    label.Foreground = appConfig.flowingFontColorBrushW;
                    break;
                case FlowingInfo.TYPE_K:
                    label.Foreground = appConfig.flowingFontColorBrushK;
                    break;
                default:
                    label.Foreground = appConfig.flowingFontColorBrushA;
                    break;
            }


            // Added before the lane is chosen, because GetNewMessageTop takes the second-to-last
            // child as the previous message.
            this.NicoCanvas.Children.Add(label);

            // Layout is updated so that ActualWidth and ActualHeight are known for the lane and
            // for the end of the animation.
            label.UpdateLayout();


            Canvas.SetTop(label, this.GetNewMessageTop(label));


            var animation = new DoubleAnimation();
            animation.From = this.ActualWidth;
            animation.To = -label.ActualWidth * 2;
            animation.Duration = new Duration(TimeSpan.FromSeconds(this.appConfig.flowingTotalTime));
            // Completion runs a sweep of the whole canvas rather than removing only this label.
            animation.Completed += new EventHandler(this.animation_completed);



            label.BeginAnimation(Canvas.LeftProperty, animation);

        }

        /// <summary>
        /// Places each message right below the previously added one, restarting at flowingLineTop
        /// once the computed top passes flowingLineBottom. Only the top is compared, so the last
        /// lane may reach below the bottom value. Example with top 100, bottom 400 and 40-high
        /// labels: a previous top of 340 gives 380, and a previous top of 380 gives 420, which
        /// wraps to 100.
        /// </summary>
        private double GetNewMessageTop(Label _label)
        {

            double top = 0;
            try
            {

                var collection = this.NicoCanvas.Children;
                top = this.appConfig.flowingLineTop;

                if (collection.Count > 1)
                {
                    // The new label is already the last child, so the one before it is the
                    // previous message. If that one has been removed, whichever label now sits in
                    // that place is used.
                    Label beforeLabel = (Label)collection[collection.Count - 2];
                    var beforeMessageTop = Canvas.GetTop(beforeLabel);

                    top = beforeMessageTop + beforeLabel.ActualHeight;

                }

                if (top > this.appConfig.flowingLineBottom)
                {
                    top = this.appConfig.flowingLineTop;
                }

            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("表示位置計算で例外が発生しました。" + Environment.NewLine + "終了します。", "MHFNCV エラー", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                // On error the window closes, and the current top value is still returned.
                this.processEnd();
            }
            return top;


        }


        /// <summary>
        /// Removes every label whose Left is below minus its width, meaning it is fully off the
        /// left side. A finished animation ends at minus twice the width, so the label that
        /// completed is always removed, and others already off-screen go with it.
        /// </summary>
        private void animation_completed(object sender, EventArgs e)
        {

            var collection = this.NicoCanvas.Children;

            List<Label> removeList = new List<Label>();

            foreach (Label label in collection)
            {
                double left = Canvas.GetLeft(label);
                if (left < -label.ActualWidth)
                {
                    removeList.Add(label);
                }
            }


            foreach(Label label in removeList)
            {
                collection.Remove(label);
            }
            


        }


        /// <summary>
        /// Removes flowing labels whose opacity reads 0, using the same two-pass sweep as for
        /// system notices.
        /// </summary>
        private void animation2_Completed(object sender, EventArgs e)
        {

            var collection = this.NicoCanvas.Children;

            List<Label> removeList = new List<Label>();
            foreach (Label label in collection)
            {
                if (label.Opacity == 0)
                {
                    removeList.Add(label);
                }
            }

            foreach (Label label in removeList)
            {
                collection.Remove(label);
            }


        }


        #endregion





        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            processEnd();
        }


        /// <summary>
        /// Used from the log thread. Send is the highest dispatcher priority, so processEnd runs
        /// ahead of other queued work.
        /// </summary>
        public void processEndDispatcher()
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(this.processEnd));
        }


        /// <summary>
        /// Asks the thread to stop and gives it one second to see the flag. A thread inside Sleep
        /// reports WaitSleepJoin, so Abort is used only when the thread is busy parsing.
        /// threadInstance is nulled before Close because Close raises Closing, and Window_Closing
        /// then skips a second wait.
        /// </summary>
        public void processEnd()
        {
            if (this.threadInstance != null)
            {
                this.threadEnd = true;
                Thread.Sleep(1000);
                if(this.threadInstance.ThreadState==ThreadState.Running)
                {
                    this.threadInstance.Abort();
                    Thread.Sleep(1000);
                }
                this.threadInstance.Join(1000);
                this.threadInstance = null;
            }

            this.Close();
        }



        private void cbFlowChat_Click(object sender, RoutedEventArgs e)
        {
            this.cbFlowChat_Set();
        }
        /// <summary>
        /// Copies the checkbox values into flowChatState. The (bool) cast throws if a checkbox is
        /// in the indeterminate state, so these boxes must stay two-state.
        /// </summary>
        private void cbFlowChat_Set()
        {
            this.flowChatState.typeA = (bool)this.cbFlowChatA.IsChecked;
            this.flowChatState.typeF = (bool)this.cbFlowChatF.IsChecked;
            this.flowChatState.typeG = (bool)this.cbFlowChatG.IsChecked;
            this.flowChatState.typeQ = (bool)this.cbFlowChatQ.IsChecked;
            this.flowChatState.typeP = (bool)this.cbFlowChatP.IsChecked;
            this.flowChatState.typeW = (bool)this.cbFlowChatW.IsChecked;
        }



        private void cbListChat_Click(object sender, RoutedEventArgs e)
        {
            this.cbListChat_Set();
        }
        /// <summary>
        /// Same as above for the list, including the keyword flag typeK.
        /// </summary>
        private void cbListChat_Set()
        {
            this.listChatState.typeA = (bool)this.cbListChatA.IsChecked;
            this.listChatState.typeF = (bool)this.cbListChatF.IsChecked;
            this.listChatState.typeG = (bool)this.cbListChatG.IsChecked;
            this.listChatState.typeQ = (bool)this.cbListChatQ.IsChecked;
            this.listChatState.typeP = (bool)this.cbListChatP.IsChecked;
            this.listChatState.typeW = (bool)this.cbListChatW.IsChecked;
            this.listChatState.typeK = (bool)this.cbListChatKye.IsChecked;
        }







        /// <summary>
        /// Stops the thread when the window is closed other than through processEnd, with the same
        /// one-second waits. After processEnd the field is null and this does nothing.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.threadInstance != null)
            {
                this.threadEnd = true;
                Thread.Sleep(1000);
                if (this.threadInstance.ThreadState == ThreadState.Running)
                {
                    this.threadInstance.Abort();
                    Thread.Sleep(1000);
                }
                this.threadInstance.Join(1000);
            }
        }


        /// <summary>
        /// Toggles the lock. The background is left as it is, so a row locked while hovered keeps
        /// the focus color, and MouseLeave will not reset it until the row is unlocked.
        /// </summary>
        private void listLabel_MouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ListLabel label = (ListLabel)sender;

            if (label.lockState)
            {
                label.lockState = false;
            }
            else
            {
                label.lockState = true;
            }


        }

        /// <summary>
        /// Only unlocked rows react to hover; locked rows already carry the focus background.
        /// </summary>
        private void listLabel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ListLabel label = (ListLabel)sender;

            if (label.lockState == false)
            {

                label.Background = this.appConfig.listBGBrushFocus;

            }

        }

        private void listLabel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ListLabel label = (ListLabel)sender;

            if (label.lockState == false)
            {

                label.Background = this.appConfig.listBGBrushDefault;

            }

        }







        /// <summary>
        /// Hovering widens the panel to its layout width and raises its opacity; leaving collapses
        /// it to 20 again.
        /// </summary>
        private void tbConfig_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            tbConfig.Opacity = appConfig.layoutConfigOpacityFocus;
            tbConfig.Width = tbConfigWidthDefault;
        }

        private void tbConfig_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            tbConfig.Opacity = appConfig.layoutConfigOpacityDefault;
            tbConfig.Width = 20;
        }




        /// <summary>
        /// Starts a drag: records where in the panel it was grabbed, and captures the mouse so that
        /// moves keep arriving even outside the panel.
        /// </summary>
        private void tbConfig_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            UIElement uiElement = sender as UIElement;
            if (uiElement != null)
            {
                this.tbConfigDragState = true;

                this.tbConfigDragOffset = Mouse.GetPosition(uiElement);

                uiElement.CaptureMouse();
            }

        }

        private void tbConfig_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The margin is the mouse position in the window minus the grab offset. Example:
            // grabbed at (5, 8) with the mouse at (200, 300) gives left 195, top 292.
            if (tbConfigDragState)
            {
                System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(this);

                Thickness current = tbConfig.Margin;
                current.Top = p.Y - tbConfigDragOffset.Y;
                current.Left = p.X - tbConfigDragOffset.X;
                tbConfig.Margin = current;
            }

        }


        private void tbConfig_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ends the drag and releases the capture taken in tbConfig_MouseDown.
            if (this.tbConfigDragState)
            {
                UIElement uiElement = (UIElement)sender;
                uiElement.ReleaseMouseCapture();

                this.tbConfigDragState = false;
            }
        }

        /// <summary>
        /// Setting IsChecked from code raises no Click, so the flags are set directly as well.
        /// </summary>
        private void btnFlowAllCheck_Click(object sender, RoutedEventArgs e)
        {
            this.cbFlowChatA.IsChecked = true;
            this.cbFlowChatF.IsChecked = true;
            this.cbFlowChatG.IsChecked = true;
            this.cbFlowChatQ.IsChecked = true;
            this.cbFlowChatP.IsChecked = true;
            this.cbFlowChatW.IsChecked = true;

            this.flowChatState.typeA = true;
            this.flowChatState.typeF = true;
            this.flowChatState.typeG = true;
            this.flowChatState.typeQ = true;
            this.flowChatState.typeP = true;
            this.flowChatState.typeW = true;
        }

        private void btnFlowAllNonCheck_Click(object sender, RoutedEventArgs e)
        {
            this.cbFlowChatA.IsChecked = false;
            this.cbFlowChatF.IsChecked = false;
            this.cbFlowChatG.IsChecked = false;
            this.cbFlowChatQ.IsChecked = false;
            this.cbFlowChatP.IsChecked = false;
            this.cbFlowChatW.IsChecked = false;

            this.flowChatState.typeA = false;
            this.flowChatState.typeF = false;
            this.flowChatState.typeG = false;
            this.flowChatState.typeQ = false;
            this.flowChatState.typeP = false;
            this.flowChatState.typeW = false;
        }

        private void btnListAllCheck_Click(object sender, RoutedEventArgs e)
        {
            this.cbListChatA.IsChecked = true;
            this.cbListChatF.IsChecked = true;
            this.cbListChatG.IsChecked = true;
            this.cbListChatQ.IsChecked = true;
            this.cbListChatP.IsChecked = true;
            this.cbListChatW.IsChecked = true;
            this.cbListChatKye.IsChecked = true;

            this.listChatState.typeA = true;
            this.listChatState.typeF = true;
            this.listChatState.typeG = true;
            this.listChatState.typeQ = true;
            this.listChatState.typeP = true;
            this.listChatState.typeW = true;
            this.listChatState.typeK = true;
        }
        private void btnListAllNonCheck_Click(object sender, RoutedEventArgs e)
        {
            this.cbListChatA.IsChecked = false;
            this.cbListChatF.IsChecked = false;
            this.cbListChatG.IsChecked = false;
            this.cbListChatQ.IsChecked = false;
            this.cbListChatP.IsChecked = false;
            this.cbListChatW.IsChecked = false;
            this.cbListChatKye.IsChecked = false;

            this.listChatState.typeA = false;
            this.listChatState.typeF = false;
            this.listChatState.typeG = false;
            this.listChatState.typeQ = false;
            this.listChatState.typeP = false;
            this.listChatState.typeW = false;
            this.listChatState.typeK = false;
        }

        /// <summary>
        /// Only the keyword flag changes.
        /// </summary>
        private void cbListChatKye_Click(object sender, RoutedEventArgs e)
        {
            this.listChatState.typeK = (bool)this.cbListChatKye.IsChecked;
        }



        /// <summary>
        /// Turns the input text into a KeyInfo entry and a chip in wrapPanelKeyword. AND/OR mode
        /// and lock are read from the checkboxes now and stay fixed for the entry. Words are split
        /// on ASCII and full-width (U+3000) spaces: "+x" and bare "x" become plus words, "-x"
        /// becomes a minus word, and a lone + or - is dropped. Example: "rare -sell +trade" gives
        /// plus {rare, trade} and minus {sell}.
        /// </summary>
        private void addKeyword(string keyString)
        {
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.Padding = new Thickness(3, 5, 3, 5);
            keyInfo.Margin = new Thickness(1);
            keyInfo.CornerRadius = new CornerRadius(10);
            keyInfo.MouseDown += new MouseButtonEventHandler(this.keyInfo_MouseDown);
            keyInfo.keyword = keyString;



            WrapPanel panel = new WrapPanel();
            Label labelAddOr;
            Label labelAddLock;
            string[] words;
            int wordsLength;

            Label label;
            string labelWord;


            // AND entries get a coral chip, OR entries a sky-blue one.
            if ((bool)this.cbListChatKyeAndOr.IsChecked == true)
            {
                keyInfo.keyType = KeyInfo.KEYTYPE_AND;
                keyInfo.Background = Brushes.LightCoral;
            }
            else
            {
                keyInfo.keyType = KeyInfo.KEYTYPE_OR;
                keyInfo.Background = Brushes.LightSkyBlue;
            }

            if ((bool)this.cbListChatKyeLock.IsChecked == true)
            {
                keyInfo.lockType = KeyInfo.LOCKTYPE_ON;
            }
            else
            {
                keyInfo.lockType = KeyInfo.LOCKTYPE_OFF;
            }




            labelAddOr = new Label();
            labelAddOr.FontSize = 12;
            labelAddOr.FontWeight = System.Windows.FontWeights.Bold;

            if ((bool)this.cbListChatKyeAndOr.IsChecked == true)
            {
                labelAddOr.Content = "and";
            }
            else
            {
                labelAddOr.Content = "or";
            }

            panel.Children.Add(labelAddOr);


            labelAddLock = new Label();
            labelAddLock.FontSize = 12;
            labelAddLock.FontWeight = System.Windows.FontWeights.Bold;

            if ((bool)this.cbListChatKyeLock.IsChecked == true)
            {
                labelAddLock.Content = "lock";
            }
            // Added even when it has no content, which is the case for unlocked entries.
            panel.Children.Add(labelAddLock);



            words = keyString.Split(new char[] { ' ', '\u3000' }, StringSplitOptions.RemoveEmptyEntries);
            wordsLength = words.Length;


            for (int i=0; i<wordsLength; i++)
            {
                label = new Label();
                label.FontSize = 12;
                label.FontWeight = System.Windows.FontWeights.Bold;
                label.Margin = new Thickness(1);


                if (String.Compare("+", words[i].Substring(0, 1)) == 0)
                {
                    labelWord = words[i].Substring(1);
                    if (!(labelWord == null || labelWord.Length == 0 ))
                    {
                        keyInfo.plusList.Add(labelWord);
                        label.Content = "+ " + labelWord;
                        label.Background = Brushes.YellowGreen;

                        panel.Children.Add(label);
                    }

                }else if (String.Compare("-", words[i].Substring(0, 1)) == 0)
                {
                    labelWord = words[i].Substring(1);
                    if (!(labelWord == null || labelWord.Length == 0))
                    {
                        // The log thread checks minus words for AND entries only.
                        keyInfo.minusList.Add(labelWord);
                        label.Content = "- " + labelWord;
                        label.Background = Brushes.Violet;

                        panel.Children.Add(label);
                    }

                }
                else
                {
                    if (!(words[i] == null || words[i].Length == 0))
                    {
                        keyInfo.plusList.Add(words[i]);
                        label.Content = "+ " + words[i];
                        label.Background = Brushes.LavenderBlush;

                        panel.Children.Add(label);
                    }

                }




            }




            if (panel.Children.Count!=0)
            {
                keyInfo.Child = panel;
                this.wrapPanelKeyword.Children.Add(keyInfo);
            }



            // Added under the same lock the log thread uses for its copy.
            lock (keyInfoList)
            {
                keyInfoList.Add(keyInfo);
            }

            // The box is cleared for the next entry.
            this.tbListChatKeyword.Text = "";
        }

        /// <summary>
        /// Shift+Enter removes the newest entry and puts its text back in the box for editing. With
        /// no entries, nothing happens.
        /// </summary>
        private void removeKeyword()
        {

            lock (keyInfoList)
            {
                int removeIndex = keyInfoList.Count() - 1;
                if (removeIndex < 0)
                {
                    return;
                }
                KeyInfo removeLabel = keyInfoList[removeIndex];
                var collection = this.wrapPanelKeyword.Children;
                collection.Remove(removeLabel);
                keyInfoList.Remove(removeLabel);

                this.tbListChatKeyword.Text = removeLabel.keyword;
            }
        }


        /// <summary>
        /// Clicking a chip removes that entry and puts its text back in the box.
        /// </summary>
        private void keyInfo_MouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            lock (keyInfoList)
            {
                KeyInfo label = (KeyInfo)sender;

                var collection = this.wrapPanelKeyword.Children;
                collection.Remove(label);
                keyInfoList.Remove(label);

                this.tbListChatKeyword.Text = label.keyword;

            }
        }


        /// <summary>
        /// Enter adds an entry from the box text, or removes the newest entry when a Shift key is
        /// held. Empty text adds nothing.
        /// </summary>
        private void tbListChatKeyword_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:

                    if (this.tbListChatKeywordLeftShift || this.tbListChatKeywordRightShift)
                    {
                        removeKeyword();
                    }
                    else
                    {
                        string keyString = this.tbListChatKeyword.Text;
                        if (!(keyString == null || keyString.Length <= 0))
                        {
                            addKeyword(keyString);
                        }
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Shift presses are caught in the preview phase and released in KeyUp, which gives KeyDown
        /// the Shift state it checks.
        /// </summary>
        private void tbListChatKeyword_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.LeftShift:
                    this.tbListChatKeywordLeftShift = true;
                    break;
                case Key.RightShift:
                    this.tbListChatKeywordRightShift = true;
                    break;
                default:
                    break;
            }

            
        }
        private void tbListChatKeyword_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.LeftShift:
                    this.tbListChatKeywordLeftShift = false;
                    break;
                case Key.RightShift:
                    this.tbListChatKeywordRightShift = false;
                    break;
                default:
                    break;
            }


        }
        private void tbListChatKeyword_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox == null)
                return;

            // フォーカスを受け取ったら全選択状態にする
            textBox.SelectAll();
        }




        /// <summary>
        /// Shows the slider value in the text box, truncated toward zero. flowingTotalTime itself
        /// is not changed here.
        /// </summary>
        private void sliderSettingFlowingTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int intValue = (int)this.sliderSettingFlowingTime.Value;
            this.tbSettingFlowingTime.Text = intValue.ToString();
        }

        /// <summary>
        /// Hidden keeps the canvas in layout, and messages are still added and animated while it is
        /// hidden.
        /// </summary>
        private void cbSettingFlowingView_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)this.cbSettingFlowingView.IsChecked)
            {
                this.NicoCanvas.Visibility = Visibility.Visible;
            }
            else
            {
                this.NicoCanvas.Visibility = Visibility.Hidden;
            }
        }

        private void cbSettingListView_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)this.cbSettingListView.IsChecked)
            {
                this.ListCanvas.Visibility = Visibility.Visible;
            }
            else
            {
                this.ListCanvas.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Starts a drag of the list handle and resets the accumulated movement to zero.
        /// </summary>
        private void borderListMove_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            UIElement uiElement = sender as UIElement;
            if (uiElement != null)
            {
                this.listDragState = true;

                this.listDragOffset = Mouse.GetPosition(uiElement);
                this.listDragMovePoint = new System.Windows.Point();

                uiElement.CaptureMouse();
            }

        }

        private void borderListMove_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {


            if (listDragState)
            {
                System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(this);

                Thickness current = this.borderListMove.Margin;
                double newTop = p.Y - listDragOffset.Y;
                double newLeft = p.X - listDragOffset.X;

                // Adds the change since the previous move, so listDragMovePoint ends as the total
                // shift since the press. Example: a margin moved from (100, 500) to (130, 480)
                // adds (+30, -20).
                listDragMovePoint.Y += newTop - current.Top;
                listDragMovePoint.X += newLeft - current.Left;

                current.Top = newTop;
                current.Left = newLeft;

                this.borderListMove.Margin = current;
            }

        }


        /// <summary>
        /// On release the total shift is applied to every list row and to
        /// listLineLeft/listLineBottom, so later rows anchor at the new place. The settings change
        /// only in memory; nothing is written to the file here.
        /// </summary>
        private void borderListMove_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (this.listDragState)
            {
                UIElement uiElement = (UIElement)sender;
                uiElement.ReleaseMouseCapture();

                this.listDragState = false;

                System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(this);
                Thickness current = this.borderListMove.Margin;




                double top;
                double left;

                var collection = this.ListCanvas.Children;


                // ListCanvas may hold only ListLabel children, since each one is cast here.
                foreach (ListLabel label in collection)
                {
                    top = Canvas.GetTop(label);
                    left = Canvas.GetLeft(label);
                    Canvas.SetTop(label, top + listDragMovePoint.Y);
                    Canvas.SetLeft(label, left + listDragMovePoint.X);
                }

                this.appConfig.listLineBottom += listDragMovePoint.Y;
                this.appConfig.listLineLeft += listDragMovePoint.X;

            }

        }



        /// <summary>
        /// The handle's opacity follows the same focus and default values as the config panel.
        /// </summary>
        private void borderListMove_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.borderListMove.Opacity = appConfig.layoutConfigOpacityFocus;
        }

        private void borderListMove_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.borderListMove.Opacity = appConfig.layoutConfigOpacityDefault;
        }
    }
}
