/// <summary>
/// Unlock status of an item, together with the kinds of condition that unlock it.
/// </summary>
public enum LockState
{
	Locked,
	Unlockable,
	Unlocked,
	Hidden
}

public enum UnlockCondition
{
	Distance,
	Date,
	Special
}
