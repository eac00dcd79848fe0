using UnityEngine;
using UnityEngine.UI;

public class MessageWidget : MonoBehaviour
{
    public GameObject prefabMessageItem;

    public Color colorWhite;
    public Color colorRed;
    public Color colorGreen;
    public const int COLOR_WHITE = 0;
    public const int COLOR_RED = 1;
    public const int COLOR_GREEN = 2;

    // Use this for initialization
    void Start ()
    {
        // UI_SHOW_MESSAGE carries (text, colour code); the pillar markers send the three COLOR_
        // codes.
        ThreadPool.MainLoop.RegisterMessage(MsgID.UI_SHOW_MESSAGE, new System.Action<string, int>(OnAddMessage));
    }

    // The main loop outlives the scene, so the handler goes with the widget.
    void OnDestroy()
    {
        ThreadPool.MainLoop.RemoveMessage(MsgID.UI_SHOW_MESSAGE, new System.Action<string, int>(OnAddMessage));
    }

    void OnAddMessage(string msg, int color)
    {
        AddMessage(msg, color);
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    public void AddMessage(string msg, int color)
    {
        //创建游戏物体item并成为该对象的子节点
        GameObject item = Instantiate(prefabMessageItem, transform, false);
        // A colour code outside 0-2 leaves the prefab's own text colour unchanged.
        if (item == null)
        {
            return;
        }

        //获取子节点中的游戏物体Text
        Text text = item.transform.Find("Text").GetComponent<Text>();

        //对该文本设置不同类型的颜色
        switch (color)
        {
            case COLOR_WHITE:
                text.color = colorWhite;
                break;
            case COLOR_RED:
                text.color = colorRed;
                break;
            case COLOR_GREEN:
                text.color = colorGreen;
                break;
        }

        text.text = msg;

    }
}
