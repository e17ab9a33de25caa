/*
 * Computes MD5 digests incrementally over a DigestContext. CreateContext builds and resets a
 * context. UpdateDigest packs input into 64-byte blocks and compresses each full block into the
 * four chaining words, and WriteDigest emits those words and then resets the state for reuse.
 * Every step mutates the context's DigestState in place, so calls on one context have to run in
 * sequence. Any algorithm other than Md5 yields null from CreateContext and UnsupportedAlgorithm
 * from the other two methods.
 */
namespace Hashing;


internal class DigestEngine
{
	private DigestEngine()
	{
	}

	/// <summary>
	/// The switch has only the Md5 case, so any other value returns null.
	/// </summary>
	public static DigestContext CreateContext(HashState algorithm)
	{
		DigestContext result = null;
		switch (algorithm)
		{
		case HashState.Md5:
			result = DigestEngine.CreateMd5Context();
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns InvalidArgument for a null context or input, and Success without change for a zero
	/// count. Offset and count are not checked against the array length.
	/// </summary>
	public static HashStatus UpdateDigest(DigestContext context, byte[] input, uint offset, uint count)
	{
		if (context != null && input != null)
		{
			if (context.Parameters.Algorithm != HashState.Md5)
			{
				return HashStatus.UnsupportedAlgorithm;
			}
			if (count == 0)
			{
				return HashStatus.Success;
			}
			DigestState state = context.State;
			// The message length in bits is a 64-bit value split over two words. count << 3 keeps
			// the low 32 bits, count >> 29 supplies the bits pushed out by that shift, and an
			// unsigned wrap of the low sum carries one into the high word. For count 0x20000000
			// bytes the shift gives 0 and the high word gains 1, meaning 2^32 bits.
			uint bitCountLow = state.BitCountLow + (count << 3);
			if (bitCountLow < state.BitCountLow)
			{
				state.BitCountHigh++;
			}
			state.BitCountHigh += count >> 29;
			state.BitCountLow = bitCountLow;
			// Tops up a partly filled block first. With BufferLength 60 and count 10, four bytes
			// complete the block, it is compressed, and the loop below sees 6 bytes. If the input
			// cannot fill the block, it is appended and the method returns early.
			if (state.BufferLength != 0)
			{
				uint bufferOffset = state.BufferLength;
				uint remaining = 64 - state.BufferLength;
				if (count < remaining)
				{
					WordCodec.CopyBytesToWords(state.Block, bufferOffset, input, offset, count);
					state.BufferLength += count;
					return HashStatus.Success;
				}
				WordCodec.CopyBytesToWords(state.Block, bufferOffset, input, offset, remaining);
				offset += remaining;
				count -= remaining;
				TransformBlock(state);
				state.BufferLength = 0u;
			}
			// Whole 64-byte blocks are compressed directly. The remainder, possibly zero bytes,
			// stays in Block, and BufferLength records its size for the next call.
			while (count >= 64)
			{
				WordCodec.CopyBytesToWords(state.Block, 0u, input, offset, 64u);
				offset += 64;
				count -= 64;
				TransformBlock(state);
			}
			WordCodec.CopyBytesToWords(state.Block, 0u, input, offset, count);
			state.BufferLength = count;
			return HashStatus.Success;
		}
		return HashStatus.InvalidArgument;
	}

	public static HashStatus WriteDigest(DigestContext context, byte[] output, uint outputLength)
	{
		if (context != null && output != null)
		{
			uint position = 0u;
			if (context.Parameters.Algorithm != HashState.Md5)
			{
				return HashStatus.UnsupportedAlgorithm;
			}
			// DigestLength is 16 for Md5, so output must hold at least 16 bytes, and only those 16
			// are written.
			if (context.Parameters.DigestLength > outputLength)
			{
				return HashStatus.BufferTooSmall;
			}
			DigestState state = context.State;
			// Words go out in A, B, C, D order, each least significant byte first. The state then
			// returns to its initial values, so the same context can start a new digest.
			DigestEngine.WriteWord(state.WordA, output, ref position);
			DigestEngine.WriteWord(state.WordB, output, ref position);
			DigestEngine.WriteWord(state.WordC, output, ref position);
			DigestEngine.WriteWord(state.WordD, output, ref position);
			ResetState(state);
			return HashStatus.Success;
		}
		return HashStatus.InvalidArgument;
	}

	/// <summary>
	/// Runs four rounds of 16 steps over the sixteen packed message words. Each round has its own
	/// boolean function, word order, shift set and per-step constants. Successive calls rotate the
	/// register roles (a, d, c, b), so each register is updated once per four steps. The results
	/// are added to the chaining words rather than replacing them, which folds each block into the
	/// running state.
	/// </summary>
	private static void TransformBlock(DigestState state)
	{
		uint a = state.WordA;
		uint b = state.WordB;
		uint c = state.WordC;
		uint d = state.WordD;
		uint[] x = state.Block;
		DigestEngine.RoundF(ref a, ref b, ref c, ref d, ref x[0], 7, 3614090360u);
		DigestEngine.RoundF(ref d, ref a, ref b, ref c, ref x[1], 12, 3905402710u);
		DigestEngine.RoundF(ref c, ref d, ref a, ref b, ref x[2], 17, 606105819u);
		DigestEngine.RoundF(ref b, ref c, ref d, ref a, ref x[3], 22, 3250441966u);
		DigestEngine.RoundF(ref a, ref b, ref c, ref d, ref x[4], 7, 4118548399u);
		DigestEngine.RoundF(ref d, ref a, ref b, ref c, ref x[5], 12, 1200080426u);
		DigestEngine.RoundF(ref c, ref d, ref a, ref b, ref x[6], 17, 2821735955u);
		DigestEngine.RoundF(ref b, ref c, ref d, ref a, ref x[7], 22, 4249261313u);
		DigestEngine.RoundF(ref a, ref b, ref c, ref d, ref x[8], 7, 1770035416u);
		DigestEngine.RoundF(ref d, ref a, ref b, ref c, ref x[9], 12, 2336552879u);
		DigestEngine.RoundF(ref c, ref d, ref a, ref b, ref x[10], 17, 4294925233u);
		DigestEngine.RoundF(ref b, ref c, ref d, ref a, ref x[11], 22, 2304563134u);
		DigestEngine.RoundF(ref a, ref b, ref c, ref d, ref x[12], 7, 1804603682u);
		DigestEngine.RoundF(ref d, ref a, ref b, ref c, ref x[13], 12, 4254626195u);
		DigestEngine.RoundF(ref c, ref d, ref a, ref b, ref x[14], 17, 2792965006u);
		DigestEngine.RoundF(ref b, ref c, ref d, ref a, ref x[15], 22, 1236535329u);
		DigestEngine.RoundG(ref a, ref b, ref c, ref d, ref x[1], 5, 4129170786u);
		DigestEngine.RoundG(ref d, ref a, ref b, ref c, ref x[6], 9, 3225465664u);
		DigestEngine.RoundG(ref c, ref d, ref a, ref b, ref x[11], 14, 643717713u);
		DigestEngine.RoundG(ref b, ref c, ref d, ref a, ref x[0], 20, 3921069994u);
		DigestEngine.RoundG(ref a, ref b, ref c, ref d, ref x[5], 5, 3593408605u);
		DigestEngine.RoundG(ref d, ref a, ref b, ref c, ref x[10], 9, 38016083u);
		DigestEngine.RoundG(ref c, ref d, ref a, ref b, ref x[15], 14, 3634488961u);
		DigestEngine.RoundG(ref b, ref c, ref d, ref a, ref x[4], 20, 3889429448u);
		DigestEngine.RoundG(ref a, ref b, ref c, ref d, ref x[9], 5, 568446438u);
		DigestEngine.RoundG(ref d, ref a, ref b, ref c, ref x[14], 9, 3275163606u);
		DigestEngine.RoundG(ref c, ref d, ref a, ref b, ref x[3], 14, 4107603335u);
		DigestEngine.RoundG(ref b, ref c, ref d, ref a, ref x[8], 20, 1163531501u);
		DigestEngine.RoundG(ref a, ref b, ref c, ref d, ref x[13], 5, 2850285829u);
		DigestEngine.RoundG(ref d, ref a, ref b, ref c, ref x[2], 9, 4243563512u);
		DigestEngine.RoundG(ref c, ref d, ref a, ref b, ref x[7], 14, 1735328473u);
		DigestEngine.RoundG(ref b, ref c, ref d, ref a, ref x[12], 20, 2368359562u);
		DigestEngine.RoundH(ref a, ref b, ref c, ref d, ref x[5], 4, 4294588738u);
		DigestEngine.RoundH(ref d, ref a, ref b, ref c, ref x[8], 11, 2272392833u);
		DigestEngine.RoundH(ref c, ref d, ref a, ref b, ref x[11], 16, 1839030562u);
		DigestEngine.RoundH(ref b, ref c, ref d, ref a, ref x[14], 23, 4259657740u);
		DigestEngine.RoundH(ref a, ref b, ref c, ref d, ref x[1], 4, 2763975236u);
		DigestEngine.RoundH(ref d, ref a, ref b, ref c, ref x[4], 11, 1272893353u);
		DigestEngine.RoundH(ref c, ref d, ref a, ref b, ref x[7], 16, 4139469664u);
		DigestEngine.RoundH(ref b, ref c, ref d, ref a, ref x[10], 23, 3200236656u);
		DigestEngine.RoundH(ref a, ref b, ref c, ref d, ref x[13], 4, 681279174u);
		DigestEngine.RoundH(ref d, ref a, ref b, ref c, ref x[0], 11, 3936430074u);
		DigestEngine.RoundH(ref c, ref d, ref a, ref b, ref x[3], 16, 3572445317u);
		DigestEngine.RoundH(ref b, ref c, ref d, ref a, ref x[6], 23, 76029189u);
		DigestEngine.RoundH(ref a, ref b, ref c, ref d, ref x[9], 4, 3654602809u);
		DigestEngine.RoundH(ref d, ref a, ref b, ref c, ref x[12], 11, 3873151461u);
		DigestEngine.RoundH(ref c, ref d, ref a, ref b, ref x[15], 16, 530742520u);
		DigestEngine.RoundH(ref b, ref c, ref d, ref a, ref x[2], 23, 3299628645u);
		DigestEngine.RoundI(ref a, ref b, ref c, ref d, ref x[0], 6, 4096336452u);
		DigestEngine.RoundI(ref d, ref a, ref b, ref c, ref x[7], 10, 1126891415u);
		DigestEngine.RoundI(ref c, ref d, ref a, ref b, ref x[14], 15, 2878612391u);
		DigestEngine.RoundI(ref b, ref c, ref d, ref a, ref x[5], 21, 4237533241u);
		DigestEngine.RoundI(ref a, ref b, ref c, ref d, ref x[12], 6, 1700485571u);
		DigestEngine.RoundI(ref d, ref a, ref b, ref c, ref x[3], 10, 2399980690u);
		DigestEngine.RoundI(ref c, ref d, ref a, ref b, ref x[10], 15, 4293915773u);
		DigestEngine.RoundI(ref b, ref c, ref d, ref a, ref x[1], 21, 2240044497u);
		DigestEngine.RoundI(ref a, ref b, ref c, ref d, ref x[8], 6, 1873313359u);
		DigestEngine.RoundI(ref d, ref a, ref b, ref c, ref x[15], 10, 4264355552u);
		DigestEngine.RoundI(ref c, ref d, ref a, ref b, ref x[6], 15, 2734768916u);
		DigestEngine.RoundI(ref b, ref c, ref d, ref a, ref x[13], 21, 1309151649u);
		DigestEngine.RoundI(ref a, ref b, ref c, ref d, ref x[4], 6, 4149444226u);
		DigestEngine.RoundI(ref d, ref a, ref b, ref c, ref x[11], 10, 3174756917u);
		DigestEngine.RoundI(ref c, ref d, ref a, ref b, ref x[2], 15, 718787259u);
		DigestEngine.RoundI(ref b, ref c, ref d, ref a, ref x[9], 21, 3951481745u);
		state.WordA += a;
		state.WordB += b;
		state.WordC += c;
		state.WordD += d;
	}

	private static DigestContext CreateMd5Context()
	{
		DigestContext context = new DigestContext();
		context.Parameters.Algorithm = HashState.Md5;
		context.Parameters.DigestLength = 16u;
		DigestEngine.ResetState(context.State);
		return context;
	}

	/// <summary>
	/// Loads the MD5 initial chaining values and zeroes the buffered length and bit counter. Block
	/// is left as is, because UpdateDigest writes every byte of a block before that block is
	/// compressed.
	/// </summary>
	private static void ResetState(DigestState state)
	{
		state.WordA = 1732584193u;
		state.WordB = 4023233417u;
		state.WordC = 2562383102u;
		state.WordD = 271733878u;
		state.BufferLength = 0u;
		state.BitCountLow = 0u;
		state.BitCountHigh = 0u;
	}

	/// <summary>
	/// Bitwise select: where x has a 1 the result takes y's bit, elsewhere z's, because (y ^ z) ^ z
	/// is y and 0 ^ z is z.
	/// </summary>
	private static uint FunctionF(uint x, uint y, uint z)
	{
		return (y ^ z) & x ^ z;
	}

	/// <summary>
	/// Bitwise select keyed on z: where z has a 1 the result takes x's bit, elsewhere y's.
	/// </summary>
	private static uint FunctionG(uint x, uint y, uint z)
	{
		return (x ^ y) & z ^ y;
	}

	/// <summary>
	/// Bitwise parity of the three inputs.
	/// </summary>
	private static uint FunctionH(uint x, uint y, uint z)
	{
		return x ^ y ^ z;
	}

	/// <summary>
	/// Each result bit is y's bit flipped wherever x is set or z is clear.
	/// </summary>
	private static uint FunctionI(uint x, uint y, uint z)
	{
		return (x | ~z) ^ y;
	}

	/// <summary>
	/// Bits shifted out at the top come back in at the bottom; rotating 0x80000001 by 4 gives
	/// 0x00000018.
	/// </summary>
	private static uint RotateLeft(uint value, int shift)
	{
		return value << shift | value >> 32 - shift;
	}

	/// <summary>
	/// One step: a becomes b + rotl(a + F(b, c, d) + word + constant, shift). Because constant is a
	/// long, the inner sum is formed in 64 bits, and the uint cast keeps it modulo 2^32. The word
	/// is passed by ref but only read. RoundG, RoundH and RoundI differ only in the boolean
	/// function.
	/// </summary>
	private static void RoundF(ref uint a, ref uint b, ref uint c, ref uint d, ref uint word, int shift, long constant)
	{
		a += (uint)(word + constant + DigestEngine.FunctionF(b, c, d));
		a = DigestEngine.RotateLeft(a, shift);
		a += b;
	}

	private static void RoundG(ref uint a, ref uint b, ref uint c, ref uint d, ref uint word, int shift, long constant)
	{
		a += (uint)(word + constant + DigestEngine.FunctionG(b, c, d));
		a = DigestEngine.RotateLeft(a, shift);
		a += b;
	}

	private static void RoundH(ref uint a, ref uint b, ref uint c, ref uint d, ref uint word, int shift, long constant)
	{
		a += (uint)(word + constant + DigestEngine.FunctionH(b, c, d));
		a = DigestEngine.RotateLeft(a, shift);
		a += b;
	}

	private static void RoundI(ref uint a, ref uint b, ref uint c, ref uint d, ref uint word, int shift, long constant)
	{
		a += (uint)(word + constant + DigestEngine.FunctionI(b, c, d));
		a = DigestEngine.RotateLeft(a, shift);
		a += b;
	}

	/// <summary>
	/// Writes little-endian and advances position by four, so 0x01234567 becomes the bytes 67 45 23
	/// 01 in hex.
	/// </summary>
	private static void WriteWord(uint value, byte[] output, ref uint position)
	{
		output[position++] = (byte)(value & 255u);
		output[position++] = (byte)(value >> 8 & 255u);
		output[position++] = (byte)(value >> 16 & 255u);
		output[position++] = (byte)(value >> 24 & 255u);
	}
}
