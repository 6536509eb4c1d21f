/*
 * Flickers a set of 2D lights by picking one random value between the minimum and maximum each
 * frame and writing it into the alpha of every light's color, keeping the RGB channels unchanged.
 */
using System.Collections.Generic;
using FunkyCode;
using UnityEngine;

public class DroneLightController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private List<Light2D> m_Lights = new List<Light2D>();

    [Header("Light Settings")]
    [SerializeField] private float m_LightMin;
    [SerializeField] private float m_LightMax;

    private void Update()
    {
        SetLight(Random.Range(m_LightMin, m_LightMax));
    }

    private void SetLight(float _value)
    {
        for (int i = 0; i < m_Lights.Count; i++)
        {
            Color color = m_Lights[i].color;
            color.a = _value;
            m_Lights[i].color = color;
        }
        
    }
}
