/*
 * Each frame, hides the child named Model while the player is more than 120 units away and shows
 * it again once the player is closer.
 */
using UnityEngine;

public class PropItem : MonoBehaviour
{
    GameObject m_model;

    void Start()
    {
        m_model = transform.Find("Model").gameObject;
    }

    void Update()
    {
        if (Vector3.Distance(GameController.GetInstance().Player.transform.position, m_model.transform.position) > 120)
        {
            m_model.SetActive(false);
        }
        else
        {
            m_model.SetActive(true);
        }
    }
}
