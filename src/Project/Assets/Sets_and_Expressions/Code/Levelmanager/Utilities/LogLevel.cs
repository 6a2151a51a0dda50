public enum LogLevel
{
	None,
	ErrorsAndInitialisation,
	Warnings,
	All
}
