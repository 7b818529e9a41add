using System;
using System.Collections.Generic;

/// <summary>
/// Helpers for the Graph API answers and queries.
/// </summary>
public static class GraphUtil
{
    /// <summary>
    /// Reads "score" from a score entry; 0 when it is missing or not a number.
    /// </summary>
    public static int GetScoreFromEntry(object entry)
    {
        var dict = entry as Dictionary<string, object>;
        object score;
        if (dict == null || !dict.TryGetValue("score", out score) || score == null)
        {
            return 0;
        }

        int result;
        if (score is string)
        {
            int.TryParse((string)score, out result);
            return result;
        }

        return Convert.ToInt32(score);
    }

    public static string GetPictureQuery(string id, int width, int height)
    {
        return "/" + id + "/picture?type=square&width=" + width + "&height=" + height;
    }
}
