using UnityEngine;

/// <summary>
/// One mail row. MailView fills both labels.
/// </summary>
public class MailItem : MonoBehaviour
{

    public UILabel title;
    public UILabel content;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
