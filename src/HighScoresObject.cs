/*
 * Keeps a serializable table of up to ten high scores in a fixed array. Reads go through
 * HighScoresList, which copies the array and sorts it ascending by Score so the lowest score sits
 * first. TryToAddHighScore compares a new score with that lowest entry and swaps the new one in
 * only when it is strictly higher. It then rebuilds the array and asks the core to write the high
 * scores file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hideout
{
    [Serializable]
    public class HighScoresObject
    {
        private HighScore[] highScores;
        public HighScore[] HighScores
        {
            get { return highScores; }
            set { highScores = value; }
        }

        public List<HighScore> HighScoresList
        {
            get
            {
                List<HighScore> highScoresList = new List<HighScore>();
                for (int i = 0; i < HighScores.Length; i++)
                {
                    highScoresList.Add(highScores[i]);
                }
                // Sorted on every read, so the array itself need not stay in order after a new
                // score is appended.
                highScoresList.Sort(CompareHighScores);
                return highScoresList;
            }
        }

        public HighScoresObject()
        {
            highScores = new HighScore[10];
        }

        public void TryToAddHighScore(Core core, HighScore newHighScore)
        {
            HighScore lowestHighScore = GetLowestHighScore();

            // Strictly greater: a score equal to the lowest is rejected, e.g. 50 against a lowest
            // of 50.
            if (newHighScore.Score > lowestHighScore.Score)
            {
                List<HighScore> newHighScoresList = HighScoresList;
                
                newHighScoresList.Remove(lowestHighScore);
                newHighScoresList.Add(newHighScore);

                highScores = new HighScore[10]; // fresh so we will have null in the extra slots

                int maxHighScoreIndex;
                if (newHighScoresList.Count() < 10)
                {
                    maxHighScoreIndex = newHighScoresList.Count();
                }
                else
                {
                    // Caps the copy at the array's ten slots.
                    maxHighScoreIndex = 10;
                }

                for(int i = 0; i < maxHighScoreIndex; i++)
                {
                    highScores[i] = newHighScoresList[i];
                }

                core.CreateHighScoresFile();
            }
        }

        private int CompareHighScores(HighScore a, HighScore b)
        {
            return a.Score - b.Score;
        }

        private int NumHighScores()
        {
            return HighScoresList.Count();
        }

        public HighScore GetLowestHighScore()
        {
            // The list count always equals the array length, so this holds whenever the array has
            // exactly ten slots; otherwise any positive score beats the zero placeholder.
            if (NumHighScores() == 10)
            {
                return HighScoresList[0];
            }
            else
            {
                return new HighScore { Score = 0 };
            }
        }
    }
}
