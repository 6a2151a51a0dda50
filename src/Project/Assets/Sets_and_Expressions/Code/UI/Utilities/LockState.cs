public enum LockState
{
	Locked,
	Unlockable,
	Unlocked
}

public enum UnlockCondition
{
	Distance,
	Date,
	Special
}
