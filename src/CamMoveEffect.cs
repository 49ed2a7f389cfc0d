using UnityEngine;

/// <summary>
/// On the main camera. The screens move the camera back along z by the distance they pass (-800
/// for the menu screens, -1300 for the finish screen, -180 at the finish line) and the main menu
/// moves it in again; each move takes MoveTime seconds. It also sets the camera background: the
/// level progress blends it from BeginColor to EndColor, and a combo flashes it toward FlashColor,
/// more for a higher combo tier, fading back over FlashTime.
/// </summary>
public class CamMoveEffect : SingletonUnity<CamMoveEffect>
{
	public float MoveTime = 0.5f;

	public Color BeginColor = new Color(7f / 255, 5f / 255, 54f / 255);
	public Color EndColor = new Color(54f / 255, 5f / 255, 66f / 255);
	public Color FlashColor = Color.white;
	public float FlashTime = 0.5f;

	private Camera mCam;

	// Where the camera sits for play; every distance is measured from here.
	private Vector3 mInPos;
	private Vector3 mFromPos;
	private Vector3 mTargetPos;
	private float mMoveCount;
	private bool mIsMoving;

	private Color mBackColor;
	private float mFlashVal;
	private float mFlashCount;

	protected override void Awake()
	{
		base.Awake();
		mCam = GetComponent<Camera>();
		mInPos = transform.localPosition;
		mBackColor = BeginColor;
		UpdateColor();
	}

	public void SetCamIn()
	{
		MoveTo(mInPos);
	}

	public void SetCamOut(float dis)
	{
		MoveTo(mInPos + new Vector3(0f, 0f, dis));
	}

	/// <summary>
	/// Puts the camera out at once, stopping a move still running.
	/// </summary>
	public void ForceSetOut(float dis)
	{
		mIsMoving = false;
		transform.localPosition = mInPos + new Vector3(0f, 0f, dis);
	}

	/// <summary>
	/// val is the level progress, 0 at the start and 1 at the finish line.
	/// </summary>
	public void UpdateBackGround(float val)
	{
		mBackColor = Color.Lerp(BeginColor, EndColor, val);
		UpdateColor();
	}

	/// <summary>
	/// level is the combo tier, 1 to 3; tier 3 flashes all the way to FlashColor.
	/// </summary>
	public void ChangeColor(int level)
	{
		mFlashVal = level / 3f;
		mFlashCount = FlashTime;
		UpdateColor();
	}

	private void MoveTo(Vector3 target)
	{
		// A new move starts from wherever the last one got to.
		mFromPos = transform.localPosition;
		mTargetPos = target;
		mMoveCount = 0f;
		mIsMoving = true;
	}

	private void UpdateColor()
	{
		float flash = 0f;
		if(mFlashCount > 0f)
		{
			flash = mFlashVal * mFlashCount / FlashTime;
		}
		mCam.backgroundColor = Color.Lerp(mBackColor, FlashColor, flash);
	}

	void Update()
	{
		if(mIsMoving)
		{
			mMoveCount += Time.deltaTime;
			if(mMoveCount < MoveTime)
			{
				transform.localPosition = Vector3.Lerp(mFromPos, mTargetPos, Mathf.SmoothStep(0f, 1f, mMoveCount / MoveTime));
			}
			else
			{
				transform.localPosition = mTargetPos;
				mIsMoving = false;
			}
		}

		if(mFlashCount > 0f)
		{
			mFlashCount -= Time.deltaTime;
			UpdateColor();
		}
	}
}
