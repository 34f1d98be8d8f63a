/*
 * Aligns two sequences globally with a scoring table and returns them padded to equal length, with
 * default(T) marking each gap. CalculateLcs fills a weight table from the caller's score function
 * and a fixed gap penalty of -2, recording for each cell which move produced its best score.
 * backtrackDirection then follows those moves back from the bottom-right cell. Align is the public
 * entry and runs both steps.
 */
using System.Collections.Generic;
using System;

namespace Groupdocs.Comparison.Common
{
    public class SequenceAligner<T>
    {
        #region Fields
        private const long GapPenalty = -2;

        /// <summary>
        /// Scores the pairing of one source item with one target item. Higher means a better match,
        /// and the result is weighed against the gap cost of -2.
        /// </summary>
        private readonly ScoreDelegate _scoreFunction;
       
        #endregion

        #region Constructors
        
        public SequenceAligner(ScoreDelegate scoreFunction)
        {
            _scoreFunction = scoreFunction;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Cell [i, j] holds the best score for aligning the first i items of s with the first j
        /// items of t. The first column and first row are pure gap runs, so [3, 0] is -6. Both
        /// tables take (|s|+1)·(|t|+1) cells.
        /// </summary>
        private List<T>[] CalculateLcs(IList<T> s, IList<T> t)
        {
            long[,] weight = new long[s.Count + 1, t.Count + 1];
            var backtrack = new char[s.Count + 1, t.Count + 1];
            weight[0, 0] = 0;

            // initial conditions
            for (int i = 1; i < s.Count + 1; i++)
            {
                weight[i, 0] = weight[i - 1, 0] + GapPenalty;
                backtrack[i, 0] = (char)Directions.Left;
            }
            for (int j = 1; j < t.Count + 1; j++)
            {
                weight[0, j] = weight[0, j - 1] + GapPenalty;
                backtrack[0, j] = (char)Directions.Up;
            }
            for (int i = 1; i <= s.Count; i++)
            {
                for (int j = 1; j <= t.Count; j++)
                {
                    // v1 pairs the two items, v2 sets the source item against a gap, and v3 sets
                    // the target item against a gap.
                    long v1 = weight[i - 1, j - 1] + _scoreFunction(s[i - 1], t[j - 1]);
                    long v2 = weight[i - 1, j] + GapPenalty;
                    long v3 = weight[i, j - 1] + GapPenalty;
                    weight[i, j] = Math.Max(v1, Math.Max(v2, v3));
                    // Ties are broken in the order Left, Up, Diag. For example, with s = [a], t =
                    // [b] and a pair score of -10: v1 = -10 and v2 = v3 = -4, so Left wins. The
                    // final alignment is then source [gap, a] against target [b, gap] rather than
                    // one mismatched pair.
                    if (weight[i, j] == v2)
                    {
                        backtrack[i, j] = (char)Directions.Left;
                    }
                    else if (weight[i, j] == v3)
                    {
                        backtrack[i, j] = (char)Directions.Up;
                    }
                    else if (weight[i, j] == v1)
                    {
                        backtrack[i, j] = (char)Directions.Diag;
                    }
                }
            }

            return backtrackDirection(backtrack, s, t);
        }


        /// <summary>
        /// Starts at the bottom-right cell and follows the recorded moves until both indexes reach
        /// zero. Diag takes one item from each side, Left takes a source item against a gap, and Up
        /// takes a target item against a gap. Items are collected back to front, hence the
        /// reversals before returning [0] = aligned source and [1] = aligned target.
        /// </summary>
        private List<T>[] backtrackDirection(char[,] backtrack, IList<T> s, IList<T> t)
        {
            int i = backtrack.GetLength(0) - 1;
            int j = backtrack.GetLength(1) - 1;
            var sAligned = new List<T>();
            var tAligned = new List<T>();

            while (i > 0 || j > 0)
            {
                switch (backtrack[i, j])
                {
                    case (char)Directions.Diag:
                        sAligned.Add(s[i - 1]);
                        tAligned.Add(t[j - 1]);
                        i--;
                        j--;
                        break;
                    case (char)Directions.Left:
                        sAligned.Add(s[i - 1]);
                        tAligned.Add(default(T));
                        i--;
                        break;
                    case (char)Directions.Up:
                        sAligned.Add(default(T));
                        tAligned.Add(t[j - 1]);
                        j--;
                        break;
                }
            }
            var result = new List<T>[2];
            sAligned.Reverse();
            tAligned.Reverse();
            result[0] = sAligned;
            result[1] = tAligned;
            return result;
        }

        #endregion

        public List<T>[] Align(IList<T> source, IList<T> target)
        {
            return CalculateLcs(source, target);
        }

        public delegate int ScoreDelegate(T a, T b);

        private enum Directions
        {
            Left = 'L',
            Up = 'U',
            Diag = 'D'
        }
    }
}
