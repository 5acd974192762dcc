/*
 * Fetches one page of highscores and turns the JSON reply into ranked ScoreEntry objects. In the
 * editor it reads a local FakeScores.txt through a file URL; in builds it asks the highscores
 * script for an offset and limit. The base WWWRequest drives the download and hands the text to
 * ParseResponse. ParseResponse also sets hasNext from the reported total, while hasPrev is fixed
 * when the request is constructed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;

public class HighscoreRequest : WWWRequest<List<ScoreEntry>> {
    
    public const bool USE_FAKE_EDITOR_SCORES = true;
    
    private int offset;
    private int count;
    
    public bool hasPrev;
    public bool hasNext;
    
    public HighscoreRequest () : this(10) { }
    
    public HighscoreRequest (int count) : this(0, count) { }
    
    public HighscoreRequest (int offset, int count) {
        // Negative offsets are clamped to 0 and counts below one to 1, so a page always asks for
        // at least one entry; for example (-5, 0) becomes offset 0, count 1, hasPrev false.
        this.offset = Mathf.Max(offset, 0);
        this.count = Mathf.Max(count, 1);

        hasPrev = this.offset > 0;
    }
    
    protected override WWW CreateRequest() {
        string url = Application.isEditor ? string.Format("file://{0}/scripts/LeaderBoard/FakeScores.txt", Application.dataPath)
                : string.Format("{0}scripts/highscores.php?offset={1}&limit={2}", Support.absoluteAddress, offset, count);
        return new WWW (url);
    }
    
    protected override List<ScoreEntry> ParseResponse(string message) {
        List<ScoreEntry> result = new List<ScoreEntry>();
        
        try {
            // A reply that is not a JSON object, or that lacks highscores or total, throws here or
            // further down and lands in the outer catch, which returns an empty list.
            Hashtable json = JSON.JsonDecode (message) as Hashtable;
            ArrayList highscores = json["highscores"] as ArrayList;
        
            for (int i = 0; i < highscores.Count; i++) {
                // Each entry has its own try, so a malformed entry is logged and skipped while the
                // rest of the page is kept.
                try {
                    Hashtable entry = highscores[i] as Hashtable;
            
                    int score = int.Parse(entry["score"].ToString());
            
                    Hashtable player_info = entry["user"] as Hashtable;
            
                    string uid = player_info["uid"].ToString();
                    string name = player_info["name"].ToString();
                    string first_name = player_info["first_name"].ToString();
                    string picture_url = player_info["pic_square"].ToString();
            
                    Person person = Person.Create(uid, name, first_name, picture_url);
                    person.LoadPicture();
                
                    // Rank comes from the entry's position in the reply, not from its score: with
                    // offset 10 the third entry (i = 2) gets rank 13, and a skipped invalid entry
                    // still uses up its rank number.
                    int rank = offset + i + 1;
                            
                    ScoreEntry scoreEntry = new ScoreEntry(rank, score, person);
                
                    result.Add(scoreEntry);
                    
                } catch (System.Exception) {
                    Debug.LogWarning("[HS] - Invalid score entry found.");
                }
            }
            
            int total = int.Parse(json["total"].ToString());
            // With total 23, offset 20 and count 5, the test 23 > 25 is false, so there is no next
            // page; with offset 15 it is 23 > 20, true.
            hasNext = total > offset + count;
            
            // Entries beyond the requested count are dropped, keeping the first count of them.
            if (result.Count > count) {
                result.RemoveRange(count, result.Count - count);
            }
            
        } catch (System.Exception) {
            Debug.LogWarning("[HS] - Highscore format incorrect.");
            // Entries parsed before a failure on total are discarded as well, so a reply without a
            // readable total yields an empty list.
            result.Clear();
        }
        
        return result;
    }
    
}
