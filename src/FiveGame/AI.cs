/*
 * Picks the computer's next move on a 19×19 gomoku board held as d[row][column], with 0 for empty,
 * -1 for the computer and 1 for the player. getBestPos tries each empty cell for both sides in
 * turn: it writes the stone into the caller's board, scores it with getValue, and restores the
 * cell to empty. The scores go into two static grids. getValue asks four direction counters for a
 * run length and an open or closed type through the placed stone, then maps the combination to one
 * pattern score from Const. getBestPos plays its own best cell unless the player's best score is
 * higher, in which case it blocks there, and ties between equal cells are broken at random.
 */
using UnityEngine;

namespace FiveGame{
/// <summary>
/// Shared constants: board size, cell markers, image codes, the pattern scores getValue returns
/// (higher is stronger, FIVE highest) and the direction types the counters report.
/// </summary>
class Const{
	
	/// <summary>
	/// Every index loop in AI runs over 0..18, so the board passed in must be at least 19 by 19 in
	/// both dimensions.
	/// </summary>
	public const int BOARD_WIDTH=19;
	public const int WIDTH=50;//每个格子的宽度
	/// <summary>
	/// A cell counts toward a run only when it equals the value argument, which is COMPUTER or
	/// PLAYER.
	/// </summary>
	public const int EMPTY=0;//空
	public const int COMPUTER=-1;//电脑的棋子
	public const int PLAYER=1;//玩家的棋子
	public const int INFINITY=999999999;//无限大的属性值，用于在对抗搜索中做剪枝
	
	public const int IMAGE_RED=1;//平时最新的一颗棋子的图片
	public const int IMAGE_GREEN=2;//平时最新的一颗棋子的图片
	public const int IMAGE_RED2=3;//选择的棋子的图片
	public const int IMAGE_GREEN2=4;//选择的棋子的图片
	public const int IMAGE_BORDER=9;//棋盘的图片
		
	/// <summary>
	/// getBestPos compares these scores directly, so their order decides which cell wins. Its band
	/// of 90 to 99 covers ALIVE_FOUR and every four combined with a second threat, but not
	/// DEAD_FOUR or HALF_ALIVE_FOUR.
	/// </summary>
	public const int FIVE=100;//成五
	public const int DOUBLE_ALIVE_FOUR=99;//双活四
	public const int ALIVE_FOUR_AND_DEAD_FOUR=98;//活四冲四
	public const int ALIVE_FOUR_AND_ALIVE_THREE=96;//活四活三
	public const int ALIVE_FOUR_AND_DEAD_THREE=95;//活四冲三
	public const int ALIVE_FOUR_AND_ALIVE_TWO=94;//活四活二
	public const int ALIVE_FOUR=93;//活四
	public const int DOUBLE_DEAD_FOUR=92;//双冲四
	public const int DEAD_FOUR_AND_ALIVE_THREE=91;//冲四活三
	public const int DEAD_FOUR_AND_ALIVE_TWO=90;//冲四活二
	public const int DOUBLE_ALIVE_THREE=80;//双活三
	public const int ALIVE_THREE_AND_DEAD_THREE=70;//活三冲三
	public const int HALF_ALIVE_FOUR=65;//半活四
	public const int ALIVE_THREE=60;//活三
	public const int DEAD_FOUR=50;//冲四
	public const int DOUBLE_ALIVE_TWO=40;//双活二
	public const int DEAD_THREE=30;//冲三
	public const int ALIVE_TWO=20;//活二
	public const int DEAD_TWO=10;//冲二
	public const int SINGLE=0;//单子
	
	
	/// <summary>
	/// ALIVE means both ends of the run are empty. DEAD means at least one end is an opponent stone
	/// or the board edge. HALFALIVE marks a run joined across an empty gap whose far end is open.
	/// </summary>
	public const int DEAD=17;//死
	public const int ALIVE=18;//活
	public const int HALFALIVE=19;//半活
	
