/*
 * Drives the player ball. It moves forward on z, is steered sideways by a one-finger drag, and is
 * scored and styled by what it touches. OnReady loads the selected ball mesh and fly effect and
 * assigns mPlayerData. OnGame resets state and starts forward motion and assigns GameUI.
 * UpdateGame is then needed each frame for velocity, steering, camera and score. Trigger callbacks
 * dispatch on layer to plate, curve, booster, trampoline, finish and gold handlers. These share
 * the ground, speed, trampoline, flyTimeScores and jumpFlag state with FixedUpdate, which raycasts
 * along the flight path to snap the ball onto floors.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PlayerCtl : GameNode
{
    /// <summary>
    /// Layer numbers are compared with the layer of the touched object. BlockFloorLayer is also
    /// shifted into the raycast mask in OnCreate.
    /// </summary>
    const int BlockFloorLayer = 9;
    const int CurveFloorLayer = 19;
    const int BoosterLayer = 10;
    const int TrampolineLayer = 11;
    const int BlockLayer = 12;
    const int CurveBlockLayer = 20;
    const int FinishLayer = 23;
    const int GoldLayer = 24;

	/// <summary>
	/// CamNode receives the field-of-view tweens. CamPos is fed the ball position plus a lateral
	/// factor of x / border, which lies in -1..1 while steering is clamped.
	/// </summary>
	public GameNode CamNode;
	public FollowCam CamPos;
	
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	public float sumSpeed;
	
	public float minRotationFactor;
	public float rotationDecreaseFactor;	
	public float speedDecreaseFactor;	

	public float speedStart;
	public float speedMin;
	
	public float FlyScoresX1;
    public float FlyScoresY1;
    public float FlyScoresY2;
    public GameObject EffectRoot1;
    public GameObject EffectRoot2;
    public GameObject EffectRoot3;


	/// <summary>
	/// Forward base speed on z. A landing sets it to the plate's speed, boosters add 20, and a
	/// trampoline adds 10 while boost is set. In the air it decays toward speedMin.
	/// </summary>
	protected float speed;
	/// <summary>
	/// Degrees the mesh spins per frame. On ground it is z velocity / 2, and in the air it decays
	/// down to minRotationFactor.
	/// </summary>
	protected float rotation;
	
	/// <summary>
	/// Blend weight for the extra forward push, used as Mathf.Lerp(0, 80, trampoline). Lerp clamps
	/// t to 0..1, so a value of 2 gives the full +80 until it has decayed below 1. At 0.01 per 1/60
	/// s that holds for about 1.67 s, then fades over another 1.67 s.
	/// </summary>
	protected float trampoline;
	
	/// <summary>
	/// True while resting on a plate. It selects rotation update versus speed decay in UpdateGame
	/// and turns off the landing raycast in FixedUpdate.
	/// </summary>
	protected bool ground;
	/// <summary>
	/// Set by a booster and cleared on landing. A trampoline hit while it is set gets +10 speed
	/// first.
	/// </summary>
	protected bool boost;
	
	private bool hasEnd = false;
	private bool hasBurn;
    /// <summary>
    /// Air timer. StopFlyEffect sets it to -1 (stopped), leaving ground sets it to 1, and Update
    /// adds real time. Above 2, i.e. after about one second airborne, the fly effect plays.
    /// </summary>
    private float flyTime = 0;
    private bool hasCreate;
    PlayerDataManager mPlayerData;
    BoardLineManager mLineManager;
    public BoardLineManager LineManager {
        get {
            if (mLineManager == null) {
                mLineManager = SingletonUnity<BoardLineManager>.Instance;
            }
            return mLineManager;
        }
    }
    /// <summary>
    /// Air score counter. -1 means not counting. A trampoline sets it to 0, UpdateGame adds 1 per
    /// call, and the next plate landing pays it out and resets it to -1.
    /// </summary>
    int flyTimeScores = -1;

    public Transform MeshRoot;
    public GameObject MeshObj;
    public Transform EffectRoot;
    public float JumpBlockSpeed;
    public float JumpBlockGravity;
    public Material[] BlockMats;
    public Material[] BlockBrightMats;
    public Material BoosterMat;
    public Material TrampolineMat;
    public Material StarMat;
    public Material CenterObjMat;
    public Material BallMat;
    int mComboCount;
    /// <summary>
    /// Points per combo step, indexed by mComboCount. Entries past the end reuse the last one.
    /// </summary>
    List<int> mComboScoresList;
    /// <summary>
    /// Divisor in the trampoline launch: vertical gain is speed squared divided by this.
    /// </summary>
    float mTrampoLineVRate;

    public float border;
    
    /// <summary>
    /// Screen pixels per world unit for steering. For example, a config value of 2 on a
    /// 960-pixel-wide screen gives 4, so a 200-pixel drag moves the target 50 units before the
    /// border clamp.
    /// </summary>
    public float scale = 2;
    /// <summary>
    /// Time of the last combo evaluation. Centered landings count at most once per 0.5 s.
    /// </summary>
    float groundTimeCount = 0;
    /// <summary>
    /// When set, the next floor snap in FixedUpdate keeps the current velocity instead of pinning y
    /// to the floor speed, so a bounce just launched is not cancelled. Each snap clears it.
    /// </summary>
    bool jumpFlag;
    /// <summary>
    /// Start time of the last camera FOV tween. Landings within 0.25 s of it do not fast-forward
    /// the tween.
    /// </summary>
    float hitTime = 0;
    Color mBallColor;
    ShopData preShopData;

    public GameRootLogic GameUI;

    /// <summary>
    /// Steering anchor: ball x minus the finger's offset from screen center when the touch began.
    /// Adding the current offset gives the target x.
    /// </summary>
    float position;
    float current;
    float start;
    /// <summary>
    /// Signed remaining distance: ball x minus target. Negative means the target is to the right,
    /// and it moves toward 0 by step each frame.
    /// </summary>
    float destination;
    float step;
    bool direction;
    /// <summary>
    /// True while the ball is gliding toward the last drag target.
    /// </summary>
    bool state;
    float trampolineRate;
    /// <summary>
    /// Steering divisor. Larger values make each frame's step smaller.
    /// </summary>
    public float factor;

    /// <summary>
    /// Filled by the landing raycast and read again in the next FixedUpdate when mIsOnFloor is set.
    /// </summary>
    RaycastHit hitInfo;
    int floorLayer;
    /// <summary>
    /// Predicted contact from this step's raycast. It is consumed, and the ball snapped, at the
    /// start of the next FixedUpdate.
    /// </summary>
    bool mIsOnFloor;
    float yPos;
    /// <summary>
    /// Which of the two side rays hit. The snap adds back ±0.5 on x to undo that ray's offset.
    /// </summary>
    bool isLeft;
    float timeCount;
    /// <summary>
    /// Position at the last stuck check, compared every 0.1 s of fixed time.
    /// </summary>
    Vector3 prePos;
    float blockTimeCount;

	protected override void Awake()
    {
        base.Awake();
        // With no previous selection, the first OnReady skips the change comparison and only loads
        // what is missing.
        preShopData = null;
    }
    protected override void OnCreate()
    {
        base.OnCreate();
        hasCreate = true;
        hasEnd = false;
        flyTime = 0;
        gameObject.rigidbody.isKinematic = false;
		
        ground = false;
        boost = true;
		
        hasBurn = false;
        trampoline = 0;
        rotation = 0;
        speed = 0;
        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.identity;
        // The landing raycast only tests this single layer.
        floorLayer = 1 << BlockFloorLayer;

        ConfigItem config = SingletonUnity<ConfigItem>.Instance;
        border = config.PlayerMoveBorder;
        mComboScoresList = config.ComboScoresList;
        factor = config.PlayerCtlFactor;
        // Steering scale grows with screen width, using 480 pixels as the unit width.
        scale = config.PlayerCtlScale * Screen.width * 1.0f/ 480;
        rotationDecreaseFactor = config.PlayerRotationDecreaseFactor;
        speedDecreaseFactor = config.PlayerSpeedDecreaseFactor;
        minRotationFactor = config.PlayerMinRotation;
        speedMin = config.PlayerSpeedMin;
        FlyScoresX1 = config.PlayerFlyScoresX1;
        FlyScoresY1 = config.PlayerFlyScoresY1;
        FlyScoresY2 = config.PlayerFlyScoresY2;
        mTrampoLineVRate = config.TrampoLineVRate;
        StopFlyEffect();

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    protected void OnTriggerEnterWithPlate(Collider collider, BoardLine plate)
    {
        if (flyTimeScores > 0) {
            if (Mathf.Abs(transform.position.x - plate.transform.position.x) < FlyScoresX1) {
                mPlayerData.Scores += Mathf.FloorToInt(flyTimeScores * FlyScoresY1);
            } else if (Mathf.Abs(transform.position.x - plate.transform.position.x) > 2.9f) {
                mPlayerData.Scores += Mathf.FloorToInt(flyTimeScores * FlyScoresY2);
                GameUI.ShowTip(TIP_TYPE.LUCKY, Mathf.FloorToInt(flyTimeScores * FlyScoresY2));
            } else {
                mPlayerData.Scores += flyTimeScores;
            }
        }
        // The 0.5 s gate keeps repeated trigger entries on one landing from counting the combo
        // twice.
        if (Time.time - groundTimeCount > 0.5f) {
            groundTimeCount = Time.time;
            if (Mathf.Abs(transform.position.x - plate.transform.position.x) < FlyScoresX1) {
                LineManager.EnableCenterObj(plate.CurIndex);
                AddCombo();
                LineManager.PlayCenterEffect(plate.CurIndex, mComboCount);
            } else {
                LineManager.DisableCenterObj();
                ClearCombo();
            }
        }
        flyTimeScores = -1;
        // Past 2.9 units from the plate center on either side counts as an edge hit. The ball is
        // kicked up with y velocity 10 and stays airborne, and jumpFlag keeps the next snap from
        // cancelling the kick.
        if (transform.position.x < plate.transform.position.x - 2.9f || transform.position.x > plate.transform.position.x + 2.9f ) {
            GameNode_Physics.SetVelocityY(this, 10);
            OnGround(false);
            jumpFlag = true;
        } else {
            OnGround(true);
        }
        speed = plate.Speed;
        LineManager.StopMoveLine(plate.CurIndex);
    }
    private void AddCombo() {
        // Picks the reward for the current step, capped at the list's last entry. With [10, 20,
        // 30] and mComboCount 5 it gives 30. An empty list throws here.
        int totalScores = mComboCount >= mComboScoresList.Count ? mComboScoresList[mComboScoresList.Count - 1] : mComboScoresList[mComboCount];
        mPlayerData.Scores += totalScores;
        GameUI.FlashAddScores(totalScores);
        // The count is incremented before choosing effects, so the first centered landing plays
        // level 1 and the third and later play level 3.
        mComboCount++;
        if (mComboCount == 1) {
            SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(101);
            ShowComboEffect1();
            Platform.vibrate(0);
        } else if (mComboCount == 2) {
            SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(102);
            ShowComboEffect2();
            Platform.vibrate(0);
        } else if (mComboCount >= 3) {
            SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(103);
            ShowComboEffect3();
            Platform.vibrate(0);
        }
        GameUI.ShowTip(TIP_TYPE.PERFECT, totalScores, mComboCount);
    }
    private void ClearCombo() {
        mComboCount = 0;
        CloseComboEffect();
    }

    /// <summary>
    /// Leaving a plate marks the ball airborne, which starts the fly timer and re-arms the hit
    /// effect, and restores the plate's color.
    /// </summary>
    protected void OnTriggerExitWithPlate(Collider collider, BoardLine plate)
    {
        OnGround(false);
        LineManager.ReturnColor(plate.CurIndex);
        
    }

    protected void OnTriggerEnterWithCurvePlate(Collider collider, CurveLine plate)
    {
        if (flyTimeScores > 0) {
            mPlayerData.Scores += flyTimeScores;
        }
        flyTimeScores = -1;
        OnGround(true);
        if(plate.LineType == 2)
        {
            trampoline = 2;
        } else if (plate.LineType == 3) {
            // Launch: upward JumpBlockSpeed and z velocity 10. Global gravity is swapped to
            // JumpBlockGravity for -JumpBlockSpeed / JumpBlockGravity seconds, which is the rise
            // time to the apex. For example, 30 and -60 give 0.5 s. Only the old y is restored,
            // with x and z set to 0, and the swap affects every rigidbody.
            GameNode_Physics.SetVelocity(this, 0, JumpBlockSpeed, 10);
            float preGravity = Physics.gravity.y;
            Physics.gravity = new Vector3(0, JumpBlockGravity, 0);
            float timer = - JumpBlockSpeed / JumpBlockGravity;
            vp_Timer.In(timer, delegate(){
                Physics.gravity = new Vector3(0, preGravity, 0);
            });
            OnGround(false);
            jumpFlag = true;
        }
        speed = plate.Speed;
        LineManager.StopMoveLine(plate.CurIndex);
    }

    protected void OnTriggerExitWithCurvePlate(Collider collider, CurveLine plate)
    {
        OnGround(false);
        LineManager.ReturnColor(plate.CurIndex);

        // Leaving a type 2 curve throws the ball up at 20 and keeps a partial forward push of 1.5.
        if (plate.LineType == 2) {
            trampoline = 1.5f;
            GameNode_Physics.SetVelocity(this, 0, 20, GameNode_Physics.GetVelocityZ(this));
        }
    }
    public void OnTriggerEnterWithFinishPlate(FinishLine line)
    {
        // The state check makes this run once. Once the state is WIN, further finish triggers do
        // nothing.
        if (SceneManager.Instance.CurGameState == GAME_STATE.GAME) {
            SceneManager.Instance.ChangeState(GAME_STATE.WIN);
            mPlayerData.AddTempTaskVal(5, 1);
            // Motion is stopped and the rigidbody made kinematic, which also makes FixedUpdate
            // return early.
            rigidbody.velocity = Vector3.zero;
            rigidbody.isKinematic = true;

            CamPos.UpdatePos(transform.position, transform.position.x / border);
            Transform target = line.TargetPos;
            line.ShowEndEffect(transform.position);
            
            gameObject.SetActive(false);

            // BallMat is the mesh's shared material, so the fade to alpha 0 changes every renderer
            // using it. OnLose and CloseComboEffect restore alpha 1.
            BallMat.DOColor(new Color(mBallColor.r, mBallColor.g, mBallColor.b, 0), 1.2f);

            SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-180f);
            SingletonUnity<BoardLineManager>.Instance.ClearBlock();
        }	
    }
    public void OnTriggerEnterWithGold(GoldItem item) {
        item.PlayEffect();
        mPlayerData.Gold += 1;
        SingletonUnity<GameRootLogic>.Instance.UpdateGold();
        SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(104);
        SingletonUnity<FlyCoinLogic>.Instance.Show(item.transform.position);
        
    }
    protected void OnTriggerEnterWithTrampoline(Collider collider, TrampolineBlock trampoline)
    {     
		OnGround(false);   
		if (boost)
		{
			speed += 10;
		}
        GameNode_Physics.SetVelocity(this, 0, Mathf.Max(GameNode_Physics.GetVelocityY(this) + speed * speed / mTrampoLineVRate, -10), GameNode_Physics.GetVelocityZ(this));
        this.trampoline = 1;       
		speed = 0;

        // A running booster zoom is left alone. In that case hitTime is not updated either.
        if (CamNode.GetTween("animation.boost") == null)
        {
            hitTime = Time.time;
            CamNode.Sequence(
                Tweener_Camera.Field(CamNode, 0.3f, 80).SetEase(Ease.InSine),
                Tweener_Camera.Field(CamNode, 2f, 60).SetEase(Ease.InOutSine),
                Tweener_Tool.Name(CamNode, "animation.trampoline")
            );
        }
		
		// Starts counting air score, which is paid out on the next landing.
		flyTimeScores = 0;
        mPlayerData.AddTempTaskVal(0, 1);
        SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(106);
    }

    protected void OnTriggerEnterWithBoost(Collider collider, BoosterBlock boost)
    {
        // Unlike the trampoline, the booster stops every camera tween, including a trampoline
        // zoom, and restarts with a wider 90° zoom that eases back to 60 over 5 s.
        speed += 20;       
		this.boost = true;       

        CamNode.StopTweens();

        hitTime = Time.time;
        CamNode.Sequence(
            Tweener_Camera.Field(CamNode, 0.3f, 90).SetEase(Ease.InSine),
            Tweener_Camera.Field(CamNode, 5f, 60).SetEase(Ease.InOutSine),
            Tweener_Tool.Name(CamNode, "animation.boost")
    );
        mPlayerData.AddTempTaskVal(2, 1);
        SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(105);

    }

    protected virtual void OnGround(bool ground)
    {
        this.ground = ground;
       
        StopFlyEffect();
		
        if (this.ground)
        {
			boost = false;
            
            // On landing at least 0.25 s after a zoom started, remaining zoom tweens run at 10×
            // speed so the camera settles quickly.
            if (Time.time - hitTime > 0.25f)
            {
                if (CamNode.GetTween("animation.boost") != null)
                {
                    CamNode.GetTween("animation.boost").timeScale = 10;
                }
                if (CamNode.GetTween("animation.trampoline") != null)
                {
                    CamNode.GetTween("animation.trampoline").timeScale = 10;
                }
            }
        }
        else
        {
            flyTime = 1;
            // Re-arms PlayHitEffect for the next contact.
            HitEffectFlag = false;
        }
    }

    public virtual void OnMenu()
    {
    }

    public virtual void OnReady(int isRevive)
    {
        Create();
        GameNode_Physics.SetKinematic(this, false);

        mPlayerData = SingletonDontDestoryUnity<GameManager>.Instance.PlayerData;

        flyTimeScores = -1;
        state = false;
        UpdateCtlVal();

        PlayerDataManager playerData = SingletonDontDestoryUnity<GameManager>.Instance.PlayerData;

        if (isRevive == 0) {
            ShopData BallData = DataManager.GetShopDataById(playerData.BallId);

            // A changed ball ID destroys the mesh, and a changed EffectColorR destroys the effect.
            // Nulling the fields makes the load steps below recreate them.
            if (preShopData != null) {
                if (preShopData.ID != BallData.ID) {
                    Destroy(MeshObj);
                    MeshObj = null;
                }
                if (preShopData.EffectColorR != BallData.EffectColorR) {
                    if (FlyEffect != null) {
                        Destroy(FlyEffect.gameObject);
                        FlyEffect = null;
                        FlyEffectObj = null;
                    } else if (FlyEffectObj != null) {
                        Destroy(FlyEffectObj);
                        FlyEffectObj = null;
                    }
                }
            }

            if (MeshObj == null) {
                MeshObj = ResourcesManager.LoadAndInstantiate("Balls/" + BallData.ObjName) as GameObject;
                if (MeshObj != null) {
                    MeshObj.transform.parent = MeshRoot;
                    MeshObj.transform.localPosition = Vector3.zero;
                    MeshObj.transform.localScale = Vector3.one;
                    MeshObj.transform.localRotation = Quaternion.identity;
                    MeshObj.name = BallData.ObjName;
                    // The shared material and its original _Color are kept so later fades can
                    // restore the color with alpha only.
                    BallMat = MeshObj.GetComponent<MeshRenderer>().sharedMaterial;
                    mBallColor = BallMat.GetColor("_Color");
                }

            }

            if (FlyEffect == null && FlyEffectObj == null) {
                GameObject effect = ResourcesManager.LoadAndInstantiate("Effect/" + BallData.EffectColorR) as GameObject;
                if (effect != null) {
                    effect.transform.parent = EffectRoot;
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localRotation = Quaternion.identity;
                    effect.transform.localScale = Vector3.one;
                    // A prefab with a ParticleSystem is driven by Play and Stop. Otherwise the
                    // whole object is toggled through FlyEffectObj.
                    FlyEffect = effect.GetComponent<ParticleSystem>();
                    if (FlyEffect == null) {
                        FlyEffectObj = effect;
                    }
                }
            }
            
       
            preShopData = BallData;
        }
        mComboCount = 0;
        timeCount = 0;
        CloseComboEffect();
        StopFlyEffect();
        flyTime = 0;
    }
	public virtual void OnGame()
    {
        hasCreate = false;
        Create();
        if (!hasCreate) {
            OnCreate();
        }      
        GameNode_Physics.SetKinematic(this, true);
		speed = speedStart;		
		GameNode_Physics.SetVelocity(this, 0, 0, speed);
		// Initial spin of 20° per frame, decaying afterwards.
		rotation = 20;
		
		CamNode.Sequence(
            Tweener_Camera.Field(CamNode, 1.5f, 60).SetEase(Ease.OutSine)
        );
        GameUI = SingletonUnity<GameRootLogic>.Instance;

        // 记录current 与 position, 便于运行时刻用滑动过的部分移动物体
        if (Input.touchCount > 0)
        {
            Touch touch0 = Input.GetTouch(0);
            position = transform.position.x - (touch0.position.x - Screen.width / 2) / scale; 
            
        }
	}
	
	/// <summary>
	/// Restores the shared material's alpha, which the finish or combo fades may have zeroed,
	/// before destroying the node.
	/// </summary>
	public virtual void OnLose()
    {
        BallMat.SetColor("_Color", new Color(mBallColor.r, mBallColor.g, mBallColor.b, 1));
        Destroy(false);
    }
	
	public virtual bool GetBoost()
	{
		return boost;
	}

    /// <summary>
    /// Re-anchors steering to a finger already on screen, so the first Moved event does not jump
    /// the ball.
    /// </summary>
    public void UpdateCtlVal() {
        if (Input.touchCount > 0) {
            Touch touch0 = Input.GetTouch(0);
            position = transform.position.x - (touch0.position.x - Screen.width / 2) / scale;
        }
    }
    public void UpdateCam() {
        CamPos.UpdatePos(transform.position, transform.position.x / border);
    }

    public virtual void UpdateGame()
    {
		GameNode_Physics.SetVelocity(this, 0, GameNode_Physics.GetVelocityY(this) + Mathf.Lerp(0, -0.01f, trampoline), speed + Mathf.Lerp(0, 80, trampoline));
		trampoline -= 0.01f * Time.deltaTime * 60;
		
		if (ground)
		{
			rotation = GameNode_Physics.GetVelocityZ(this)/2;
		}
		else
		{
			speed = Mathf.Max(speedMin, speed - speedDecreaseFactor * Time.deltaTime * 60);
		}

        //update controller
        if (Input.touchCount > 0)
        {
            Touch touch0 = Input.GetTouch(0);
            if (touch0.phase == TouchPhase.Began)
            {
                // Touch began: anchor so that the current ball x maps to the finger's current
                // offset.
                position = transform.position.x - (touch0.position.x - Screen.width / 2) / scale;
            }
            if (touch0.phase == TouchPhase.Moved)
            {
                state = true;
                // Target x is the anchor plus the finger's current offset. step is fixed here as
                // |distance| / factor × 40 × dt. For example, distance 2, factor 4 and dt 1/60
                // give about 0.33 per frame, so the glide is linear until destination crosses
                // zero.
                current = position + (touch0.position.x - Screen.width / 2) / scale;

                start = transform.position.x;
                destination = start - current;
                direction = destination < 0;
                step = Mathf.Abs(destination) / factor * Time.deltaTime * 40;
            }            
        }

        float calx = transform.position.x;

        if (state)
        {
            if (direction)
            {
                destination = destination + step;
                calx = calx + step;
                // Reaching or passing zero ends the glide. The last step may overshoot by less
                // than one step.
                if (destination >= 0)
                {
                    state = false;
                    start = current;
                }
                
            }
            else
            {
                destination = destination - step;
                calx = calx - step;
                if (destination <= 0)
                {
                    state = false;
                    start = current;
                }               
            }

          // The clamp only applies while gliding, so a stationary ball keeps whatever x it has.
          calx = Mathf.Clamp(calx, -border, border);
        }
        
        transform.position = new Vector3(calx, transform.position.y, transform.position.z);

        CamPos.UpdatePos(transform.position, calx / border);



        //calculate all velocity

        xSpeed = rigidbody.velocity.x;
        ySpeed = rigidbody.velocity.y;
        zSpeed = rigidbody.velocity.z;
        sumSpeed = rigidbody.velocity.magnitude;

        // Adds 60 points per second independent of frame rate. Whole points are paid and the
        // fraction is carried, e.g. dt 0.025 adds 1 and keeps 0.5.
        timeCount += Time.deltaTime * 60;
        mPlayerData.Scores += Mathf.FloorToInt(timeCount);
        timeCount -= Mathf.FloorToInt(timeCount);
        // The air counter grows once per call, so its value depends on frame rate.
        if (flyTimeScores >= 0) {
            flyTimeScores += 1;
        }
        GameUI.UpdateScores(mPlayerData.Scores);
        // update Material
        UpdateMat();

    }

    protected virtual void UpdateRotation()
    {
        // Spins the mesh about world x through its own center by at least minRotationFactor
        // degrees, then decays rotation at the same per-1/60 s rate.
        MeshRoot.RotateAround(MeshRoot.position, Vector3.right, Mathf.Max(minRotationFactor, rotation));
        rotation = Mathf.Max(rotation - rotationDecreaseFactor * Time.deltaTime * 60 , minRotationFactor);
    }
    protected override void Update()
    {
        base.Update();

        // Spin and the fly timer freeze while paused. ShowDis is updated regardless.
        if (!pause.state)
        {
            UpdateRotation();
            if (flyTime > 0) {
                flyTime += Time.deltaTime;
                if (flyTime > 2) {
                    PlayFlyEffect();
                }
            }
        }
        ShowDis = GameDefine.BlockAppearDis + transform.position.z;
    }
    public float ShowDis;
    public bool curResetFlag = false;
    bool mPreFloorFlag = false;
    bool mEnterBoosterFlag = false;
    bool mEnterTrampolineFlag = false;
    bool mEnterFloorFlag = false;
    Material mat;
    /// <summary>
    /// Floor tracking when the body is not kinematic. The first part snaps onto a floor predicted
    /// by last step's raycast. The second casts along the y-z velocity from 0.5 left and right of
    /// center, using the right ray only if the left misses. The third handles a ball already below
    /// the hit. A stuck check runs last.
    /// </summary>
    void FixedUpdate() {
        if (rigidbody.isKinematic) {
            return;
        }
        if (mIsOnFloor) {
            mIsOnFloor = false;
            float hitSpeed = 0;
            // Floor speed comes from a BoardLine on the hit object's root, or a CurveLine on its
            // parent.
            if (hitInfo.collider.gameObject.layer == BlockFloorLayer) {
                hitSpeed = hitInfo.collider.gameObject.transform.root.gameObject.GetComponent<BoardLine>().Speed;
            } else if (hitInfo.collider.gameObject.layer == CurveFloorLayer) {
                hitSpeed = hitInfo.collider.gameObject.transform.parent.gameObject.GetComponent<CurveLine>().Speed;
            }
            // Snaps to 0.5 above the hit point with the ray offset undone. Unless a bounce is in
            // progress, y velocity is pinned to -5/6 of the floor speed, e.g. 30 gives -25.
            transform.position = hitInfo.point + Vector3.up * 0.5f + Vector3.right * (isLeft ? 0.5f : -0.5f);
            if (!jumpFlag) {
                GameNode_Physics.SetVelocity(this, 0, - hitSpeed * 5.0f / 6.0f, GameNode_Physics.GetVelocityZ(this));
            }
            jumpFlag = false;
            ground = true;
        }
        if (!ground) {
            // Predicted y after this step. Within 0.6 of the hit point it flags contact for the
            // next step.
            float yPos = transform.position.y + rigidbody.velocity.y * Time.fixedDeltaTime;
            Vector3 yzVelocity = rigidbody.velocity - Vector3.right * rigidbody.velocity.x;
            Vector3 trueDir = yzVelocity.normalized;
            if (Physics.Raycast(transform.position - Vector3.right * 0.5f, trueDir, out hitInfo, 1000f, floorLayer)) {
                isLeft = true;
                // The ball is already below the floor it is heading for, so curResetFlag snaps it
                // in this same step.
                if (transform.position.y < hitInfo.point.y) {
                    curResetFlag = true;
                    mIsOnFloor = false;
                } else if (yPos - hitInfo.point.y < 0.6f) {
                    mIsOnFloor = true;
                    curResetFlag = false;
                } else {
                    mIsOnFloor = false;
                    curResetFlag = false;
                }
            } else if (Physics.Raycast(transform.position + Vector3.right * 0.5f, trueDir, out hitInfo, 1000f, floorLayer)) {
                isLeft = false;
                if (transform.position.y < hitInfo.point.y) {
                    curResetFlag = true;
                    mIsOnFloor = false;
                } else if (yPos - hitInfo.point.y < 0.6f) {
                    mIsOnFloor = true;
                    curResetFlag = false;
                } else {
                    mIsOnFloor = false;
                    curResetFlag = false;
                }
            } else {
                mIsOnFloor = false;
                curResetFlag = false;
            }
        } else {
            mIsOnFloor = false;
            curResetFlag = false;
        }
        
        if (curResetFlag) {
            curResetFlag = false;
            float hitSpeed = 0;
            if (hitInfo.collider.gameObject.layer == BlockFloorLayer) {
                hitSpeed = hitInfo.collider.gameObject.transform.root.gameObject.GetComponent<BoardLine>().Speed;
            } else if (hitInfo.collider.gameObject.layer == CurveFloorLayer) {
                hitSpeed = hitInfo.collider.gameObject.transform.parent.gameObject.GetComponent<CurveLine>().Speed;
            }
            transform.position = hitInfo.point + Vector3.up * 0.5f + Vector3.right * (isLeft ? 0.5f : -0.5f);
            if (!jumpFlag) {
                // Unlike the predicted snap, this one also resets z velocity to the floor speed.
                GameNode_Physics.SetVelocity(this, 0, - hitSpeed * 5.0f / 6.0f, hitSpeed);
            }
            jumpFlag = false;
            ground = true;
        }
        blockTimeCount += Time.fixedDeltaTime;
        if (blockTimeCount > 0.1f) {
            blockTimeCount = 0;
            // A squared distance under 0.1 (about 0.32 units) in 0.1 s counts as stuck, and the
            // ball is popped up with y velocity 10 as an airborne jump.
            if (Vector3.SqrMagnitude(prePos - transform.position) < 0.1f) {
                GameNode_Physics.SetVelocityY(this, 10);
                OnGround(false);
                jumpFlag = true;
            }
            prePos = transform.position;
        }
    }
    public GameObject TrailEffect;
    bool HitEffectFlag = false;
    float mLastHitEffectShotTime = 0;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == BoosterLayer)
        {
            PlayHitEffect();
            OnTriggerEnterWithBoost(other, other.gameObject.GetComponent<BoosterBlock>());
        }
        else if (other.gameObject.layer == TrampolineLayer)
        {
            PlayHitEffect();
            OnTriggerEnterWithTrampoline(other, other.gameObject.GetComponent<TrampolineBlock>());
        }
        else if(other.gameObject.layer == BlockLayer)
        {
            bool PlayEffectFlag = true;
            // Entering a block from below, in its local space, gets no hit effect but still runs
            // the landing logic.
            if (other.transform.InverseTransformPoint(transform.position).y < 0) {
                PlayEffectFlag = false;
            }
            if (PlayEffectFlag) {
                PlayHitEffect();
            }
            OnTriggerEnterWithPlate(other, other.transform.parent.gameObject.GetComponent<BoardLine>());
        }
        else if (other.gameObject.layer == CurveBlockLayer)
        {
            PlayHitEffect();
            OnTriggerEnterWithCurvePlate(other, other.transform.parent.gameObject.GetComponent<CurveLine>());
        }
        else if (other.gameObject.layer == FinishLayer) {
            OnTriggerEnterWithFinishPlate(other.transform.parent.parent.gameObject.GetComponent<FinishLine>());
        }
        else if (other.gameObject.layer == GoldLayer) {
            OnTriggerEnterWithGold(other.gameObject.GetComponent<GoldItem>());
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == BlockLayer)
        {
            OnTriggerExitWithPlate(other, other.transform.parent.gameObject.GetComponent<BoardLine>());
        }
        else if (other.gameObject.layer == CurveBlockLayer)
        {
            OnTriggerExitWithCurvePlate(other, other.transform.parent.gameObject.GetComponent<CurveLine>());
        }
        
    }

    void OnCollisionEnter(Collision other)
    {
    }
    public void PlayHitEffect() {

        // Plays at most once per airborne period, re-armed by OnGround(false), and at most every
        // 0.4 s. It also stops the fly effect and its timer.
        if (!HitEffectFlag && Time.time - mLastHitEffectShotTime > 0.4f) {
            mLastHitEffectShotTime = Time.time;
            HitEffectFlag = true;
            HitEffect.Clear();
            HitEffect.Play();
            StopFlyEffect();
        }
    }
    public void PlayFlyEffect() {
        // Update calls this every frame once flyTime exceeds 2. The isPlaying check keeps the
        // particles from restarting each frame.
        if (FlyEffect != null && !FlyEffect.isPlaying) {
            FlyEffect.Play();

        } else if (FlyEffectObj != null) {
            FlyEffectObj.SetActive(true);
        }
    }
    public void StopFlyEffect()
    {
        // Setting -1 halts Update's timer until the ball next leaves ground.
        flyTime = -1;
        if (FlyEffect != null) {
            FlyEffect.Stop();

        } else if (FlyEffectObj != null) {
            FlyEffectObj.SetActive(false);
        }
    }

    public ParticleSystem HitEffect;
    public ParticleSystem FlyEffect;
    public GameObject FlyEffectObj;

    /// <summary>
    /// Returns to the no-combo look: all combo roots off, ball alpha back to 1 over 0.2 s, and
    /// bloom downSample 2.
    /// </summary>
    public void CloseComboEffect() {
        EffectRoot1.SetActive(false);
        EffectRoot2.SetActive(false);
        EffectRoot3.SetActive(false);
        BallMat.DOColor(new Color(mBallColor.r, mBallColor.g, mBallColor.b, 1), 0.2f);
        bloomEff.downSample = 2;
    }
    public void ShowComboEffect1() {
        EffectRoot1.SetActive(true);
        EffectRoot2.SetActive(false);
        EffectRoot3.SetActive(false);
        SingletonUnity<CamMoveEffect>.Instance.ChangeColor(1);
    }
    public void ShowComboEffect2() {
        EffectRoot1.SetActive(false);
        EffectRoot2.SetActive(true);
        EffectRoot3.SetActive(false);
        SingletonUnity<CamMoveEffect>.Instance.ChangeColor(2);
    }
    public void ShowComboEffect3() {
        EffectRoot1.SetActive(false);
        EffectRoot2.SetActive(false);
        EffectRoot3.SetActive(true);
        // Level 3 fades the ball out over 0.5 s and raises bloom downSample to 8. CloseComboEffect
        // reverses both.
        BallMat.DOColor(new Color(mBallColor.r, mBallColor.g, mBallColor.b, 0), 0.5f);
        bloomEff.downSample = 8;
        SingletonUnity<CamMoveEffect>.Instance.ChangeColor(3);
    }

    public SelfBloom bloomEff;

    /// <summary>
    /// Takes the current block and trampoline materials from the line manager so UpdateMat writes
    /// to the ones in use.
    /// </summary>
    public void ResetMat() {
        BlockMats = LineManager.NormalMat;
        BlockBrightMats = LineManager.BrightMat;
        TrampolineMat = LineManager.TrampoLineMat;
    }
    public void UpdateMat() {
        // Writes _Pos = ball z + BlockAppearDis, the same value as ShowDis, into every tracked
        // material each frame. The loops assume ResetMat or the inspector has filled the arrays.
        float z = transform.position.z + GameDefine.BlockAppearDis;
        for (int i = 0; i < BlockMats.Length; i++) {
            BlockMats[i].SetFloat("_Pos", z);
        }
        for (int i = 0; i < BlockBrightMats.Length; i++) {
            BlockBrightMats[i].SetFloat("_Pos", z);
        }
        TrampolineMat.SetFloat("_Pos", z);
        BoosterMat.SetFloat("_Pos", z);
        StarMat.SetFloat("_Pos", z);
        CenterObjMat.SetFloat("_Pos", z);
    }
    /// <summary>
    /// Same as the parameterless form, with an explicit z in place of the ball's position.
    /// </summary>
    public void UpdateMat(float z) {
        float newZ = z + GameDefine.BlockAppearDis;
        for (int i = 0; i < BlockMats.Length; i++) {
            BlockMats[i].SetFloat("_Pos", newZ);
        }
        for (int i = 0; i < BlockBrightMats.Length; i++) {
            BlockBrightMats[i].SetFloat("_Pos", newZ);
        }
        TrampolineMat.SetFloat("_Pos", newZ);
        BoosterMat.SetFloat("_Pos", newZ);
        StarMat.SetFloat("_Pos", newZ);
        CenterObjMat.SetFloat("_Pos", newZ);
    }
}
