using UnityEngine;

/// <summary>
/// Story node label: Set shows the description text and moves the label to des_pos, keeping its z
/// position.
/// </summary>
public class UIBallStoryNode : MonoBehaviour {
    UIReference m_uiR;
    UILabel m_lb;

    void Awake()
    {
        m_uiR = transform.GetComponent<UIReference>();
        m_lb = m_uiR.ObjectList[1].GetComponent<UILabel>();
    }

	public void Set(string tex_name,string description,Vector2 des_pos)
	{
		m_lb.text = description;
		Vector3 p = m_lb.transform.localPosition;
			p.x = des_pos.x;
			p.y = des_pos.y;
		Debuger.Log (p);
			m_lb.transform.localPosition = p;
	}
}
