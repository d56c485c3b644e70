using UnityEngine;

/// <summary>
/// Puts the festival socks on the complete panel, one per spot.
/// </summary>
public class FestivalSpawn : MonoBehaviour
{
    public Socks sockPrefab;    // inactive template inside the panel
    public Vector3[] sockPos;
    public int[] sockCoin;

    public void ShowSocks()
    {
        Socks.isHit = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child != sockPrefab.transform)
            {
                Destroy(child.gameObject);
            }
        }
        for (int i = 0; i < sockPos.Length; i++)
        {
            Socks sock = Instantiate(sockPrefab, transform);
            sock.transform.localPosition = sockPos[i];
            sock.coin = sockCoin[i];
            sock.gameObject.SetActive(true);
        }
    }
}
