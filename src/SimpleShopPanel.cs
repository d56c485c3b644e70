/*
 * Opens the shop popup through UIManager, and its open callback fills the grid for one tab. That
 * callback keeps the ShopConfig rows whose page equals the tab's value, sorts them by roder, and
 * clones one row per entry from the inactive prefab under the grid. The fill ends with the open
 * fade. Closing fades out first and destroys the panel only once that fade has finished.
 */
using System.Collections.Generic;
using Excel2Json;
using UnityEngine;
using Utility;

/// <summary>
/// The small shop popup: the shop table's rows of one page, each bought with a click.
/// </summary>
public class SimpleShopPanel : UIPanelDecorator
{
    /// <summary>
    /// Values are the shop table's page numbers.
    /// </summary>
    public enum Tab
    {
        CoinTab = (int)GlobalConfig.ShopPageType.Coin,
        ItemTab = (int)GlobalConfig.ShopPageType.Itme,
    }

    public UIGrid grid;
    public SimpleShopItem itemPrefab;   // inactive row template
    public Transform twObj;

    public static void OpenSimpleShop(Tab tab)
    {
        SingletonMonoBehaviour<UIManager>.Instance.OpenPanelFromBundle("SimpleShopPanel", PanelOpenType.PopUp, false, (UIPanelDecorator upd) =>
        {
            ((SimpleShopPanel)upd).ShowTab(tab);
        });
    }

    void ShowTab(Tab tab)
    {
        List<ShopConfig> rows = new List<ShopConfig>();
        GlobalHelper.ConvertConfigDictionary(Singleton<ConfigDataManager>.Instance.GetConfigTable<ShopConfig>(), rows);
        // Each Tab value equals a page number, so casting the tab compares it directly with
        // row.page.
        rows.RemoveAll((ShopConfig row) => row.page != (int)tab);
        rows.Sort((ShopConfig a, ShopConfig b) => a.roder.CompareTo(b.roder));
        foreach (ShopConfig row in rows)
        {
            SimpleShopItem item = Instantiate(itemPrefab, grid.transform);
            // The template is inactive, so each clone has to be switched on before it shows.
            item.gameObject.SetActive(true);
            item.SetInfo(row);
        }
        // Repositioning once, after every row is added, lays out the whole grid in one pass.
        grid.Reposition();
        // Passing true blocks NGUI input until the fade-in ends, so rows can't be clicked
        // mid-fade.
        Singleton<TweenerTools>.Instance.OpenTween(() => { }, twObj, true);
    }

    public void OnClickClose()
    {
        Singleton<TweenerTools>.Instance.CloseTween(() =>
        {
            SingletonMonoBehaviour<UIManager>.Instance.HidePanel(this, PanelHideType.Destroy);
        }, twObj);
    }
}
