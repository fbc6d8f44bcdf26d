/// <summary>
/// Four unsigned 32-bit fields, 16 bytes in all; field order sets the struct's layout.
/// </summary>
internal struct ABCDStruct {
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
