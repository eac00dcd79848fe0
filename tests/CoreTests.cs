/*
 * Checks GetCRC8 and GetCRC16 against the check string "123456789", then how MessageLoop
 * dispatches. Handlers of one id run in the order they were registered, RegisterMessageNotRepeat
 * keeps only the first handler, and SendMessage returns true even for an id with no handler. Run
 * returns at CMD_QUIT_THREAD and leaves later messages queued.
 */
using System;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CRCCheckTests
{
	[Fact]
	public void KnownValues()
	{
		byte[] data = Encoding.ASCII.GetBytes("123456789");
		Assert.Equal(0x0B, CRCCheck.GetCRC8(data, data.Length));
		Assert.Equal(0x6F91, CRCCheck.GetCRC16(data, data.Length));
		// Only the first length bytes count.
		Assert.Equal(CRCCheck.GetCRC8(data, 3), CRCCheck.GetCRC8(Encoding.ASCII.GetBytes("123"), 3));
	}
}

public class MessageLoopTests
{
	[Fact]
	public void TwoHandlersOfOneIdRunInOrder()
	{
		MessageLoop loop = new MessageLoop();
		StringBuilder log = new StringBuilder();
		loop.RegisterMessage(500, new Action<string>(s => log.Append("a" + s)));
		loop.RegisterMessage(500, new Action<string>(s => log.Append("b" + s)));
		loop.SendMessage(500, "1");
		Assert.Equal("a1b1", log.ToString());
	}

	[Fact]
	public void NotRepeatKeepsTheFirstAndUnknownIdsAreDropped()
	{
		MessageLoop loop = new MessageLoop();
		StringBuilder log = new StringBuilder();
		loop.RegisterMessageNotRepeat(500, new Action(() => log.Append("first")));
		loop.RegisterMessageNotRepeat(500, new Action(() => log.Append("second")));
		Assert.True(loop.SendMessage(500));
		Assert.True(loop.SendMessage(501));
		Assert.Equal("first", log.ToString());
	}

	[Fact]
	public void RunLeavesAtQuitAndKeepsWhatIsQueuedBehind()
	{
		MessageLoop loop = new MessageLoop();
		int seen = 0;
		loop.RegisterMessage(500, new Action(() => seen++));
		loop.PostMessage(500);
		loop.PostMessage(MsgID.CMD_QUIT_THREAD);
		loop.PostMessage(500);
		// Run blocks until it meets the quit message, so it gets its own thread. The 5-second Join
		// turns a loop that never returns into a failed assertion. The 500 queued behind the quit
		// stays unhandled for GetMessage.
		Thread t = new Thread(loop.Run);
		t.Start();
		Assert.True(t.Join(5000));
		Assert.Equal(1, seen);
		Assert.Equal(500, loop.GetMessage().id);
	}
}
