/*
 * Provides two lazily created singletons: ProtoManager, whose two public methods have empty
 * bodies, and StructFactory, which builds zero-filled instances of marshalable structs.
 */
using System.Runtime.InteropServices;
using System;

public class ProtoManager
{
	static ProtoManager m_Ins;

	private ProtoManager(){}

	public static ProtoManager Instance
	{
		get
		{
			if (m_Ins == null)
			{
				m_Ins = new ProtoManager();
			}
			return m_Ins;
		}
	}

	public void SendProto()
	{
	}

	public void OnReceiveProto()
	{
	}
}

public class StructFactory
{
	static StructFactory m_Ins;

	private StructFactory(){}

	public static StructFactory Instance
	{
		get
		{
			if (m_Ins == null)
			{
				m_Ins = new StructFactory();
			}
			return m_Ins;
		}
	}

	public object Create(Type type)
	{		
		int len = Marshal.SizeOf(type);

		byte[] zeroBytes = new byte[len];
		
		Array.Clear(zeroBytes,0,len);

		IntPtr structPtr = Marshal.AllocHGlobal(len);
		
		Marshal.Copy(zeroBytes, 0, structPtr, len);

		// Marshalling from zeroed memory fills ByValArray fields with arrays of their SizeConst
		// length, which default would leave null.
		object result = Marshal.PtrToStructure(structPtr, type);

		Marshal.FreeHGlobal(structPtr);

		return result;
	}
}
