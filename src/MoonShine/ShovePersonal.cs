/*
 * Serializable save record holding the player's cash, milestone flags, quick-save flag and news
 * page. It also holds one slot per stock in seven parallel arrays whose fields match those of
 * Stock.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoonShine
{
    [Serializable()]
    class ShovePersonal
    {
        public bool[] Milestones = new bool[11];
        public bool QuickSaveExists = false;

        public int cash = 0;
        /// <summary>
        /// Index i in every array refers to the same stock.
        /// </summary>
        public int[] value = new int[7];
        public int[] movemax = new int[7];
        public int[] min = new int[7];
        public int[] max = new int[7];
        public int[] seenmin = new int[7];
        public int[] seenmax = new int[7];
        public long[] owned = new long[7];
        public int[] avgprice = new int[7];
        public int[] move = new int[7];
        public int[] movedir = new int[7];
        public string[] name = new string[7];
        public int[] Absolutemin = new int[7];
        public int[] Absolutemax = new int[7];
        public string[] rating = new string[7];
        public int newspage = 0;

    }
}
