/*
 * Describes a virtual good as a type and an amount, built either from the enum or from a string
 * key.
 */
using System;

public class VirtualGoodData
{
  public const String SOFT_VIRTUAL_GOOD_KEY = "credits";
  public const String HARD_VIRTUAL_GOOD_KEY = "bones";

  public VirtualGoodData ()
  {
  }

  public VirtualGoodType Type { get; set; }

  /// <summary>
  /// Exact, case-sensitive match: "credits" gives SOFT, "bones" gives HARD, and any other string,
  /// null included, gives UNKNOWN.
  /// </summary>
  public static VirtualGoodType ConvertType(string type) {
    if (type == SOFT_VIRTUAL_GOOD_KEY) {
      return VirtualGoodType.SOFT;
    } else if (type == HARD_VIRTUAL_GOOD_KEY) {
      return VirtualGoodType.HARD;
    } else { 
      return VirtualGoodType.UNKNOWN;
    }
  }

  public static VirtualGoodData Create(string type, int amount) {
    return Create( ConvertType(type), amount);
  }

  public static VirtualGoodData Create(VirtualGoodType type, int amount) {
    return new VirtualGoodData() {
      Type = type,
      Amount = amount
    };
  }
  
  public int Amount { get; set; }
}
