/*
 * Immutable named group of upgrades: its set type, its title and description keys, and a read-only
 * list of the upgrades passed to the constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class UpgradeSet
{
  private readonly UpgradeSetType _type;

  private readonly string _titleKey;

  private readonly string _descriptionKey;

  private readonly ReadOnlyCollection<Upgrade> _upgrades;

  public UpgradeSet(UpgradeSetType type, string titleKey, string descriptionKey, params Upgrade[] upgrades)
  {
    this._type = type;
    this._titleKey = titleKey;
    this._descriptionKey = descriptionKey;
    // Copies the params array into a new list, so later edits to the caller's array do not show; a
    // null array makes the List constructor throw.
    this._upgrades = new List<Upgrade>(upgrades).AsReadOnly();
  }

  public UpgradeSetType Type
  {
    get
    {
      return this._type;
    }
  }

  public string TitleKey
  {
    get
    {
      return this._titleKey;
    }
  }

  public string DescriptionKey
  {
    get
    {
      return this._descriptionKey;
    }
  }

  public ReadOnlyCollection<Upgrade> Upgrades
  {
    get
    {
      return this._upgrades;
    }
  }
}
