/*
 * Static helpers that turn raw game values into display text or derived numbers: they format
 * second counts as day/hour/minute/second strings, look up formulas by key in the
 * EquationDataManager singleton and evaluate them, read numeric settings from the
 * GeneralDataManager singleton, run short scale tweens and strip color tags from text. Apart from
 * the project-wide singletons they read, the helpers keep no state of their own. Every formula
 * helper follows the same order: find a parser by name, set its parameter, then evaluate it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using Holoville.HOTween;
using DisableLogging;

public static class BanditsUtils {
  public const float TapHoldThreshold = 0.35f;

  /// <summary>
  /// Selects the asset-name suffix that SuffixForIconType returns.
  /// </summary>
  public enum IconType {
    Small,
    Medium,
    Large,
    Normal
  } // end IconType

  /// <summary>
  /// Declaration order matters: ConvertToBanditsTime compares these values with &gt;=, relying on
  /// Seconds &lt; Minutes &lt; Hours &lt; Days.
  /// </summary>
  public enum RoundType {
    Seconds,
    Minutes,
    Hours,
    Days
  } // end RoundType

  /// <summary>
  /// Small and Normal (through the default branch) both give an empty suffix, so they resolve to
  /// the same base name.
  /// </summary>
  public static string SuffixForIconType(this IconType iconType) {
    switch(iconType) {
    case IconType.Small: return System.String.Empty;
    case IconType.Medium: return "Medium";
    case IconType.Large: return "Large";
    default: return System.String.Empty;
    }
  } // end SuffixForIconType

  /// <summary>
  /// Peels off whole days, hours and minutes in turn, then writes units from largest to smallest.
  /// After each unit it returns early if something has already been written and roundType is at
  /// least that unit. With RoundType.Days only the first nonzero unit appears. For example, 90061
  /// seconds is 1 day, 1 hour, 1 minute and 1 second; RoundType.Hours gives "1d 1h ". For 3661
  /// seconds with RoundType.Days, no days are written, so the first check is skipped and the result
  /// is "1h ".
  /// </summary>
  public static string ConvertToBanditsTime(int numberOfSeconds, RoundType roundType, bool verbose = false) {
    int days = 0;
    int hours = 0;
    int minutes = 0;
    
    if(numberOfSeconds >= 86400) {
      days = numberOfSeconds / 86400;
      numberOfSeconds -= days * 86400;
    }
    
    if(numberOfSeconds >= 3600) {
      hours = numberOfSeconds / 3600;
      numberOfSeconds -= hours * 3600;
    }
    
    if(numberOfSeconds >= 60) {
      minutes = numberOfSeconds / 60;
      numberOfSeconds -= minutes * 60;
    }
    
    string outputString = string.Empty;
    
    if(days > 0) {
      outputString += days.ToString();
      
      // Verbose mode writes localized words, singular for exactly 1 and plural for more.
      if(verbose) {
        outputString += " ";

        if(days > 1) {
          outputString += ScriptLocalization.Get("Other/Days");
        }
        else {
          outputString += ScriptLocalization.Get("Other/Day");
        }
        
        outputString += " ";
      }
      else {
        outputString += "d ";
      }
    }

    // The Length check means rounding never returns an empty string just because the larger units
    // were zero.
    if(outputString.Length > 0 && roundType >= RoundType.Days) {
      return outputString;
    }

    if(hours > 0) {
      outputString += hours.ToString();
      
      if(verbose) {
        outputString += " ";

        if(hours > 1) {
          outputString += ScriptLocalization.Get("Other/Hours");
        }
        else {
          outputString += ScriptLocalization.Get("Other/Hour");
        }

        outputString += " ";
      }
      else {
        outputString += "h ";
      }
    }

    if(outputString.Length > 0 && roundType >= RoundType.Hours) {
      return outputString;
    }

    if(minutes > 0) {
      outputString += minutes.ToString();
      
      if(verbose) {
        outputString += " ";

        if(minutes > 1) {
          outputString += ScriptLocalization.Get("Other/Minutes");
        }
        else {
          outputString += ScriptLocalization.Get("Other/Minute");
        }

        outputString += " ";
      }
      else {
        outputString += "m ";
      }
    }

    if(outputString.Length > 0 && roundType >= RoundType.Minutes) {
      return outputString;
    }

    if(numberOfSeconds > 0) {
      outputString += numberOfSeconds.ToString();
      
      if(verbose) {
        outputString += " ";

        if(numberOfSeconds > 1) {
          outputString += ScriptLocalization.Get("Other/Seconds");
        }
        else {
          outputString += ScriptLocalization.Get("Other/Second");
        }
      }
      else {
        outputString += "s ";
      }
      
      if(outputString.Length > 0) {
        outputString.Remove(outputString.Length - 1);
      }
    }
    
    return outputString;
  } // end ConvertToBanditsTime

  [System.Obsolete]
  public static string ConvertToBanditsTime(this int numberOfSeconds, bool rounded = false, bool verbose = false) {
    return ConvertToBanditsTime(numberOfSeconds, RoundType.Days, verbose);
  } // end ConvertToBanditsTime

  /// <summary>
  /// Chooses a formula by duration bracket: up to a minute, up to an hour, up to a day, or anything
  /// longer. It passes the seconds in as "time" and rounds the result to the nearest whole gold.
  /// </summary>
  public static int TimeToGoldConversion(int timeToGold) {
    string resourceParam = null;

    if(timeToGold <= 60) {
      resourceParam = "GoldForTimeMinute";
    }
    else if(timeToGold <= 3600) {
      resourceParam = "GoldForTimeHour";
    }
    else if(timeToGold <= 86400) {
      resourceParam = "GoldForTimeDay";
    }
    else {
      resourceParam = "GoldForTimeWeek";
    }

    EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser(resourceParam);
    parser.SetParam("time", timeToGold);
    
    return Mathf.RoundToInt((float)parser.Evaluate());
  } // end TimeToGoldConversion

  /// <summary>
  /// A profile counts as valid only when it exists, has a non-empty class and has a tier other than
  /// None.
  /// </summary>
  public static bool ValidHeroProfile(this HeroProfile heroProfile) {
    if(heroProfile == null) {
      return false;
    }

    if(string.IsNullOrEmpty(heroProfile.HeroClass)) {
      return false;
    }
    
    if(heroProfile.HeroTier == CharacterDataManager.Tier.None) {
      return false;
    }
    
    return true;
  } // end ValidHeroProfile

  /// <summary>
  /// Returns true only for a non-null profile whose Hero is exactly "dummy".
  /// </summary>
  public static bool DummyDuelProfile(DuelHeroProfile duelProfile) {
    if(duelProfile == null) {
      return false;
    }
    
    if(duelProfile.Hero == "dummy") {
      return true;
    }
    
    return false;
  } // end DummyDuelProfile

  public static bool ValidEquipmentProfile(EquipmentProfile equipmentProfile) {
    if(equipmentProfile == null) {
      return false;
    }
    
    // IDs of zero or below count as unset.
    if(equipmentProfile.EquID <= 0) {
      return false;
    }
    
    return true;
  } // end ValidEquipmentProfile

  public static string ParseStringParam(this string stringToReplace, string paramName, string replacementString) {
    return stringToReplace.Replace("@param(" + paramName + ")", replacementString);
  } // end ParseStringParam

  /// <summary>
  /// Scales the transform up to a uniform scale, then back to Vector3.one, so the whole pulse takes
  /// twice the given duration. The sequence starts playing before it is returned.
  /// </summary>
  public static Holoville.HOTween.Sequence Blurp(Transform transform, float duration, float scale, SequenceParms sequenceParams) {
    Sequence sequence = new Sequence(sequenceParams);
    
    sequence.Append(HOTween.To(transform,
                               duration,
                               new TweenParms().AutoKill(true)
                                               .Prop("localScale", new Vector3(scale,
                                                                               scale,
                                                                               scale))
                                               .Ease(EaseType.EaseOutExpo)));
    sequence.Append(HOTween.To(transform,
                               duration,
                               new TweenParms().AutoKill(true)
                                               .Prop("localScale", Vector3.one)
                                               .Ease(EaseType.EaseOutExpo)));

    sequence.Play();
    
    return sequence;
  } // end Blurp

  public static void FitIntoBoundingBox(ref SkeletonAnimation animation, Vector2 maximumSize) {
    // Resetting and stepping the skeleton once rebuilds its mesh in the current pose, so the
    // bounds measured below match what will be drawn.
    animation.Reset();
    animation.Update(0.0f);
    animation.LateUpdate();
    
    MeshFilter meshFilter = animation.GetComponent<MeshFilter>();
    meshFilter.sharedMesh.RecalculateBounds();
    
    Bounds meshBounds = meshFilter.sharedMesh.bounds;
    
    float scaleX = 1.0f;
    float scaleY = 1.0f;
    
    // Each axis only ever shrinks, so the final scale is at most 1. For bounds of 4×2 and a
    // maximum of 2×2, scaleX is 0.5, scaleY is 1, and the uniform scale is 0.5.
    if(meshBounds.size.x > maximumSize.x) {
      scaleX = maximumSize.x / meshBounds.size.x;
    }
    
    if(meshBounds.size.y > maximumSize.y) {
      scaleY = maximumSize.y / meshBounds.size.y;
    }
      
    float scale = Mathf.Min(scaleX, scaleY);

    // Shifting by the scaled, negated bounds center puts the mesh's visual center on the parent
    // origin while keeping the existing z.
    animation.transform.localPosition = new Vector3(-meshBounds.center.x * scale,
      -meshBounds.center.y * scale,
      animation.transform.localPosition.z);
    animation.transform.localScale = new Vector3(scale,
      scale,
      1.0f);
  } // end FitIntoBoundingBox

  /// <summary>
  /// Does a linear scan and returns the first building whose "faction" param equals the enum name,
  /// or null if none matches.
  /// </summary>
  public static BuildingDataManager.BuildingData FactionToBuilding(this CharacterDataManager.Faction faction) {
    foreach(BuildingDataManager.BuildingData buildingData in BanditsSingleton<BuildingDataManager>.Instance.GameBuildings) {
      string buildingFaction = null;
      
      if(buildingData.Params.TryGetValue("faction", out buildingFaction)) {
        if(buildingFaction == faction.ToString()) {
          return buildingData;
        }
      }
    }
    
    return null;
  } // end FactionToBuilding

  /// <summary>
  /// Only the four listed factions map to a town building; any other value gives null.
  /// </summary>
  public static BuildingProfile FactionToBuildingProfile(this CharacterDataManager.Faction faction) {
    switch(faction) {
    case CharacterDataManager.Faction.Warden: return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.WardenOffice;
    case CharacterDataManager.Faction.Outlaw: return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.OutlawHideout;
    case CharacterDataManager.Faction.Doctor: return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.DoctorInfirmary;
    case CharacterDataManager.Faction.Explorer: return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.ExplorerMuseum;
    }
    
    return null;
  } // end FactionToBuildingProfile

  public static int TownGoldForLevel(int townLevel) {
    EquationParser equation = BanditsSingleton<EquationDataManager>.Instance.FindParser("TownGold");
    equation.SetParam("level", townLevel);
    
    // The cast truncates toward zero instead of rounding, unlike TimeToGoldConversion.
    return (int)equation.Evaluate();
  } // end TownGoldForLevel

  public static int TownXPForLevel(int townLevel) {
    EquationParser equation = null;

    // Levels below 10 use the "TownXP" formula, and level 10 and up use "TownXP10".
    if(townLevel < 10) {
      equation = BanditsSingleton<EquationDataManager>.Instance.FindParser("TownXP");
    }
    else {
      equation = BanditsSingleton<EquationDataManager>.Instance.FindParser("TownXP10");
    }

    equation.SetParam("level", townLevel);

    return (int)equation.Evaluate();
  } // end TownXPForLevel

  public static int TownMaxLevel {
    get {
      // Parses the setting again on every access; a non-numeric value makes int.Parse throw.
      return int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("MaxLevelTown"));
    }
  } // end TownMaxLevel

  public static string PortraitForRank(CharacterDataManager.Tier heroTier) {
    // Uses the tier's numeric enum value, not its name.
    return "portrait" + ((int)heroTier).ToString();
  } // end PortraitForRank

  public static string PurgeUsernameID(string username) {
    // Cuts at the last '#', so "abc#12#34" becomes "abc#12"; a name without '#' is returned
    // unchanged.
    int idIndex = username.LastIndexOf("#");
    
    if(idIndex >= 0) {
      return username.Substring(0, idIndex);
    }
    
    return username;
  } // end PurgeUsernameID

  public static float ParsePercent(string stringToParse) {
    // Strips every '%' without dividing by 100, so "12.5%" gives 12.5. The invariant culture makes
    // '.' the decimal separator whatever the device locale.
    string tempString = stringToParse.Replace("%", string.Empty);
    
    return float.Parse(tempString, CultureInfo.InvariantCulture);
  } // end ParsePercent

  /// <summary>
  /// Current Unix time in whole seconds, truncated to int.
  /// </summary>
  public static int SystemTime {
    get {
      System.DateTime epochStart = new System.DateTime(1970,
                                                       1, 
                                                       1,
                                                       0,
                                                       0,
                                                       0,
                                                       System.DateTimeKind.Utc);
      return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
    }
  } // end SystemTime

  public static int HeroCapacity {
    get {
      int baseHeroCapacity = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("BaseHeroCapacity"));
      // The modifier's value is truncated to int before being added to the base capacity.
      baseHeroCapacity += (int)BanditsSingleton<GameModifierDataManager>.Instance.FindModifier("HeroCapacity").Value;

      return baseHeroCapacity;
    }
  } // end HeroCapacity

  /// <summary>
  /// Removes "&lt;color&gt;" and "&lt;/color&gt;" everywhere, then repeatedly deletes each
  /// "&lt;#...&gt;" tag up to its closing '&gt;'. For example, "&lt;#abc&gt;Hi&lt;/color&gt;"
  /// becomes "Hi".
  /// </summary>
  public static string RemoveColors(string stringToRemove) {
    string outputString = stringToRemove;

    outputString = outputString.Replace("<color>", string.Empty);
    outputString = outputString.Replace("</color>", string.Empty);

    while(true) {
      int colorBeginIndex = outputString.IndexOf("<#");

      if(colorBeginIndex == -1) {
        break;
      }
      
      int colorEndIndex = outputString.IndexOf(">", colorBeginIndex);

      // An unclosed "<#" stops the loop, leaving that tag and all text after it as they are.
      if(colorEndIndex == -1) {
        break;
      }
      
      outputString = outputString.Remove(colorBeginIndex, colorEndIndex - colorBeginIndex + 1);
    }
    
    return outputString;
  } // end RemoveColors
} // end BanditsUtils
