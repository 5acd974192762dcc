/*
 * One leaderboard row holding rank, score and player, all set only through the constructor.
 */
using System;

[Serializable]
public class ScoreEntry
{
    public ScoreEntry(int rank, int score, Person player)
    {
        this.rank = rank;
        this.score = score;
        this.player = player;
    }

    public int rank { get; private set; }
    public int score { get; private set; }
    public Person player { get; private set; }
}
