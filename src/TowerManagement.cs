using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the defensive towers already put in the castle, each with its type; the castle save
/// (WebServiceUtil.sendSaveCastleRequest) sends their types and positions. No scene object carries
/// it, so Instance makes it on first use; nothing in the game puts a tower, so the list stays empty.
/// </summary>
public class TowerManagement
{
    /// <summary>
    /// No tower type is named anywhere in the game; the save sends a type as its number.
    /// </summary>
    public enum DefensiveTowerType
    {
    }

    private static TowerManagement instance;
    public List<Tuple<DefensiveTowerType, GameObject>> alireadyPutDefensiveTowers = new List<Tuple<DefensiveTowerType, GameObject>>();

    public static TowerManagement Instance
    {
        get { return instance ?? (instance = new TowerManagement()); }
    }
}
