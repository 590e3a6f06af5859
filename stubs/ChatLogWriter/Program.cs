/*
 * Stand-in for the game: it appends one chat entry to the chat log that MHFNCV follows, as the game
 * does while it runs. The entry is a header line 【ID:xxxxxx yyyy/MM/dd HH:mm:ss (T)】 and a line
 * "name > message", written in Shift-JIS.
 * Use (from the repository's root): dotnet run --project stubs/ChatLogWriter -- TYPE NAME MESSAGE
 * TYPE is A, F, G, Q, P or W; the entry goes to stubs/ChatLog/ChatLog.txt.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace ChatLogWriter
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3 || args[0].Length != 1 || "AFGQPW".IndexOf(args[0][0]) < 0)
            {
                Console.Error.WriteLine("usage: ChatLogWriter A|F|G|Q|P|W NAME MESSAGE");
                return 2;
            }
            string logFile = Path.Combine("stubs", "ChatLog", "ChatLog.txt");

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding shiftJis = Encoding.GetEncoding("shift_jis");

            // W carries no letter of its own: the program counts every header without (A), (F), (G), (Q)
            // or (P) as W.
            string marker = args[0] == "W" ? "( )" : "(" + args[0] + ")";
            string id = Random.Shared.Next(0, 1000000).ToString("D6", CultureInfo.InvariantCulture);
            string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);

            // The name is padded to 12 Shift-JIS bytes, so that a line with any message has the 16 bytes
            // that the program asks of a chat line.
            string name = args[1] + new string(' ', Math.Max(0, 12 - shiftJis.GetByteCount(args[1])));

            using (FileStream fs = new FileStream(logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            using (StreamWriter writer = new StreamWriter(fs, shiftJis))
            {
                writer.Write("【ID:" + id + " " + time + " " + marker + "】\r\n");
                writer.Write(name + " > " + args[2] + "\r\n");
            }
            Console.WriteLine("appended to " + logFile);
            return 0;
        }
    }
}
