/*
 * Creates the core singletons at startup, then drains the main message loop every frame. Handlers
 * for messages posted from other threads therefore run on Unity's main thread.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		SingleProcess sp = SingleProcess.singleProcess;
		DataManager data = DataManager.Instance;
		ThreadPool tp = ThreadPool.Instance;
		MessageLoop mainLoop = ThreadPool.MainLoop;
		MessageLoop netLoop = ThreadPool.NetLoop;
		m_mainloop = mainLoop;
		NetManager net = NetManager.Instance;
		SerialPortManager sm = SerialPortManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		DoMessageLoop ();
	}

	private MessageLoop m_mainloop;

	void OnDestroy()
	{
		ThreadPool.Instance.ExitAllSubThread ();
		Debug.Log ("GameManager OnDestroy");
	}

	void DoMessageLoop()
	{
		while (true)
		{
			// Empties the queue within one frame, including messages posted while earlier ones
			// were being handled.
			Message msg = m_mainloop.GetMessage();
			if(msg == null)
				break;
			m_mainloop.SendMessage(msg.id, msg.list);
		}

	}
}
