/*
 * Shows a breakdown of causes as six percentage labels plus a pie chart. Awake copies the pie's
 * first six colors onto the legend images, and GeneratePercent feeds the same six values to the
 * pie in the same order. Slice i and legend entry i therefore share colors[i]. Pressing Return
 * removes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyedPanel : MonoBehaviour
{
    public PieWidget pieWidget;
    public Text textByAttack;
    public Text textOverSpeed;
    public Text textOverFreq;
    public Text textOverPower;
    public Text textModuleOffline;
    public Text textPunish;
    public Image imgAttack;
    public Image imgOverSpeed;
    public Image imgOverFreq;
    public Image imgOverPower;
    public Image imgModuleOffline;
    public Image imgPunish;

    void Awake()
    {
        // Needs pieWidget.colors to hold at least six entries.
        imgAttack.color = pieWidget.colors[0];
        imgOverSpeed.color = pieWidget.colors[1];
        imgOverFreq.color = pieWidget.colors[2];
        imgOverPower.color = pieWidget.colors[3];
        imgModuleOffline.color = pieWidget.colors[4];
        imgPunish.color = pieWidget.colors[5];
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Takes percentages from 0 to 100; for example, 37.5 prints "ByAttack: 37.5%" and adds a 0.375
    /// slice. Values are only appended, so calling this twice gives the pie twelve entries.
    /// </summary>
    public void GeneratePercent(float attack, float overspeed, float overfreq, float overpower, float offline, float punish)
    {
        textByAttack.text = string.Format("ByAttack: {0:F1}%", attack);
        textOverSpeed.text = string.Format("OverSpeed: {0:F1}%", overspeed);
        textOverFreq.text = string.Format("OverFreq: {0:F1}%", overfreq);
        textOverPower.text = string.Format("OverPower: {0:F1}%", overpower);
        textModuleOffline.text = string.Format("ModuleOffline: {0:F1}%", offline);
        textPunish.text = string.Format("Punish: {0:F1}%", punish);
        pieWidget.AddData(attack / 100);
        pieWidget.AddData(overspeed / 100);
        pieWidget.AddData(overfreq / 100);
        pieWidget.AddData(overpower / 100);
        pieWidget.AddData(offline / 100);
        pieWidget.AddData(punish / 100);
    }
}
