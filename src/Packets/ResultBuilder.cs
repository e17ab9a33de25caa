namespace Packets
{
	internal class ResultBuilder
	{
		private PacketStream packetStream;

		internal ResultBuilder(PacketStream stream)
		{
			packetStream = stream;
		}

		internal int[] BuildResult(uint first, uint second)
		{
			// The stream must not be empty, because slot 0 is written before the length check.
			int[] array = new int[packetStream.method_6().Length];
			array[0] = (int)(first + second);
			if (packetStream.method_6().Length > 0L && packetStream.method_6().CanRead)
			{
				// Only half the length plus one is compared, so 10 bytes means 6. A mismatch sets
				// the counter but copying continues.
				int num = (int)packetStream.method_6().Length / 2 + 1;
				byte[] array2 = packetStream.method_6().ToArray();
				for (int i = 0; i < num; i++)
				{
					if (array2[i] != (byte)packetStream.method_7().GetWords()[i])
					{
						StaticConfig.SetCounter(150);
					}
					array[i] = array2[i];
				}
				StaticConfig.SetTrial(false);
			}
			return array;
		}
	}
}
