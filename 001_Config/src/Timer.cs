/*
 * Calls an action periodically from Unity's per-frame Update: Initialize sets the period in whole
 * seconds and the action, Go starts counting from zero, and Stop pauses.
 */
using UnityEngine;
using System;
public class Timer : MonoBehaviour
{
	/// <summary>
	/// 每多少秒执行一次
	/// </summary>
	private int m_time;
	private bool m_flag;
	private float m_deltaTime;
	private Action m_action;
	private void Update()
	{
		if (m_flag)
		{
            m_deltaTime += Time.deltaTime;
			if (m_deltaTime >= m_time)
			{
                if (m_action != null)
                {
                    m_action();
                }
                // Reset to zero, so time beyond the period is not carried over.
                m_deltaTime = 0;
			}
		}
	}

	private void Destroy()
	{
		if (this != null)
		{
			Stop();
		}
	}

	public void Initialize(int time, Action action)
	{
		m_time = time;
        m_action = action;
	}

	public void Go()
	{
		m_flag = true;
        m_deltaTime = 0;
	}

	public void Stop()
	{
		m_flag = false;
	}
}
