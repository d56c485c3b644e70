using UnityEngine;

/// <summary>
/// The camera the level is seen and tapped through.
/// </summary>
public static class CurrMainCamera
{
    public static Camera mainCamera;
}

/// <summary>
/// The level's camera: centred on the level, it follows the character up and down once it moves
/// further than Offset from the centre, while started and not held.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public Camera mainCamera;
    public float Offset = 2;
    public bool canNotMove = true;
    public bool isStart;
    public Transform target;

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
        CurrMainCamera.mainCamera = mainCamera;
    }

    /// <summary>
    /// Centres the camera on the level and sizes it to show all of it.
    /// </summary>
    public void Init(LevelData data, Transform player)
    {
        target = player;
        transform.position = new Vector3((data.Line - 1) / 2f, data.Row / 2, -10f);
        mainCamera.orthographic = true;
        mainCamera.orthographicSize = Mathf.Max(data.Row / 2f + 1f, (data.Line / 2f + 1f) / mainCamera.aspect);
    }

    /// <summary>
    /// Whether the pointer is over the interface rather than the level.
    /// </summary>
    public bool TouchOnUI()
    {
        return UICamera.hoveredObject != null;
    }

    void LateUpdate()
    {
        if (!isStart || canNotMove)
        {
            return;
        }
        Vector3 pos = transform.position;
        float dy = target.position.y - pos.y;
        if (Mathf.Abs(dy) > Offset)
        {
            pos.y += dy - Mathf.Sign(dy) * Offset;
            transform.position = pos;
        }
    }
}
