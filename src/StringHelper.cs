/*
 * Looks up Unity objects by name. One method copies the names into a parallel array, and the
 * others scan an array in order and stop at the first exact, case-sensitive match.
 */
using UnityEngine;

public class StringHelper
{
    public static string[] GetStringNames(MonoBehaviour[] objs)
    {
        string[] names = new string[objs.Length];
        for (int i = 0; i < objs.Length; i++)
            names[i] = objs[i].name;

        return names;
    }

    /// <summary>
    /// Returns the index of the first equal entry, so later duplicates are never reached; -1 means
    /// no match or an empty array.
    /// </summary>
    public static int CheckExistName(string name, string[] lst)
    {
        for (int i = 0; i < lst.Length; i++)
            if (name == lst[i]) return i;

        return -1;
    }

    public static int CheckExistName(string name, MonoBehaviour[] lst)
    {
        for (int i = 0; i < lst.Length; i++)
            if (name == lst[i].name) return i;

        return -1;
    }

    /// <summary>
    /// Gives the T component of the first object with that name, or default(T) when no name
    /// matches.
    /// </summary>
    public static T CheckExistName<T>(string name, MonoBehaviour[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
            if (name == objs[i].name) return objs[i].GetComponent<T>();

        return default(T);
    }
}
