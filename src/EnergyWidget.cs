/*
 * Fills an image by DataManager.Energy over a fixed maximum of 60, writing only when the value
 * changes; energy 30 gives a fill of 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyWidget : UnityEngine.MonoBehaviour
{
    private float m_energy;

    private DataManager m_data;

    public Image imgslider;

    private const float MaxEnergy = 60;

    // Use this for initialization
    private void Start()
    {
        m_energy = 0;

        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_energy != m_data.Energy)
        {
            m_energy = m_data.Energy;
            imgslider.fillAmount = m_energy / MaxEnergy;
        }
    }
}
