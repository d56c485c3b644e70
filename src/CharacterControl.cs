/*
 * Drives the player character in a level: it tracks which cube the player stands on, turns a tap
 * into a move, and plays the click, landing and fade effects. OnLine sets up the animator event
 * hook, PathControl and PathFinding, calls Reset, and then registers OnUpdate with LevelLifeTime;
 * OffLine undoes this. Each update refreshes the standing cube. Then, when input is allowed and no
 * path is running, a short press-and-release counts as a tap and goes to PreFinding. PreFinding
 * finds the tapped cube and either builds a same-platform path itself or returns ReadyContinue so
 * that PathFinding searches across platforms. standingCube, endPos and the clickFx flag carry
 * state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;
using System;
using System.Linq;

public class CharacterControl : MonoBehaviour, IUpdater
{
    public AnimationCurve curve;
    public bool onceGround = false;
    public GlobalConfig.PlayerBehaviour playerBehaviour = GlobalConfig.PlayerBehaviour.Idle;

    public Platform myPla; //角色所在平台
    public Platform to; //目标平台
    /// <summary>
    /// Cube found under the tap by PreFinding; SetEndPos reads its JumpPos.
    /// </summary>
    public Cube myHitCube;

    private IColliderAble curColAbl, lstColAbl;

    public Transform playerTrans;
    public Cube standingCube;
    public Cube lstStandingCube;

    public Vector2 endPos; //目标方块的移动点
    /// <summary>
    /// World position of the latest tap, set by PreFinding and passed to CanNotReach when a tap is
    /// rejected.
    /// </summary>
    public Vector2 hitPos;
    public bool facingRight = true;
    public float moveSpeed = 1;
    /// <summary>
    /// While true, OnUpdate still tracks the standing cube but ignores taps; Reset sets it.
    /// </summary>
    public bool canNotMove = true;
    public float powerX = 3.0f;
    public float powerY = 3.0f;
    [SerializeField]
    public PathControl pathControl;
    [SerializeField]
    public PathFinding pathFinding;

    public Animator _animator;

    /// <summary>
    /// Screen position of the last recorded press, compared with the release to tell a tap from a
    /// drag.
    /// </summary>
    private Vector2 downPos;

    Collider2D playerCol;

    public GameObject landEffect;
    public Vector2 PlayerPos
    {
        get
        {
            return playerTrans.position;
        }
        set
        {
            playerTrans.position = value;
        }
    }

    /// <summary>
    /// SetRealtimeCube compares this value with lstPos to detect that the player has moved to a new
    /// spot.
    /// </summary>
    public Vector2 NormalizingPlayerPos
    {
        get
        {
            return playerTrans.position.IntV3To2();
        }
    }

    public Animator animator
    {
        get
        {
            return _animator;
        }
    }

    public Collider2D PlayerCol
    {
        // Fetched on first use, so the collider is available even before OnLine assigns it.
        get { if (playerCol == null) { playerCol = GetComponent<Collider2D>(); } return playerCol; }
    }

    /// <summary>
    /// SetRealtimeCube does nothing while standingCube is null, so refilling it here restarts cube
    /// tracking.
    /// </summary>
    public void ReCheckStandingCube() {
        if(standingCube == null) {
            standingCube = PathingAss.Instance.GetStandingCube();
        }
    }

    /// <summary>
    /// Order matters: PathControl and PathFinding are built before Reset, which calls into
    /// pathControl, and OnUpdate is only called after AddUpdateCallback.
    /// </summary>
    public void OnLine()
    {
        _animator = transform.Find("Anim").GetComponent<Animator>();
        // The AnimEvent component on the Anim child is created if absent and pointed at this
        // controller.
        var animEvent = _animator.gameObject.AddOrGetComponent<AnimEvent>();
        animEvent.cc = this;
        animEvent.isRecAniEve = true;


        playerTrans = transform;
        pathControl = new PathControl(this);
        pathFinding = new PathFinding(this);
        playerCol = GetComponent<Collider2D>();
        Reset();
        LevelLifeTime.Instance.AddUpdateCallback(this);
    }

    /// <summary>
    /// Stops any running path and unregisters from LevelLifeTime before destroying the object, so
    /// OnUpdate is no longer called for it.
    /// </summary>
    public void OffLine()
    {
        pathControl.ForceDonePathing();
        LevelLifeTime.Instance.RemoveUpdateCallback(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns the character to its level start: path cleared, rotation, scale and facing restored,
    /// input blocked, sprite alpha raised, and position taken from the ConfigurableObject's base
    /// data.
    /// </summary>
    public void Reset()
    {
        pathControl.ForceDonePathing();
        pathControl.ResetInfo();
        // Restoring lstPos to its initial value makes the next SetRealtimeCube compare against
        // that value instead of the pre-reset position, so it re-queries the cube and raises enter
        // and StandingCubeAlter for the start cube.
        lstPos = new Vector2(-1119, -100004);
        transform.eulerAngles = Vector3.zero;
        //相当于scale 和旋转都回到默认状态
        transform.localScale = new Vector3(1, 1, 1);
        facingRight = true;
        canNotMove = true;
        // Raises alpha again after a DoEndInvisible fade.
        var color = playerSR.color;
        color.a = 255;
        playerSR.color = color;

        PlayerPos = GetComponent<ConfigurableObject>().baseData.position;
        playerBehaviour = GlobalConfig.PlayerBehaviour.Idle;
        standingCube = PathingAss.Instance.GetStandingCube();
        lstStandingCube = null;
        SetRealtimeCube();
    }

    /// <summary>
    /// Casts one unit from the player along the current gravity down direction against the cube
    /// mask; myPla is cleared first, so it stays null when no cube lies below.
    /// </summary>
    public Platform GetMyCurPla() {
        myPla = null;
        var dir = LevelLifeTime.Instance.levelCtrl.gravityConvter.CurGravityState.DownDir;
        var cubeHit = Physics2D.Raycast(PlayerPos, dir, 1, GravityConverter.CubeMask);
        if (cubeHit.collider != null)
        {
            myPla = cubeHit.transform.GetComponent<Cube>().onwerPlatform;
        }
        return myPla;
    }

    /// <summary>
    /// Only refreshes myPla through GetMyCurPla; no cube field changes.
    /// </summary>
    public void SetPlayerCurPlaAndCube()
    {
        GetMyCurPla();
    }

    /// <summary>
    /// Last position seen by SetRealtimeCube; the initial value serves only as the first comparison
    /// point.
    /// </summary>
    public Vector2 lstPos = new Vector2(-1119, -100004);

    /// <summary>
    /// When the normalized position has changed, shifts standingCube into lstStandingCube,
    /// re-queries PathingAss, sends leave to the old cube and enter to the new one, and raises
    /// StandingCubeAlter when a cube was found.
    /// </summary>
    public void SetRealtimeCube()
    {
        // While gravity is rotating or no cube is known, lstPos is not updated either, so a move
        // made meanwhile is picked up on the first call after that.
        if (standingCube == null || LevelLifeTime.Instance.levelCtrl.gravityConvter.isRotating) {
            return;
        }
        if (!lstPos.Equals(NormalizingPlayerPos)) {
            lstStandingCube = standingCube;
            standingCube = PathingAss.Instance.GetStandingCube();
            // Leave runs before enter, and both run on every position change, even when the query
            // returns the same cube.
            LeveOrEnter(false, lstStandingCube);
            LeveOrEnter(true, standingCube);
            if (standingCube != null)
            {
                EventManager.Instance.DispatchEvent(EventID.StandingCubeAlter, new object[] { standingCube });
            }
        }
        lstPos = NormalizingPlayerPos;
    }

    /// <summary>
    /// Null cubes and cubes without an IColliderAble component are skipped.
    /// </summary>
    private void LeveOrEnter(bool isEnter, Cube cube) {
        if (cube != null)
        {
            IColliderAble oAble = cube.GetComponent<IColliderAble>();
            if (oAble != null)
            {
                if (isEnter)
                {
                    oAble.OnPlayerEnterCube();
                }
                else
                {
                    oAble.OnPlayerLeaveCube();
                }
            }
        }
    }



    public void OnUpdate()
    {
        // In Balance levels, cube tracking pauses while the balance controller is balancing; the
        // input handling below runs either way.
        if (LevelLifeTime.Instance.levelCtrl.LevelData.LevelType == GlobalConfig.LevelType.Balance)
        {
            if (!LevelLifeTime.Instance.levelCtrl.BalanceCtrl.balancing) {
                SetRealtimeCube();
            }
        }
        else {
            SetRealtimeCube();
        }

        // Taps are ignored while movement is blocked, while the UI camera swallows all events, or
        // while a path is already running.
        if (canNotMove)
        {
            return;
        }

        if (UICamera.ignoreAllEvents) {
            return;
        }
        if (pathControl.isPathing)
        {
            return;
        }
        //-------------------------------点击事件的处理-------------------------------------
        if (Input.GetMouseButtonDown(0))
        {
            // A press that starts on UI is not recorded, so downPos keeps the previous press.
            if (LevelLifeTime.Instance.levelCtrl.folCamera.TouchOnUI())
            {
                return;
            }
            downPos = Input.mousePosition;

        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 pos = Input.mousePosition;
            // Measured in world units: if press and release lie more than 0.1 apart, the gesture
            // counts as a drag and is dropped.
            var fixLenght = Vector2.Distance(CurrMainCamera.mainCamera.ScreenToWorldPoint(pos), CurrMainCamera.mainCamera.ScreenToWorldPoint(downPos));
            if (fixLenght > 0.1f) {
                return;
            }

            AudioManager.Instance.PlayAudion(AudionClipName.Click_New.ToString());
            Vector3 tmpClickPos = CurrMainCamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

            // z is pinned at 1, so click effects spawn at one depth and the comparison below
            // depends only on x and y.
            tmpClickPos.z = 1;
            // clickFx is raised only for a new tap point, and only the invalid effect checks it,
            // so an identical repeated tap can still show the valid effect but not the invalid
            // one.
            if (tmpClickPos != curClickPos)
            {
                curClickPos = tmpClickPos;
                clickFx = true;
            }

            GlobalConfig.PrePathFinding isPre = GlobalConfig.PrePathFinding.Stop;
            // An exception is logged and leaves isPre at Stop, so the tap is dropped.
            try {
                isPre = PreFinding();
            }
            catch (Exception e)
            {
                Debug.LogError("PreFinding 异常的关卡=" + Singleton<LevelMgr>.Instance.curLevel.ID + " || 是编辑关卡吗？" + (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl) + "Exception Stack=" + e);
            }
            if (isPre == GlobalConfig.PrePathFinding.Stop)
            {
                return;
            }
            if (isPre == GlobalConfig.PrePathFinding.SimpleDone)
            {
                return;
            }
            //这时候只有一种情况了
            if (isPre == GlobalConfig.PrePathFinding.ReadyContinue)
            {
                // On success, PlayValidEft clears clickFx and UPDLevel block dragging is turned
                // off, so the invalid effect below plays only when Finding fails for a new tap
                // point.
                if (pathFinding.Finding())
                {
                    PlayValidEft();
                    UPDLevel.instance.canNotDragBlock = true;
                }
                if (clickFx) {
                    clickFx = false;
                    PlayClickEffect(Effect_Level_Common.eff_Common_Click_invalid.ToString());
                }
            }
        }
    }

    private void PlayValidEft() {
        PlayClickEffect(Effect_Level_Common.eff_Common_Click_Effective.ToString());
        clickFx = false;
    }

    /// <summary>
    /// Shows the invalid effect at most once per new tap point, then clears clickFx.
    /// </summary>
    private void PlayInvalidEft() {
        CanNotReach(hitPos);
        if (clickFx)
        {
            clickFx = false;
            PlayClickEffect(Effect_Level_Common.eff_Common_Click_invalid.ToString());
        }
    }

    /// <summary>
    /// Decides what a tap means: Stop when nothing usable is hit, SimpleDone after starting a path
    /// directly when the tapped cube is on the player's platform, and ReadyContinue when it is on
    /// another platform.
    /// </summary>
    private GlobalConfig.PrePathFinding PreFinding() {
        // A missing standingCube is queried once more; if it is still missing, the tap stops.
        if(standingCube == null)
        {
            Debug.LogError("standingCube=NULL. 异常的关卡=" + Singleton<LevelMgr>.Instance.curLevel.ID + " || 是编辑关卡吗？" + (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl) + "重玩了吗?=" + Singleton<LevelMgr>.Instance.isReplay);
            standingCube = PathingAss.Instance.GetStandingCube();
            if (standingCube == null) {
                Debug.LogError("始终找不到脚下的方块! 关卡ID=" + Singleton<LevelMgr>.Instance.curLevel.ID + " || 是编辑关卡吗？" + (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl) + "重玩了吗?=" + Singleton<LevelMgr>.Instance.isReplay);
                return GlobalConfig.PrePathFinding.Stop;
            }
        }
        // jumpInPlace is static on PathFinding; it is cleared for every tap and set again only for
        // a same-platform coin path.
        PathFinding.jumpInPlace = false;
        GlobalConfig.PrePathFinding result = GlobalConfig.PrePathFinding.Stop;
        hitPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 dir = LevelLifeTime.Instance.levelCtrl.gravityConvter.CurGravityState.DownDir;
        // Short probe at the snapped tap point with mask 2048 that sets isCoin.
        var hitCoin = Physics2D.Raycast(hitPos.IntV2(), dir, 0.1f, 2048);
        bool isCoin = false;
        if (hitCoin.collider != null) {
            isCoin = true;
        }
        // A coin tap searches further for a supporting cube: with powerY at 3, the ray is 4 units
        // long instead of 2.
        float length = 2;
        if (isCoin)
        {
            length = powerY + 1;
        }
        var cubeHit = Physics2D.Raycast(hitPos.IntV2(), dir, length, GravityConverter.CubeMask);
        if (cubeHit.collider == null)
        {
            PlayInvalidEft();
            return GlobalConfig.PrePathFinding.Stop;
        }
        myHitCube = cubeHit.transform.GetComponent<Cube>();
        IBlock clickCube = cubeHit.transform.GetComponent<IBlock>();
        // OnClick reaches the tapped block only when the tap is not a coin tap.
        if (clickCube != null && !isCoin) {
            clickCube.OnClick();
        }
        // Tapping the cube the player already stands on does nothing and shows no effect, unless
        // the tap hit a coin.
        if (myHitCube.Equals(standingCube) && !isCoin)
        {
            return GlobalConfig.PrePathFinding.Stop;
        }
        if (myHitCube.ignoreRaycast) {
            PlayInvalidEft();
            return GlobalConfig.PrePathFinding.Stop;
        }
        myPla = standingCube.onwerPlatform;
        to = myHitCube.onwerPlatform;

        if(myPla == null)
        {
            Debug.LogWarning("不处于任何平台..");
            PlayInvalidEft();
            return GlobalConfig.PrePathFinding.Stop;
        }
        //设置方块的EndPos;
        SetEndPos();
        if (myPla.Equals(to))
        {
            pathFinding.tmpAblePath.Clear();
            if (isCoin)
            {
                if (!standingCube.Equals(myHitCube))
                {
                    // For a coin away from the player's own cube, the path is jump point, coin,
                    // endPos; over the own cube it is coin, endPos; with no coin it is endPos
                    // alone.
                    var pos = LevelLifeTime.Instance.levelCtrl.gravityConvter.CurGravityState.GetSituJumpPoi(hitPos.IntV2(), PlayerPos, endPos);
                    pathFinding.tmpAblePath.Add(pos);
                    Debug.Log("吃金币...");
                }
                pathFinding.tmpAblePath.Add(hitPos.IntV2());
                PathFinding.jumpInPlace = true;
            }

            pathFinding.tmpAblePath.Add(endPos);

            pathControl.InitPathInfo(pathFinding.tmpAblePath);
            pathControl.PathMove();
            PlayValidEft();
            result = GlobalConfig.PrePathFinding.SimpleDone;
        }
        else
        {
            result = GlobalConfig.PrePathFinding.ReadyContinue;
        }
        return result;
    }

    Vector3 curClickPos;
    Transform lstClickFx;

    /// <summary>
    /// 将点击特效移动到固定位置...
    /// </summary>
    private void MoveClickFxToEndPos() {
        // _time restarts at 0 and any earlier glide timer is removed, so only one DoMove timer
        // moves lstClickFx.
        _time = 0;
        if (_moveTimer != null)
        {
            TimerManager.Instance.RemoveTimer(_moveTimer);
        }
        _moveTimer = new Timer(1, DoMove, Timer.TimerType.Suspendable, 10);
        TimerManager.Instance.AddTimer(_moveTimer);
    }

    /// <summary>
    /// Each call adds 0.1 to _time and lerps lstClickFx toward endPos; Vector3.Lerp clamps t, so
    /// once _time reaches about 1 after ten calls the effect sits on endPos.
    /// </summary>
    private void DoMove() {
        _time += 0.1f;
        if (lstClickFx != null) {
            lstClickFx.position = Vector3.Lerp(lstClickFx.position, endPos, _time);
        }
        if (_time >= 1 && !pathControl.isPathing) {
            return;
        }
     }

    float _time;
    Timer _moveTimer;

    public SpriteRenderer playerSR;

    private void PlayClickEffect(string name) {
        // Acquired from the pool through a callback; ClickEffectLoadComplete places it at
        // curClickPos as it stands at that moment.
        ObjectPoolManager.Instance.Acquire(name, ClickEffectLoadComplete);
    }

    /// <summary>
    /// 点击特效加载完成
    /// </summary>
    /// <param name="obj"></param>
    private void ClickEffectLoadComplete(IPoolObject obj) {
        var fx = (StandFx)obj;
        this.lstClickFx = fx.myTran;
        fx.PlayFx(curClickPos);
        // Of the two click effects, only the valid one's name ends in Effective, so only it glides
        // toward endPos after playing.
        if (obj.poolObjName.EndsWith("Effective"))
        {
            MoveClickFxToEndPos();
        }
    }

    /// <summary>
    /// Set when a tap lands on a new point; cleared once an effect has been chosen for that tap.
    /// </summary>
    bool clickFx;

    /// <summary>
    /// /取消路径的决算
    /// </summary>
    /// <param name="pos"></param>
    public void CanNotReach(Vector3 pos) {
    }

    /// <summary>
    /// 把目标方块的跳跃点设置为终点
    /// </summary>
    private void SetEndPos() {
        endPos = myHitCube.JumpPos;
    }

    /// <summary>
    /// Compares the current and target coordinates; equal values leave facing unchanged.
    /// </summary>
    public void SetOrientation(float slf, float tar)
    {
        if (tar > slf)
        {
            SetOrientation(true);
        }
        else if (tar < slf)
        {
            SetOrientation(false);
        }
    }

    /// <summary>
    /// Pauses the path and plays the turn animation only when the requested side differs from
    /// facingRight; facingRight itself changes in TurnBack, not here.
    /// </summary>
    private void SetOrientation(bool isToRight) {
        if (isToRight)
        {
            if (!facingRight)
            {
                pathControl.PauseMove();
                _animator.Play("TurnLeft");
            }
        }
        else {

            if (facingRight)
            {
                pathControl.PauseMove();
                _animator.Play("TurnLeft");
            }
        }
    }

    /// <summary>
    /// Resumes the path through PathControl and passes playLstAnim on unchanged.
    /// </summary>
    public void RecoverMove(bool playLstAnim = true) {
        pathControl.PlayMove(playLstAnim);
    }

    public void PlayLstAnim() {
        animator.Play(pathControl.lstAnimName);
    }

    /// <summary>
    /// Flipping localScale.x mirrors the object together with its children; facingRight and the
    /// sign of the scale change together.
    /// </summary>
    public void TurnBack()
    {
        facingRight = !facingRight;
        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    [ContextMenu("pauseMove")]
    public void PauseMove() {
        pathControl.PauseMove();
    }

    void Flip() {
    }

    public void PlayLandEffect() {
        // The dust effect is chosen by level type, so each LevelType name needs a matching
        // eff_Dust_ pool entry.
        ObjectPoolManager.Instance.Acquire("eff_Dust_" + LevelLifeTime.Instance.levelCtrl.LevelData.LevelType.ToString(), LandEffectLoadComplete);
    }

    /// <summary>
    /// 落地面粉尘
    /// </summary>
    /// <param name="obj"></param>
    private void LandEffectLoadComplete(IPoolObject obj) {
        var fx = (StandFx)obj;
        // Placed 0.4 units below the player along the level Player's up axis and given its
        // rotation, so it lines up with the current gravity.
        fx.PlayFx(transform.position + LevelLifeTime.Instance.levelCtrl.Player.transform.up * - 0.4f);
        fx.transform.eulerAngles = LevelLifeTime.Instance.levelCtrl.Player.transform.eulerAngles;
    }

    /// <summary>
    /// 最后一个方块结束的时候消失
    /// </summary>
    public void DoEndInvisible()
    {
        // Each call adds a new TweenAlpha that fades the sprite from 1 to 0 over a duration of 1.
        var fadeT = playerSR.gameObject.AddComponent<TweenAlpha>();
        fadeT.from = 1;
        fadeT.to = 0;
        fadeT.duration = 1;
        fadeT.PlayForward();
    }
}
