/*
 * Holds a file date, its read lines, and start and end line counts.
 */
using System;
using System.Collections.Generic;

namespace MHFNCV
{
    public class MHFLogManage
    {
        public DateTime targetFiledate;
        public List<string> targetAllLines;
        public int targetAllStartCount;
        public int targetAllLastCount;

    }
}
