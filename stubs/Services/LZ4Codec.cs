// Stand-in for the lz4net LZ4Codec (LZ4s.LZ4Codec): hands on to K4os.Compression.LZ4 at its fast and HC levels.
using System;
using K4 = K4os.Compression.LZ4;

namespace LZ4s
{
    public static class LZ4Codec
    {
        // Bytes written, 0 when the output is too small.
        static int Encode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, K4.LZ4Level level)
        {
            int written = K4.LZ4Codec.Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, level);
            return written < 0 ? 0 : written;
        }

        // Bytes decoded; a corrupt block, or with knownOutputLength a size other than outputLength, throws.
        static int Decode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            int decoded = K4.LZ4Codec.Decode(input, inputOffset, inputLength, output, outputOffset, outputLength);
            if (decoded < 0)
                throw new ArgumentException("LZ4 block is corrupt");
            if (knownOutputLength && decoded != outputLength)
                throw new ArgumentException("LZ4 block decodes to " + decoded + " bytes, expected " + outputLength);
            return decoded;
        }

        public static int Encode32(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, K4.LZ4Level.L00_FAST);
        }

        public static int Encode64(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, K4.LZ4Level.L00_FAST);
        }

        public static int Encode32HC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, K4.LZ4Level.L09_HC);
        }

        public static int Encode64HC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, K4.LZ4Level.L09_HC);
        }

        public static int Decode32(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            return Decode(input, inputOffset, inputLength, output, outputOffset, outputLength, knownOutputLength);
        }

        public static int Decode64(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            return Decode(input, inputOffset, inputLength, output, outputOffset, outputLength, knownOutputLength);
        }
    }
}
