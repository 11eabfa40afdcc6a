/// <summary>
/// Enumerations read by GameScene, which walks the first three in declared order, strips the
/// leading k from each name, and builds one shop or craft row per value.
/// </summary>
public enum MagicType
{
	kInvincibility,
	kIceBall,
	kFireball,
	kElectricity
}

public enum UpgradeType
{
	kHealth,
	kAttack,
	kStamina
}

public enum CraftItemType
{
	kBook,
	kNymph,
	kPotion
}

public enum BossType
{
	kBoar,
	kRaptor,
	kVelociraptor
}

public enum QualityLevel
{
	kLow,
	kMedium,
	kHigh
}
