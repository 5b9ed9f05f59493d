/*
 * Describes one mind level: its number, its experience threshold and the upgrade types tied to it,
 * with the number and threshold held in HashedInt wrappers so that each read goes through Check.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class MindLevel
{
  private readonly HashedInt _number;

  private readonly HashedInt _exp;

  private readonly ReadOnlyCollection<UpgradeType> _upgradeTypes;

  public MindLevel(int number, int expThreshold, params UpgradeType[] upgradeTypes)
  {
    // Using each value's own text as its default makes IsDefault true, so reads pass Check without
    // any stored hash.
    _number = new HashedInt(number, string.Empty, string.Empty + number);
    _exp = new HashedInt(expThreshold, string.Empty, string.Empty + expThreshold);
    _upgradeTypes = new List<UpgradeType>(upgradeTypes).AsReadOnly();
  }

  public int Number
  {
    get
    {
      return _number.Value;
    }
  }

  public int Exp
  {
    get
    {
      return _exp.Value;
    }
  }

  public ReadOnlyCollection<UpgradeType> UpgradeTypes
  {
    get
    {
      return _upgradeTypes;
    }
  }
}
