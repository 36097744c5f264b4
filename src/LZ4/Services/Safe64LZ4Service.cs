/*
 * Adapts the safe 64-bit LZ4Codec routines to the ILZ4Service interface. Each call passes its
 * buffers, offsets and lengths straight through and returns the codec's result.
 */
namespace LZ4.Services
{
	using LZ4s;

	class Safe64LZ4Service : ILZ4Service
	{
		public string CodecName
		{
			get { return "Safe 64"; }
		}

		public int Encode(byte[] input, int inputOffset, int inputLength,
			byte[] output, int outputOffset, int outputLength)
		{
			return LZ4Codec.Encode64(input, inputOffset, inputLength,
				output, outputOffset, outputLength);
		}

		public int 
			Decode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
		{
			return LZ4Codec.Decode64(input, inputOffset, inputLength,
				output, outputOffset, outputLength, knownOutputLength);
		}

		/// <summary>
		/// Uses the high-compression 64-bit encoder, with the same argument layout as Encode.
		/// </summary>
		public int EncodeHC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
		{
			return LZ4Codec.Encode64HC(input, inputOffset, inputLength, output, outputOffset, outputLength);
		}
	}
}
