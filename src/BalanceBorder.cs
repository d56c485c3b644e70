/*
 * Shows a border marker above or below the camera, depending on UP. It tweens the marker in from a
 * fifth farther out, then keeps it and a vernier near the camera edge every frame until Stop.
 * SetOffSet must be called before Begin, because Begin reads X and Y. Begin also lets the level's
 * follow camera start moving.
 */
using UnityEngine;

public class BalanceBorder : MonoBehaviour {
    public TweenPosition tweenP;
    public GameObject lineObj;
    public Transform vernier;

    public bool UP;//上还是下

    private bool begin;

    private float X;
    private float Y;

    private Transform camaretTran;

    private Camera _mainCamera;


    private float size;

    private void Start()
    {
        _mainCamera = CurrMainCamera.mainCamera;
    }

    public void SetOffSet(float x, float y)
    {
        X = x;
        Y = y;
    }

    public void Begin(Transform camaretTran)
    {
        this.camaretTran = camaretTran;

       

        // For example, Y = 5 starts the border 6 units above the camera, and the tween then brings
        // it in to a local height of 5.
        transform.position = new Vector3(X, camaretTran.position.y + Y + Y / 5, 0);

        tweenP.from = new Vector3(transform.localPosition.x, Y + Y / 5, 10.1f);
        tweenP.to = new Vector3(transform.localPosition.x, Y, 10.1f);
        gameObject.SetActive(true);
        tweenP.ResetToBeginning();
        tweenP.PlayForward();
        StartFollowing();

        
    }

    public void Stop()
    {
        begin = false;
    }

    void StartFollowing()
    {
        begin = true;
        if (LevelLifeTime.Instance == null)
            return;
        LevelLifeTime.Instance.levelCtrl.folCamera.canNotMove = false;  
        LevelLifeTime.Instance.levelCtrl.folCamera.isStart = true;   
    }

    void Update()
    {
        if (!begin)
            return;
        Vector3 pos = new Vector3(X, transform.position.y, 0);
        if (size != _mainCamera.orthographicSize)
        {
            if (UP)
            {
                // The border sits 5% inside the camera edge. With orthographicSize 10 and Y 3,
                // pos.y = camera y + 3 + (9.5 - 3) = camera y + 9.5, so Y cancels out.
                pos.y = camaretTran.position.y + Y + (_mainCamera.orthographicSize - _mainCamera.orthographicSize * 0.05f - Y);
            }
            else
            {
                pos.y = camaretTran.position.y - Y - (_mainCamera.orthographicSize - _mainCamera.orthographicSize * 0.05f - Y);
            }
            transform.position = new Vector3(transform.position.x, pos.y, 0);
            // Scale follows zoom: orthographicSize 5 gives scale 1, and 10 gives scale 2.
            transform.localScale = Vector3.one * _mainCamera.orthographicSize / 5;
        }
        if (UP)
        {
            // The vernier sits 0.1 units beyond pos, away from the camera.
            vernier.position = pos + Vector3.up * 0.1f;
        }
        else
        {
            vernier.position = pos - Vector3.up * 0.1f;
        }
    }
}
