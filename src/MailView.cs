/*
 * Builds the mail list on Start by cloning the item template once per mail under the grid, filling
 * its title and content labels, and then repositioning the grid.
 */
using UnityEngine;
using Utility;

public class MailView : MonoBehaviour
{

    public MailItem item;
    public UIGrid itemParent;
    // Use this for initialization
    void Start()
    {
        InitMailView();
    }

    void InitMailView()
    {
        foreach (var mail in PlayerMgr.Instance.MailMgr.mailList)
        {
            GameObject mailItem = GameObject.Instantiate(item.gameObject);
            mailItem.transform.SetParent(itemParent.transform);
            // Scale is reset after parenting because SetParent keeps the world transform by
            // default, which would leave the clone's local scale adjusted.
            mailItem.transform.localScale = Vector3.one;

            MailItem mailScripts = mailItem.GetComponent<MailItem>();
            mailScripts.title.text = mail.title;
            mailScripts.content.text = mail.content;
        }
        itemParent.Reposition();
    }
}
