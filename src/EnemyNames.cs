/*
 * Hands out names without repeats. Each call picks a random name from the available pool and moves
 * it to the taken list. Once the pool is empty, it is refilled from everything taken and the taken
 * list is cleared. Both lists are static and created on the first call, so every caller draws from
 * the same pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyNames : MonoBehaviour
{
    static List<string> available;
    static List<string> taken;

    static string[] names = new string[]
        {
            "Walther",
            "Karl",
            "Heinrich",
            "Wilhelm",
            "Hans",
            "Ernst",

            "Otto",
            "Paul",

            "Friedrich",

            "Hermann",
            "Maximilian",
            "Reiner",
            "Gerhard",

            "Lukas",
            "Willi",
            "Max",
            "Jürgen",
            "Georg",
            "Günther",
            "Horst",
            "Pluskat",
            "Joachim",
            "Fritz",
            "Scheissmeister",
            "Schwammkopf"
        };

    static bool rename = true;
    public static string GiveName(GameObject go)
    {
        if (!rename)
            return go.name;

        if(available == null)
        {
            available = new List<string>();

            foreach(string n in names)
            {
                available.Add(n);
            }
        }
        if(taken == null)
        {
            taken = new List<string>();
        }

        string result = Arrays.PickRandom<string>(available);
        available.Remove(result);
        taken.Add(result);

        // With the 25 names, the 25th call empties the pool and all 25 move back into available,
        // so the 26th call can pick any of them again.
        if(available.Count == 0)
        {
            foreach (string t in taken)
            {
                available.Add(t);
            }

            // Removing from taken while looping over it would throw, so the names are first copied
            // into del and removed from that copy.
            del.Clear();

            foreach (string t in taken)
            {
                del.Add(t);
            }


            foreach (string t2 in del)
            {
                taken.Remove(t2);
            }
        }


        return result;
    }

    /// <summary>
    /// A scratch list reused by every refill.
    /// </summary>
    static List<string> del = new List<string>();
}
