/// <summary>
/// Checksums of the serial frames, computed bit by bit: CRC-8 from 0xFF with the reflected polynomial
/// 0x8C, CRC-16 from 0xFFFF with the reflected polynomial 0x8408, neither with a final xor.
/// </summary>
public static class CRCCheck
{
	public static byte GetCRC8(byte[] data, int length)
	{
		byte crc = 0xFF;
		for (int i = 0; i < length; ++i)
		{
			crc ^= data[i];
			for (int bit = 0; bit < 8; ++bit)
			{
				crc = (byte)((crc & 1) != 0 ? (crc >> 1) ^ 0x8C : crc >> 1);
			}
		}
		return crc;
	}

	public static ushort GetCRC16(byte[] data, int length)
	{
		ushort crc = 0xFFFF;
		for (int i = 0; i < length; ++i)
		{
			crc ^= data[i];
			for (int bit = 0; bit < 8; ++bit)
			{
				crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
			}
		}
		return crc;
	}
}