	//局面评价
	public const int FIVE_ALL=300000;//成五的权值
	public const int ALIVE_FOUR_ALL=30000;//活四的权值
	public const int DEAD_FOUR_A=3000;//冲四，`,`,`,`,x
	public const int DEAD_FOUR_B=4000;//冲四，`,`,`,x,`
	public const int DEAD_FOUR_C=3500;//冲四，`,`,x,`,`
	public const int ALIVE_THREE_ALL=2500;//活三的权值
	public const int DEAD_THREE_A=500;//眠三，x,`,`,`,`,x
	public const int DEAD_THREE_B=800;//眠三，`x,`,`,`,x,`
	public const int DEAD_THREE_C=600;//眠三，`,`x,`,`,x,`,`
	public const int DEAD_THREE_D=550;//眠三，`,`,`x,`,x,`,`,`
	public const int ALIVE_TWO_ALL=650;//活二的权值
	public const int DEAD_TWO_A=150;//眠二，`,`,`,`,`,x
	public const int DEAD_TWO_B=250;//眠二，`,`,`,`,x,`
	public const int DEAD_TWO_C=200;//眠二，`,`,`x,x,`,`
}

/// <summary>
/// Holds no state apart from the two static score grids, which getBestPos rebuilds on each call.
/// </summary>
public class AI{
		/// <summary>
		/// Score each empty cell would get if the computer played there, indexed like the board.
		/// The rows stay null until iniValue first runs.
		/// </summary>
		private static int[][] valuePC = new int[Const.BOARD_WIDTH][];
    private static int[][] valuePlayer = new int[Const.BOARD_WIDTH][];
    /// <summary>
    /// Board coordinate, with X the row index and Y the column index, so it addresses d[X][Y].
    /// </summary>
    public struct Point
    {
        private int x;
        public int X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }
        private int y;
        public int Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }
        public Point(int _x, int _y)
        {
            this.x = _x;
            this.y = _y;
        }
    }


    /// <summary>
    /// Allocates fresh 19-element rows for both grids. It must run before the scoring loop, since
    /// the rows are null until it does.
    /// </summary>
    private static void iniValue()
    {
        for (int i = 0; i < Const.BOARD_WIDTH; i++)
        {
            valuePC[i] = new int[Const.BOARD_WIDTH];
            valuePlayer[i] = new int[Const.BOARD_WIDTH];
            for (int j = 0; j < Const.BOARD_WIDTH; j++)
            {
                valuePC[i][j] = 0;
                valuePlayer[i][j] = 0;
            }
        }
    }
    //获取最好的棋子位置
    public static Point getBestPos(int[][] d)
    {
			iniValue ();
			
        // The stone must actually be placed in d, because the counters start their count at 1
        // without reading (x,y). d is altered during the loop and only returns to its input state
        // once each cell has been reset to EMPTY.
        for (int i = 0; i < Const.BOARD_WIDTH; i++)
        {
            for (int j = 0; j < Const.BOARD_WIDTH; j++)
            {
                if (d[i][j] == Const.EMPTY)
                {
                    d[i][j] = Const.COMPUTER;
                    valuePC[i][j] = getValue(d, i, j, Const.COMPUTER);
                    
                    d[i][j] = Const.PLAYER;
                    valuePlayer[i][j] = getValue(d, i, j, Const.PLAYER);
                    d[i][j] = Const.EMPTY;
                }
            }
        }
        // Both maxima start at 0 (SINGLE), so cells scoring 0 still compete through the equality
        // branches. pcP starts at (-1,-1) and p at (0,0).
        int maxC = 0, maxP = 0;
        Point pcP = new Point(-1, -1), p;
				p= new Point();
			// rnd.Next(0,10) returns 0 to 9, so each parity test below succeeds for 5 of the 10
			// outcomes.
			System.Random rnd=new System.Random();
			
			for (int i = 0; i < Const.BOARD_WIDTH; i++)
        {
            for (int j = 0; j < Const.BOARD_WIDTH; j++)
            {
					
					// On a tie with the computer's best, this cell is taken on an even draw, so a
					// later equal cell can replace an earlier one.
					if(valuePC[i][j]==maxC)
					{
						if(rnd.Next(0,10)%2==0)
						{
						
						pcP.X=i;
						pcP.Y=j;
						
						maxC=valuePC[i][j];
						}
					}
					else if (valuePC[i][j] > maxC)
                {
                    maxC = valuePC[i][j];
                    pcP.X=i;
                    pcP.Y=j;
                   
                }
					
					// Same random tie-break for the player's grid, on odd draws. The > test that
					// follows then fails for this cell because maxP already equals its score.
					if(valuePlayer[i][j]==maxP && rnd.Next(0,10)%2==1)
					{
					maxP = valuePlayer[i][j];
                    p.X = i;
                    p.Y = j;
					}
			
               if (valuePlayer[i][j] > maxP)
                {
                    maxP = valuePlayer[i][j];
                    p.X = i;
                    p.Y = j;
                }
            }
        }
		
		#region
		
		// Attack rule: when the computer's best lies in 90 to 99 and the player's best in 91 to
		// 99, play the computer's cell rather than block. Example: maxC=91, maxP=96 returns pcP
		// even though 96 > 91.
		if(maxC>=90 && maxC<100)
		{
			if(maxP>90 && maxP<100)
				return pcP;
		}
		 // Otherwise block only when the player's best strictly exceeds the computer's. For
		 // example, maxC=60 (ALIVE_THREE) and maxP=80 (DOUBLE_ALIVE_THREE) returns p. Ties return
		 // pcP, and so does maxC=100 (FIVE), since maxP cannot exceed 100, so a winning cell is
		 // always played.
		 if (maxP >maxC)
        {
			
            return p;
        }
			#endregion
        
        return pcP;
    }
    //获取某一个点的权值
    public static int getValue(int[][] d, int x, int y, int value)
    {
        // Scores cell (x,y) for side value, assuming d[x][y] already holds that stone. It gets a
        // run length and type for the horizontal, vertical and both diagonal directions, then
        // returns the first matching pattern in strongest-first order, so the order of the checks
        // below sets the result.
        int[] type = new int[4];

        int[] count = new int[4];
        // A count of 0 means the direction was rejected, either because both ends are closed or
        // because a gapped run would reach five, and it matches no pattern below.
        count[0] = getHorCount(d, x, y, value, out type[0]);//最大的为5
        count[1] = getVerCount(d, x, y, value, out type[1]);
        count[2] = getSlaCountR(d, x, y, value, out type[2]);
        count[3] = getSlaCountL(d, x, y, value, out type[3]);

        int countAlive = 0;
        int countAliveThree;
        int countHalfAliveFour;
        //成五
        for (int i = 0; i < 4; i++)
        {
            // Checked first so that nothing else can outrank a win.
            if (count[i] >= 5)
                return Const.FIVE;
        }

        //双活四
        countAlive = 0;
        for (int i = 0; i < 4; i++)
        {
            // For the four checks, type != DEAD accepts both ALIVE and HALFALIVE fours.
            if (count[i] == 4 && type[i] != Const.DEAD)
                countAlive++;

            if (countAlive == 2)
                return Const.DOUBLE_ALIVE_FOUR;
        }

        // 活四冲四
        bool isAlive = false;
        bool hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            // Here the alive four must be strictly ALIVE and the other four DEAD. The flags
            // persist across iterations, so the two parts come from two different directions.
            if (count[i] == 4 && type[i] == Const.ALIVE)
                isAlive = true;
            if (count[i] == 4 && type[i] == Const.DEAD)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.ALIVE_FOUR_AND_DEAD_FOUR;
        }

        // 活四活三
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 4 && type[i] != Const.DEAD)
                isAlive = true;
            // hasDead is reused as a plain second flag, and here it marks an ALIVE three.
            if (count[i] == 3 && type[i] == Const.ALIVE)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.ALIVE_FOUR_AND_ALIVE_THREE;
        }

        // 活四冲三
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 4 && type[i] != Const.DEAD)
                isAlive = true;
            // Any non-DEAD three counts here. An ALIVE three would already have matched above, so
            // reaching this return means the three is HALFALIVE.
            if (count[i] == 3 && type[i] != Const.DEAD)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.ALIVE_FOUR_AND_DEAD_THREE;

        }

        // 活四活二
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 4 && type[i] != Const.DEAD)
                isAlive = true;
            // The two may be ALIVE or HALFALIVE.
            if (count[i] == 2 && type[i] != Const.DEAD)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.ALIVE_FOUR_AND_ALIVE_TWO;
        }

        for (int i = 0; i < 4; i++)
        {
            // A lone four scores ALIVE_FOUR only when strictly ALIVE. A HALFALIVE four with no
            // second threat falls through to HALF_ALIVE_FOUR (65).
            if (count[i] == 4 && type[i] == Const.ALIVE)
                return Const.ALIVE_FOUR;
        }

        //双冲四
        countAlive = 0;
        for (int i = 0; i < 4; i++)
        {
            // Needs DEAD fours in two separate directions.
            if (count[i] == 4 && type[i] == Const.DEAD)
                countAlive++;

            if (countAlive == 2)
                return Const.DOUBLE_DEAD_FOUR;
        }

        // 冲四活三
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            // isAlive marks a DEAD four here, and the three may be ALIVE or HALFALIVE.
            if (count[i] == 4 && type[i] == Const.DEAD)
                isAlive = true;
            if (count[i] == 3 && type[i] != Const.DEAD)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.DEAD_FOUR_AND_ALIVE_THREE;
        }


        // 冲四活二
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 4 && type[i] == Const.DEAD)
                isAlive = true;
            if (count[i] == 2 && type[i] != Const.DEAD)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.DEAD_FOUR_AND_ALIVE_TWO;
        }

        //双活三
        countAliveThree = 0;
        for (int i = 0; i < 4; i++)
        {
            // Any two non-DEAD threes, whether ALIVE or HALFALIVE, count as a double three.
            if (count[i] == 3 && type[i] != Const.DEAD)
                countAliveThree++;
            if (countAliveThree == 2)
                return Const.DOUBLE_ALIVE_THREE;
        }


        // 活三冲三
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            // One strictly ALIVE three plus one DEAD three.
            if (count[i] == 3 && type[i] == Const.ALIVE)
                isAlive = true;
            if (count[i] == 3 && type[i] == Const.DEAD)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.ALIVE_THREE_AND_DEAD_THREE;
        }

        //半活四
        for (int i = 0; i < 4; i++)
        {
            // Ranks a HALFALIVE four (65) above a lone ALIVE_THREE (60) and a DEAD_FOUR (50).
            if (count[i] == 4 && type[i] == Const.HALFALIVE)
                return Const.HALF_ALIVE_FOUR;
        }
        //活三
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 3 && type[i] == Const.ALIVE)
                return Const.ALIVE_THREE;
        }

        //冲四
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 4 && type[i] == Const.DEAD)
                return Const.DEAD_FOUR;
        }

        //活三冲三
        isAlive = false;
        hasDead = false;
        for (int i = 0; i < 4; i++)
        {
            // A DEAD three plus a HALFALIVE three in another direction returns the same score as
            // the earlier ALIVE_THREE_AND_DEAD_THREE check.
            if (count[i] == 3 && type[i] == Const.DEAD)
                isAlive = true;
            if (count[i] == 3 && type[i] == Const.HALFALIVE)
                hasDead = true;

            if (isAlive && hasDead)
                return Const.ALIVE_THREE_AND_DEAD_THREE;
        }

        int countAliveTwo;
        //双活二
        countAliveTwo = 0;
        for (int i = 0; i < 4; i++)
        {
            // Only strictly ALIVE twos count here and for ALIVE_TWO below. A lone HALFALIVE two or
            // HALFALIVE three matches none of the remaining checks and scores SINGLE.
            if (count[i] == 2 && type[i] == Const.ALIVE)
                countAliveTwo++;
            if (countAliveTwo == 2)
                return Const.DOUBLE_ALIVE_TWO;
        }

        //冲三
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 3 && type[i] == Const.DEAD)
                return Const.DEAD_THREE;
        }

        //活二
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 2 && type[i] == Const.ALIVE)
                return Const.ALIVE_TWO;
        }

        //冲二
        for (int i = 0; i < 4; i++)
        {
            if (count[i] == 2 && type[i] == Const.DEAD)
                return Const.DEAD_TWO;
        }

        return Const.SINGLE;//One
    }


    //横向
    private static int getHorCount(int[][] d, int x, int y, int value, out int type)
    {
        // Measures the run through (x,y) along row x and reports its type. It scans right up to
        // four cells, then left, stopping each side at the first non-matching cell.
        int count = 1;
        // These hold the column of the first non-matching cell on each side, and the gap search
        // starts just past them.
        int right = y + 1, left = y - 1;
        type = Const.DEAD;
        // Only four cells are examined each way, because a fifth matching stone returns early.
        for (int i = y + 1; i < y + 5; i++)
        {
            if (i >= Const.BOARD_WIDTH)
            {
                type = Const.DEAD;
                break;
            }
            if (d[x][i] == value)
            {
                count++;
                // type is left as DEAD on this return, which getValue ignores because it tests
                // count >= 5 first.
                if (count >= 5)
                    return count;
            }
            else
            {
                // After this loop type is ALIVE only if the right run stopped at an empty cell.
                type = d[x][i] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                right = i;
                break;
            }
        }

        for (int i = y - 1; i > y - 5; i--)
        {
            if (i < 0)
            {
                // With the right side also closed, the run is dead at both ends and 0 is returned.
                // Otherwise it is marked DEAD. count < 5 always holds here, since five returned
                // earlier.
                if ((type == Const.DEAD) && count < 5)
                    return 0;
                else
                {
                    type = Const.DEAD;
                    break;
                }
            }
            if (d[x][i] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                // With the right side closed, an opponent stone returns 0, but an empty cell does
                // not end the loop. Matching stones past gaps inside the four-cell window are
                // still added and type stays DEAD. Example: _ X _ X [X] O gives count 3, DEAD.
                if (type == Const.DEAD)
                {
                    if (count < 5 && d[x][i] != Const.EMPTY)
                        return 0;
                }
                else
                {
                    // With the right side open, this left end decides between ALIVE (empty) and
                    // DEAD (opponent).
                    type = d[x][i] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                    left = i;
                    // Both ends are open, so the code looks past each empty end, up to four cells,
                    // for more of value's stones, which detects runs broken by one gap.
                    if (type == Const.ALIVE)
                    {
                        int rightCount = count, leftCount = count;
                        bool rightAlive = false, leftAlive = false;
                        for (int m = right + 1; m < right + 5; m++)
                        {
                            if (m >= Const.BOARD_WIDTH)
                                break;
                            if (d[x][m] == value)
                                rightCount++;
                            else
                            {
                                // True only if the stones beyond the gap end at an empty cell. It
                                // stays false at the edge or when four matching stones fill the
                                // window.
                                rightAlive = (d[x][m] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        for (int n = left - 1; n > left - 5; n--)
                        {
                            if (n < 0)
                                break;
                            if (d[x][n] == value)
                                leftCount++;
                            else
                            {
                                leftAlive = (d[x][n] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        // No stones beyond either gap, so this is a plain ALIVE run.
                        if (rightCount == count && leftCount == count)
                            break;
                        else if (rightCount == leftCount)
                        {
                            // Equal gains on both sides: take one side's total, and mark it
                            // HALFALIVE only if both far ends are open.
                            count = rightCount;
                            type = (rightAlive && leftAlive) ? Const.HALFALIVE : Const.DEAD;
                        }
                        else
                        {
                            // Uses the side that gains more. Example: _ _ X X [X] _ X _ has count
                            // 3 with open ends, rightCount 4 and leftCount 3, so count becomes 4
                            // and type HALFALIVE, which scores HALF_ALIVE_FOUR (65) if nothing
                            // stronger applies.
                            count = rightCount > leftCount ? rightCount : leftCount;
                            // A gapped run that would total five or more returns 0 for this
                            // direction.
                            if (count >= 5)
                                return 0;

                            if (rightCount > leftCount)
                                type = rightAlive ? Const.HALFALIVE : Const.DEAD;
                            else
                                type = leftAlive ? Const.HALFALIVE : Const.DEAD;
                        }
                    }
                    // When the right side was open, any non-matching cell on the left ends the
                    // scan.
                    break;
                }
            }
        }

        return count;
    }

    //纵向
    private static int getVerCount(int[][] d, int x, int y, int value, out int type)
    {
        // Same algorithm as getHorCount down column y, with x as the moving index and down/up in
        // place of right/left.
        int count = 1;
        int down = x + 1, up = x - 1;
        type = Const.DEAD;
        for (int i = x + 1; i < x + 5; i++)
        {
            if (i >= Const.BOARD_WIDTH)
            {
                type = Const.DEAD;
                break;
            }
            if (d[i][y] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                type = d[i][y] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                down = i;
                break;
            }
        }

        for (int i = x - 1; i > x - 5; i--)
        {
            if (i < 0)
            {
                // Top edge with the bottom side closed gives 0, as in getHorCount.
                if ((type == Const.DEAD) && count < 5)
                    return 0;
                else
                {
                    type = Const.DEAD;
                    break;
                }
            }
            if (d[i][y] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                // Bottom side closed: empty cells above do not stop the scan, so stones past gaps
                // are counted.
                if (type == Const.DEAD)
                {
                    if (count < 5 && d[i][y] != Const.EMPTY)
                        return 0;
                }
                else
                {
                    type = d[i][y] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                    up = i;
                    if (type == Const.ALIVE)
                    {
                        int downCount = count, upCount = count;
                        bool downAlive = false, upAlive = false;
                        for (int m = down + 1; m < down + 5; m++)
                        {
                            if (m >= Const.BOARD_WIDTH)
                                break;
                            if (d[m][y] == value)
                                downCount++;
                            else
                            {
                                downAlive = (d[m][y] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        for (int n = up - 1; n > up - 5; n--)
                        {
                            if (n < 0)
                                break;
                            if (d[n][y] == value)
                                upCount++;
                            else
                            {
                                upAlive = (d[n][y] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        // No stones beyond either gap, so the plain run is kept as ALIVE.
                        if (downCount == count && upCount == count)
                            break;
                        else if (downCount == upCount)
                        {
                            count = downCount;
                            type = (downAlive && upAlive) ? Const.HALFALIVE : Const.DEAD;
                        }
                        else
                        {
                            count = downCount > upCount ? downCount : upCount;
                            // A gapped vertical run reaching five or more returns 0.
                            if (count >= 5)
                                return 0;
                            if (downCount > upCount)
                                type = downAlive ? Const.HALFALIVE : Const.DEAD;
                            else
                                type = upAlive ? Const.HALFALIVE : Const.DEAD;
                        }
                    }

                    break;
                }
            }
        }
        return count;
    }

    //右斜向
    private static int getSlaCountR(int[][] d, int x, int y, int value, out int type)
    {
        // Same algorithm on the diagonal where both indices rise together: first toward (x+1,y+1),
        // then toward (x-1,y-1).
        int count = 1;
        int down = x + 1, up = x - 1;
        int right = y + 1, left = y - 1;

        type = Const.DEAD;
        for (int i = x + 1, j = y + 1; i < x + 5; i++, j++)
        {
            // A step leaves the board when either index does.
            if (i >= Const.BOARD_WIDTH || j >= Const.BOARD_WIDTH)
            {
                type = Const.DEAD;
                break;
            }
            if (d[i][j] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                type = d[i][j] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                down = i;
                right = j;
                break;
            }
        }

        for (int i = x - 1, j = y - 1; i > x - 5; i--, j--)
        {
            if (i < 0 || j < 0)
            {
                // Edge on the up-left side with the down-right side closed gives 0.
                if ((type == Const.DEAD) && count < 5)
                    return 0;
                else
                {
                    type = Const.DEAD;
                    break;
                }
            }
            if (d[i][j] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                if (type == Const.DEAD)
                {
                    if (count < 5 && d[i][j] != Const.EMPTY)
                        return 0;
                }
                else
                {
                    type = d[i][j] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                    up = i;
                    left = j;
                    if (type == Const.ALIVE)
                    {
                        int downCount = count, upCount = count;
                        bool downAlive = false, upAlive = false;
                        // Searches past the down-right gap, with m and n advancing together from
                        // the recorded stopping cell.
                        for (int m = down + 1, n = right + 1; m < down + 5; m++, n++)
                        {
                            if (m >= Const.BOARD_WIDTH || n >= Const.BOARD_WIDTH)
                                break;
                            if (d[m][n] == value)
                                downCount++;
                            else
                            {
                                downAlive = (d[m][n] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        for (int m = up - 1, n = left - 1; m > up - 5; m--, n--)
                        {
                            if (m < 0 || n < 0)
                                break;
                            if (d[m][n] == value)
                                upCount++;
                            else
                            {
                                upAlive = (d[m][n] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        if (downCount == count && upCount == count)
                            break;
                        else if (downCount == upCount)
                        {
                            count = downCount;
                            type = (downAlive && upAlive) ? Const.HALFALIVE : Const.DEAD;
                        }
                        else
                        {
                            count = downCount > upCount ? downCount : upCount;
                            if (count >= 5)
                                return 0;
                            if (downCount > upCount)
                                type = downAlive ? Const.HALFALIVE : Const.DEAD;
                            else
                                type = upAlive ? Const.HALFALIVE : Const.DEAD;
                        }
                    }

                    break;
                }
            }
        }
        return count;
    }

    //左斜向
    private static int getSlaCountL(int[][] d, int x, int y, int value, out int type)
    {
        // Same algorithm on the other diagonal: first toward (x+1,y-1), then toward (x-1,y+1).
        int count = 1;
        int down = x + 1, up = x - 1;
        // right and left hold the column index of the stopping cell on the down and up sides, not
        // screen directions.
        int right = y - 1, left = y + 1;

        type = Const.DEAD;
        for (int i = x + 1, j = y - 1; i < x + 5; i++, j--)
        {
            if (i >= Const.BOARD_WIDTH || j < 0)
            {
                type = Const.DEAD;
                break;
            }
            if (d[i][j] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                type = d[i][j] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                down = i;
                right = j;
                break;
            }
        }

        for (int i = x - 1, j = y + 1; i > x - 5; i--, j++)
        {
            // Leaving the board up-right with the down-left side closed gives 0.
            if (i < 0 || j >= Const.BOARD_WIDTH)
            {
                if ((type == Const.DEAD) && count < 5)
                    return 0;
                else
                {
                    type = Const.DEAD;
                    break;
                }
            }
            if (d[i][j] == value)
            {
                count++;
                if (count >= 5)
                    return count;
            }
            else
            {
                if (type == Const.DEAD)
                {
                    if (count < 5 && d[i][j] != Const.EMPTY)
                        return 0;
                }
                else
                {
                    type = d[i][j] == Const.EMPTY ? Const.ALIVE : Const.DEAD;
                    up = i;
                    left = j;
                    if (type == Const.ALIVE)
                    {
                        int downCount = count, upCount = count;
                        bool rightAlive = false, leftAlive = false;
                        // rightAlive and leftAlive belong to the down and up sides respectively.
                        for (int m = down + 1, n = right - 1; m < down + 5; m++, n--)
                        {
                            if (m >= Const.BOARD_WIDTH || n < 0)
                                break;
                            if (d[m][n] == value)
                                downCount++;
                            else
                            {
                                rightAlive = (d[m][n] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        for (int m = up - 1, n = left + 1; m > up - 5; m--, n++)
                        {
                            if (m < 0 || n >= Const.BOARD_WIDTH)
                                break;
                            if (d[m][n] == value)
                                upCount++;
                            else
                            {
                                leftAlive = (d[m][n] == Const.EMPTY) ? true : false;
                                break;
                            }
                        }

                        // No gain beyond either gap keeps the plain ALIVE run.
                        if (downCount == count && upCount == count)
                            break;
                        else if (downCount == upCount)
                        {
                            count = downCount;
                            type = (rightAlive && leftAlive) ? Const.HALFALIVE : Const.DEAD;
                        }
                        else
                        {
                            count = downCount > upCount ? downCount : upCount;
                            if (count >= 5)
                                return 0;
                            if (downCount > upCount)
                                type = rightAlive ? Const.HALFALIVE : Const.DEAD;
                            else
                                type = leftAlive ? Const.HALFALIVE : Const.DEAD;
                        }
                    }

                    break;
                }
            }
        }
        // The result is 0 for a rejected direction, otherwise the run length, with type set to
        // match.
        return count;
    }
}
}
