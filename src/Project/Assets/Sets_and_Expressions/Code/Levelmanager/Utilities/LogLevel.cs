/// <summary>
/// Four verbosity levels from None to All; the other names alias them.
/// </summary>
public enum LogLevel
{
	None,
	ErrorsAndInitialisation,
	Warnings,
	All,
	Minimal = ErrorsAndInitialisation,
	NonFatalError = ErrorsAndInitialisation,
	Warnings_Only = Warnings,
	Verbose = All,
	ForceAlways = None
}
