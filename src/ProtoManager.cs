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

	/// <summary>
	/// Returns a zeroed instance of a marshalled struct. Going through unmanaged memory makes
	/// ByValArray fields come back as arrays of their SizeConst length, not null.
	/// </summary>
	public object Create(Type type)
	{		
		int len = Marshal.SizeOf(type);

		byte[] test = new byte[len];
		
		Array.Clear(test,0,len);

		IntPtr testIntPtr = Marshal.AllocHGlobal(len);
		
		Marshal.Copy(test, 0, testIntPtr, len);

		object result = Marshal.PtrToStructure(testIntPtr, type);

		// PtrToStructure has already copied the data into a managed object, so the buffer can be
		// freed before returning.
		Marshal.FreeHGlobal(testIntPtr);

		return result;
	}
}
