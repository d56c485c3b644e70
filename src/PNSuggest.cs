using UnityEngine;

/// <summary>
/// The hint suggestion panel of the level screen; these scripts only keep it (UPDLevel.pNSuggest).
/// </summary>
public class PNSuggest : MonoBehaviour
{
}
