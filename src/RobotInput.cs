/*
 * Samples mouse and keyboard about 30 times a second while setModulePanel is hidden, packs them
 * into an Input_Device_Status and posts it to the port thread as CMD_SEND_INPUT_STATUS.
 */
using UnityEngine;

public class RobotInput : MonoBehaviour
{
	float sendMoveTime = 0;

	public GameObject setModulePanel;

	[HideInInspector]
	public float MouseSensitive = 0.6f;

	// Use this for initialization
	void Start()
	{

	}

	Input_Device_Status GetInputStatus()
	{
		Input_Device_Status data = new Input_Device_Status();
		float x = Input.GetAxis("Mouse X");
		float y = Input.GetAxis("Mouse Y");
		// Axis values within ±0.001 count as zero; others are scaled by 15 and MouseSensitive and
		// truncated, e.g. 1.0 at 0.6 gives 9, and Y is negated, giving -9.
		if (-0.001f < x && x < 0.001f)
		{
			data.mouse_x = 0;
		}
		else
		{
			data.mouse_x = (short)(x * 15 * MouseSensitive);
		}

		if (-0.001f < y && y < 0.001f)
		{
			data.mouse_y = 0;
		}
		else
		{
			data.mouse_y = (short)(y * (-15 * MouseSensitive));
		}

		if (Input.GetKey(KeyCode.Mouse0))
		{
			data.left_button_down = 1;
		}
		if (Input.GetKey(KeyCode.Mouse1))
		{
			data.right_button_down = 1;
		}
		// One bit per held key: W, S, A, D in bits 0–3, Shift 4, Ctrl 5, Q E R F G 6–10, Z X C V B
		// 11–15; W with Shift gives 0x11.
		ushort value = (ushort)0;
		if (Input.GetKey(KeyCode.W))
		{
			value |= 1 << 0;
		}
		if (Input.GetKey(KeyCode.S))
		{
			value |= 1 << 1;
		}
		if (Input.GetKey(KeyCode.A))
		{
			value |= 1 << 2;
		}
		if (Input.GetKey(KeyCode.D))
		{
			value |= 1 << 3;
		}
		if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
		{
			value |= 1 << 4;
		}
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
		{
			value |= 1 << 5;
		}

		if (Input.GetKey(KeyCode.Q)) { value |= 1 << 6; }
		if (Input.GetKey(KeyCode.E)) { value |= 1 << 7; }
		if (Input.GetKey(KeyCode.R)) { value |= 1 << 8; }
		if (Input.GetKey(KeyCode.F)) { value |= 1 << 9; }
		if (Input.GetKey(KeyCode.G)) { value |= 1 << 10; }

		if (Input.GetKey(KeyCode.Z)) { value |= 1 << 11; }
		if (Input.GetKey(KeyCode.X)) { value |= 1 << 12; }
		if (Input.GetKey(KeyCode.C)) { value |= 1 << 13; }
		if (Input.GetKey(KeyCode.V)) { value |= 1 << 14; }
		if (Input.GetKey(KeyCode.B)) { value |= 1 << 15; }

		data.keyboard_value = value;
		return data;
	}

	// Update is called once per frame
	void Update()
	{
		sendMoveTime += Time.deltaTime;
		// The timer keeps counting while the panel is shown, so the first send after it closes
		// happens at once.
		if (!setModulePanel.activeSelf && sendMoveTime > 0.033f)
		{
			sendMoveTime = 0;			
			Input_Device_Status data = GetInputStatus();
			ThreadPool.PortLoop.PostMessage(MsgID.CMD_SEND_INPUT_STATUS, data);
		}
	}
}
