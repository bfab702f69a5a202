// The regular worm goes by several names; they are one value, 0, the saved default.
public enum WormType
{
	Wojira = 0,
	Standard = 0,
	Regular = 0,
	Generic = 0,
	Mecha = 1
}
