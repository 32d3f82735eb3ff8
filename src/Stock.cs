/*
 * Simulates one stock's price drifting toward a random target between min and max. randomize picks
 * a new target when the current one is reached or lies out of range. It then steps value toward
 * that target by momentum, which grows each step up to movemax. reset sets the range, starts value
 * near the midpoint and derives a star rating from where value sits.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Doped
{
    class Stock
    {
        public string name;
        public int value = 0;
        public int movemax = 0;
        public int min = 0;
        public int max = 0;
        public int seenmin = 0;
        public int seenmax = 0;
        public long owned = 0;
        public int avgprice = 0;
        public int move = 0;
        public int movedir = 0;
        public int Absolutemin = 0, Absolutemax = 0;
        Random randomizer = new Random();
        public int target = 0;
        public int momentum = 0;
        public string rating;
        public int[] movestore = new int[7];

		public void randomize()
		{

            float quarter, valuequarter;
            int tempstage;
            int tempmove;
			if (value == target || target > max || target < min)
			{
				// The range is cut into four quarters, and valuequarter tells which one holds
				// value; with min 10, max 50 and value 30, quarter is 10 and valuequarter is 3.
				quarter = (max - min) / 4;
				valuequarter = (value - min) / quarter + 1;
				tempstage = 0;
               
				// Below the top quarter, a holder gets a target in quarter 2 or 3 and a non-holder
				// gets one in quarter 1 or 2; in the top quarter, a holder gets quarter 4 and a
				// non-holder quarter 1.
				if ((int)valuequarter < 4)
				{
					if (owned > 0)
					{
						tempstage = randomizer.Next(2,4);
					}
					else
					{
						tempstage = randomizer.Next(1,3);
					}
				}
                else if ((int)valuequarter == 4)
                {
                    if (owned > 0)
                    {
                        tempstage = 4;
                    }
                    else
                    {
                        tempstage = 1;
                    }
				}
				target = randomizer.Next((int)(quarter*(tempstage-1)),(int)(quarter*tempstage));
				target = target + min;
			}

			if (value < target)
			{
				tempmove = movemax / 10;
				// When the gap is smaller than momentum, value snaps to target and the step
				// shrinks to fit the gap.
				if (target - value < momentum)
				{
                    momentum = target - value;
					move = momentum;
					value = target;
				}
				else
				{
					move = momentum;
					value = value + momentum;
					// Otherwise momentum grows by a random amount from a tenth up to about half of
					// movemax.
					momentum = momentum + randomizer.Next(tempmove, tempmove * 5);
				}

			}
			// reverse direction
			else if (value > target)
			{
				tempmove = movemax / 10;
                if (value - target < momentum)
                {
                    momentum = value - target;
                    move = -momentum;
                    value = target;
                }
                else
                {
                    move = -momentum;
                    value = value - momentum;
                    momentum = momentum + randomizer.Next(tempmove, tempmove * 5);
                }
			}
			else if (value == target)
			{
				momentum = movemax;
				move = 0;
			}

            if (momentum > movemax)
            {
                momentum = movemax;
            }

		}


        public void purchase(int amount)
        {
            // Weighted average of the old holding and the new lot at the current value, worked in
            // long so large holdings do not wrap; integer division truncates.
            avgprice = (int)(((owned * avgprice) + ((long)amount * value)) / (owned + amount));
            owned = owned + amount;
        }
        public void sell(int amount)
        {
            owned = owned - amount;
            if (owned == 0)
            {
                avgprice = 0;
            }
        }

		public void reset(string stockname, int minimumvalue, int maximumvalue, int absoluteminimum, int absolutemaximum, int maxmove)
		{
			name = stockname;
			min = minimumvalue;
			max = maximumvalue;
			movemax = maxmove;
			Absolutemin = absoluteminimum;
			Absolutemax = absolutemaximum;
			value = min + ((max - min) / 2);
			randomize();
			seenmin = value;
			seenmax = value;
			owned = 0;
			avgprice = 0;
			move = 0;
			movedir = 0;
			target = randomizer.Next(min, max);
            momentum = movemax;
            // The rating starts at one star and gains one more for each of min + privatemax times
            // 4, 3, 2 and 1 that value lies below; with min 0, max 100 and value 30, that gives
            // "****".
            int privatemax = (max - min) / 5;
            rating = "*";
            for (int ii = 4; ii > 0; ii--)
            {
                if (value < min + (privatemax * ii))
                {
                    rating = rating + "*";
                }
            }

		}
		

    }
}
