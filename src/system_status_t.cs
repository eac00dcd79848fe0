/*
 * Packed status record laid out for byte-level marshalling: with Pack = 1 and sequential layout it
 * is one ushort of flag bits followed by eight bytes, ten bytes in all. Flag properties read and
 * write single bits of innerData1, and sixteen four-bit values weak0 to weak15 are stored two per
 * byte in the innerWeak fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct system_status_t
{
	/// <summary>
	/// Bits 0–8 hold wifi, rfid, camera, blood0–blood3, shooterDetect0 and shooterDetect1 in that
	/// order; bits 9–15 have no property.
	/// </summary>
	private ushort innerData1;
	/// <summary>
	/// Holds weak0 in its low nibble and weak1 in its high nibble; each later field holds the pair
	/// named by its own number and the next.
	/// </summary>
	private byte innerWeak0;
	private byte innerWeak2;
	private byte innerWeak4;
	private byte innerWeak6;
	private byte innerWeak8;
	private byte innerWeak10;
	private byte innerWeak12;
	private byte innerWeak14;

	public ushort wifi
	{
		get { return (ushort)(innerData1 & 1); }
		// Only a value of exactly 1 sets the bit; any other value, such as 2, clears it. The other
		// flag setters follow the same rule.
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 0));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 0));
			}
		}
	}

	public ushort rfid
	{
		get { return (ushort)((innerData1 >> 1) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 1));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 1));
			}
		}
	}

	public ushort camera
	{
		get { return (ushort)((innerData1 >> 2) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 2));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 2));
			}
		}
	}

	public ushort blood0
	{
		get { return (ushort)((innerData1 >> 3) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 3));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 3));
			}
		}
	}

	public ushort blood1
	{
		get { return (ushort)((innerData1 >> 4) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 4));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 4));
			}
		}
	}

	public ushort blood2
	{
		get { return (ushort)((innerData1 >> 5) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 5));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 5));
			}
		}
	}

	public ushort blood3
	{
		get { return (ushort)((innerData1 >> 6) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 6));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 6));
			}
		}
	}

	public ushort shooterDetect0
	{
		get { return (ushort)((innerData1 >> 7) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 7));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 7));
			}
		}
	}

	public ushort shooterDetect1
	{
		get { return (ushort)((innerData1 >> 8) & 1); }
		set
		{
			if (value == 1)
			{
				innerData1 = (ushort)(innerData1 | (1 << 8));
			}
			else
			{
				innerData1 = (ushort)(innerData1 & ~(1 << 8));
			}
		}
	}

	public ushort reserved
	{
		// Always reads 0 and ignores writes, so it never touches the stored bits.
		get { return 0; }
		set { }
	}

	public byte weak0
	{
		// For innerWeak0 = 0x3A this returns 0xA (10), and weak1 returns 3.
		get { return (byte)(innerWeak0 & 0x0F); }
		// Keeps the high nibble and stores only the low four bits of value, so 0x1F is stored as
		// 0xF.
		set { innerWeak0 = (byte)((innerWeak0 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak1
	{
		get { return (byte)((innerWeak0 >> 4) & 0x0F); }
		// Shifts the masked value into the high nibble and keeps the low one.
		set { innerWeak0 = (byte)((innerWeak0 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak2
	{
		get { return (byte)(innerWeak2 & 0x0F); }
		set { innerWeak2 = (byte)((innerWeak2 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak3
	{
		get { return (byte)((innerWeak2 >> 4) & 0x0F); }
		set { innerWeak2 = (byte)((innerWeak2 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak4
	{
		get { return (byte)(innerWeak4 & 0x0F); }
		set { innerWeak4 = (byte)((innerWeak4 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak5
	{
		get { return (byte)((innerWeak4 >> 4) & 0x0F); }
		set { innerWeak4 = (byte)((innerWeak4 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak6
	{
		get { return (byte)(innerWeak6 & 0x0F); }
		set { innerWeak6 = (byte)((innerWeak6 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak7
	{
		get { return (byte)((innerWeak6 >> 4) & 0x0F); }
		set { innerWeak6 = (byte)((innerWeak6 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak8
	{
		get { return (byte)(innerWeak8 & 0x0F); }
		set { innerWeak8 = (byte)((innerWeak8 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak9
	{
		get { return (byte)((innerWeak8 >> 4) & 0x0F); }
		set { innerWeak8 = (byte)((innerWeak8 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak10
	{
		get { return (byte)(innerWeak10 & 0x0F); }
		set { innerWeak10 = (byte)((innerWeak10 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak11
	{
		get { return (byte)((innerWeak10 >> 4) & 0x0F); }
		set { innerWeak10 = (byte)((innerWeak10 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak12
	{
		get { return (byte)(innerWeak12 & 0x0F); }
		set { innerWeak12 = (byte)((innerWeak12 & 0xF0) | (value & 0x0F)); }
	}

	public byte weak13
	{
		get { return (byte)((innerWeak12 >> 4) & 0x0F); }
		set { innerWeak12 = (byte)((innerWeak12 & 0x0F) | ((value & 0x0F) << 4)); }
	}

	public byte weak14
	{
		get { return (byte)(innerWeak14 & 0x0F); }
		set { innerWeak14 = (byte)((innerWeak14 & 0xF0) | (value & 0x0F)); }
	}

	/// <summary>
	/// The last pair sits in innerWeak14, the final byte of the layout.
	/// </summary>
	public byte weak15
	{
		get { return (byte)((innerWeak14 >> 4) & 0x0F); }
		set { innerWeak14 = (byte)((innerWeak14 & 0x0F) | ((value & 0x0F) << 4)); }
	}
}
