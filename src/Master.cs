/*
 * Picks news items at random without repeats, from one of two pools chosen by Swing, and holds
 * other game settings such as goal, rent and survival amount. GetNews draws until it finds an
 * index not yet marked in newsdone, marks it and stores it in newspick. Once enough of the pool
 * has been used, it clears the pool and keeps only the new pick marked.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Doped
{
    class Master
    {
        public int GoalType = 0;
        public int GoalLimit = 0;
        public bool rent = false;
        public bool Swing = false;
        public bool Cops = false;
        public bool[] newsdone = new bool[106];
        public int newspick = 0;
        public bool Survive = false;
        public int surviveamt = 0;
        public int nextpagesel = 0;
        public int pagesel = 0;
        Random randomizer = new Random();

        bool found = false;
        public void FreshNews()
        {
            // Marks indexes 0 through 99 as unused; higher indexes keep their marks.
            for (int ii = 0; ii <= 99; ii++)
            {
                newsdone[ii] = false;
            }
        }

        int checker = 0;
        public void GetNews()
        {
            found = false;
            if (Swing)
            {
                do
                {
                    // Random.Next excludes its upper bound, so this pool draws from 1 to 98.
                    newspick = randomizer.Next(1, 99);
                    if (newsdone[newspick] == false)
                    {
                        newsdone[newspick] = true;
                        found = true;
                    }
                }
                while (found == false);

                checker = 0;
                for (int ii = 1; ii <= 105; ii++)
                {
                    if (newsdone[ii] == true)
                    {
                        checker++;
                    }
                }
                // Once more than 70 of indexes 1 to 105 are marked, all marks are cleared and only
                // the latest pick stays used, so it cannot come up again on the next draw.
                if (checker > 70)
                {
                    for (int ii = 1; ii <= 105; ii++)
                    {
                        newsdone[ii] = false;
                    }
                    newsdone[newspick] = true;
                }
            }
            else
            {
                do
                {
                    // Draws from 0 to 19; after more than 15 marks the pool starts over the same
                    // way.
                    newspick = randomizer.Next(0, 20);
                    if (newsdone[newspick] == false)
                    {
                        newsdone[newspick] = true;
                        found = true;
                    }
                }
                while (found == false);

                checker = 0;
                for (int ii = 0; ii <= 20; ii++)
                {
                    if (newsdone[ii] == true)
                    {
                        checker++;
                    }
                }
                if (checker > 15)
                {
                    for (int ii = 0; ii <= 20; ii++)
                    {
                        newsdone[ii] = false;
                    }
                    newsdone[newspick] = true;
                }
            }
        }
    }
}
