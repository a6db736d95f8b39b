/*
 * Selects entries from the guide list by index, 0 for the first guide and 1 for the second; getToy
 * turns the chosen guide into a free Toy.
 */
using System.Collections.Generic;
using UnityEngine;


public class GuideManager
{
    public static List<GuideResult.Guide> guides;
	
    /// <summary>
    /// Returns the earliest entry whose index matches and ignores other indices; null when guides
    /// is null or nothing matches.
    /// </summary>
    public static GuideResult.Guide getGuide(bool first)
    {
        if (guides != null)
        {
            foreach (GuideResult.Guide g in guides)
            {
                if (first && g.index == 0)
                { 
                    return g; 
                }
                else if (!first && g.index == 1)
                {
                    return g;
                }
            }
        }
        return null;
    }

    public static Toy getToy(bool first)
    {
        if (guides != null)
        {
            GuideResult.Guide g = getGuide(first);
            if (g == null) { return null; }
            // star records which guide was used: 0 for the first, 1 for the second.
            return new Toy()
            {
                id = g.toyId,
                    assetUrl = g.toyAssertUrl,
                    midIconUrl = g.toyIconUrl,
                    star = first ? 0 : 1,
                    price = 0,
            };
        }
        return null;
    }
}
