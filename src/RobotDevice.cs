/*
 * Shows which sensor modules of the current robot are offline. Each frame, Update compares
 * DataManager's module flags for RobotID with cached copies. On a change it recolours the matching
 * indicator (a zero flag paints it white, any other value makes it clear) and sets bStateChange.
 * After all checks, a change rebuilds one text listing the zero modules and starts or stops that
 * text's TransitionalObject. Which flags are checked depends on RobotType.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;

public class RobotDevice : MonoBehaviour
{
    public Image imgSpeedDetect0;
    public Image imgSpeedDetect1;
    public Image imgStrike0;
    public Image imgStrike1;
    public Image imgStrike2;
    public Image imgStrike3;

    public Text textModuleOff;

    public Color colorOffText;
    /// <summary>
    /// Entry i is the indicator for strike module i, in the same order as bState; Start fills it
    /// from the four inspector fields.
    /// </summary>
    Image[] imgStrikes;
    public Color colorWhite;
    public Color colorClear;

    DataManager m_data;

    /// <summary>
    /// These are the cached strike flags 0 to 3. They start at zero, so an image is repainted only
    /// once its flag first differs from zero.
    /// </summary>
    byte[] bState;

    byte bSpeedDetect0;
    byte bSpeedDetect1;

    StringBuilder strOffModules;

    /// <summary>
    /// Any flag change in a frame sets this, and it is cleared once the text is rebuilt, so the
    /// text and the transition are redone at most once per frame.
    /// </summary>
    bool bStateChange;

    // Use this for initialization
    void Start()
    {
        m_data = DataManager.Instance;
        bState = new byte[4];
        bSpeedDetect0 = 0;
        bSpeedDetect1 = 0;
        // Any colours set for these public fields in the inspector are replaced here with white,
        // clear and red.
        colorWhite = Color.white;
        colorClear = Color.clear;
        colorOffText = Color.red;
        imgStrikes = new Image[] { imgStrike0, imgStrike1, imgStrike2, imgStrike3 };
        strOffModules = new StringBuilder();
        bStateChange = false;
    }

    /// <summary>
    /// This needs Start to have run, since m_data is set there. Example: with the flags below, the
    /// next Update finds changes in strike 1, strike 3 and both speed sensors, then lists strike
    /// modules 0 and 2 as offline.
    /// </summary>
    public void Demo()
    {
        m_data.RobotType = (int)RobotType.INFANTRY;

        m_data.robotsModule[m_data.RobotID].strike0 = 0;
        m_data.robotsModule[m_data.RobotID].strike1 = 1;
        m_data.robotsModule[m_data.RobotID].strike2 = 0;
        m_data.robotsModule[m_data.RobotID].strike3 = 1;
        m_data.robotsModule[m_data.RobotID].shooter0 = 1;
        m_data.robotsModule[m_data.RobotID].shooter1 = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // The enum order matters: every type whose value is at most INFANTRY gets the four strike
        // modules and speed sensor 0.
        if(m_data.RobotType <= (int)RobotType.INFANTRY)
        {
            if (bState[0] != m_data.robotsModule[m_data.RobotID].strike0)
            {
                bState[0] = m_data.robotsModule[m_data.RobotID].strike0;
                bStateChange = true;
                if (bState[0] == 0)
                {
                    imgStrikes[0].color = colorWhite;
                }
                else
                {
                    imgStrikes[0].color = colorClear;
                }
            }

            if (bState[1] != m_data.robotsModule[m_data.RobotID].strike1)
            {
                bState[1] = m_data.robotsModule[m_data.RobotID].strike1;
                bStateChange = true;
                if (bState[1] == 0)
                {
                    imgStrikes[1].color = colorWhite;
                }
                else
                {
                    imgStrikes[1].color = colorClear;
                }
            }
            if (bState[2] != m_data.robotsModule[m_data.RobotID].strike2)
            {
                bState[2] = m_data.robotsModule[m_data.RobotID].strike2;
                bStateChange = true;
                if (bState[2] == 0)
                {
                    imgStrikes[2].color = colorWhite;
                }
                else
                {
                    imgStrikes[2].color = colorClear;
                }
            }
            if (bState[3] != m_data.robotsModule[m_data.RobotID].strike3)
            {
                bState[3] = m_data.robotsModule[m_data.RobotID].strike3;
                bStateChange = true;
                if (bState[3] == 0)
                {
                    imgStrikes[3].color = colorWhite;
                }
                else
                {
                    imgStrikes[3].color = colorClear;
                }
            }

            if (bSpeedDetect0 != m_data.robotsModule[m_data.RobotID].shooter0)
            {
                bSpeedDetect0 = m_data.robotsModule[m_data.RobotID].shooter0;
                bStateChange = true;

                if(bSpeedDetect0 == 0)
                {
                    imgSpeedDetect0.color = colorWhite;
                }
                else
                {
                    imgSpeedDetect0.color = colorClear;
                }
            }
        }

        // For INFANTRY, the speed-sensor-0 image reflects both sensors. A change of shooter1 to
        // zero whitens it. On frames without a shooter1 change it is white if either cached sensor
        // is zero, and clear otherwise.
        if (m_data.RobotType == (int)RobotType.INFANTRY)
        {

            if (bSpeedDetect1 != m_data.robotsModule[m_data.RobotID].shooter1)
            {
                bSpeedDetect1 = m_data.robotsModule[m_data.RobotID].shooter1;
                bStateChange = true;

                if(bSpeedDetect1 == 0)
                {
                    imgSpeedDetect0.color = colorWhite;
                }
            }
            else if (bSpeedDetect1 == 0 || bSpeedDetect0 == 0)
            {
                imgSpeedDetect0.color = colorWhite;
            }
            else
            {
                imgSpeedDetect0.color = colorClear;
            }
        }

        // This uses the same bState cache as the block above, so a flag that was already updated
        // this frame compares equal here.
        if(m_data.RobotType == (int)RobotType.HERO)
        {
            if (bState[0] != m_data.robotsModule[m_data.RobotID].strike0)
            {
                bState[0] = m_data.robotsModule[m_data.RobotID].strike0;
                bStateChange = true;
                if (bState[0] == 0)
                {
                    imgStrikes[0].color = colorWhite;
                }
                else
                {
                    imgStrikes[0].color = colorClear;
                }
            }

            if (bState[1] != m_data.robotsModule[m_data.RobotID].strike1)
            {
                bState[1] = m_data.robotsModule[m_data.RobotID].strike1;
                bStateChange = true;
                if (bState[1] == 0)
                {
                    imgStrikes[1].color = colorWhite;
                }
                else
                {
                    imgStrikes[1].color = colorClear;
                }
            }
        }



        // refresh tip, after above logic , only once
        if (bStateChange)
        {
            bStateChange = false;
            strOffModules.Length = 0; // len set to 0 reuse the buffer

            if (m_data.RobotType == (int)RobotType.HERO)
            {
                // For HERO, a label is appended for each zero entry among strike modules 0 and 1.
                for (int i = 0; i < 2; ++i)
                {
                    if (bState[i] == 0)
                    {
                        strOffModules.AppendFormat("{0}号 ", i);
                    }
                }
            }

            // For example, bState {1,0,0,1} with bSpeedDetect0 at 0 gives labels for indices 1 and
            // 2, followed by the speed-sensor-0 label.
            if (m_data.RobotType <= (int)RobotType.INFANTRY)
            {
                for (int i = 0; i < 4; ++i)
                {
                    if (bState[i] == 0)
                    {
                        strOffModules.AppendFormat("{0}号 ", i);
                    }
                }

                if (bSpeedDetect0 == 0)
                {
                    strOffModules.Append("测速0 ");
                }
            }

            if (m_data.RobotType == (int)RobotType.INFANTRY)
            {
                if(bSpeedDetect1 == 0)
                {
                    strOffModules.Append("测速1");
                }
            }


            // The trailing suffix is added only when something was listed, so a robot with every
            // checked flag nonzero yields an empty text.
            if(strOffModules.Length != 0)
            {
                strOffModules.Append("模块离线");
            }
            textModuleOff.text = strOffModules.ToString();

            // transition text
            if (textModuleOff.text.Length != 0)
            {
                // Both branches need a TransitionalObject on the text's GameObject.
                textModuleOff.gameObject.GetComponent<TransitionalObject>().TriggerTransition();
            }
            else
            {
                textModuleOff.gameObject.GetComponent<TransitionalObject>().Stop();
            }
        }
    }
}
