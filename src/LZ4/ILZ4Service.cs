namespace LZ4
{
	/// <summary>
	/// One LZ4 block codec: Encode and EncodeHC return the compressed length, Decode the
	/// decompressed length.
	/// </summary>
	interface ILZ4Service
	{
		string CodecName { get; }

		int Encode(byte[] input, int inputOffset, int inputLength,
			byte[] output, int outputOffset, int outputLength);

		int Decode(byte[] input, int inputOffset, int inputLength,
			byte[] output, int outputOffset, int outputLength, bool knownOutputLength);

		int EncodeHC(byte[] input, int inputOffset, int inputLength,
			byte[] output, int outputOffset, int outputLength);
	}
}
