/*
 * Slides a tip label in and hides it again after two seconds. A new tip cancels the pending hide,
 * so the two-second timer starts over.
 */
using UnityEngine;

public class TipRootLogic : SingletonUnity<TipRootLogic>
{
	public TweenPosition TwPos;
	public UILabel TipLabel;

	private vp_Timer.Handle handle = new vp_Timer.Handle();
	
	public void ShowTip (string info)
	{
		TwPos.ResetToBeginning();
		TwPos.PlayForward();

		TipLabel.text = info;

		if(handle != null)
		{
			handle.Cancel();
		}

		vp_Timer.In(2f, ()=>
	    {
			CloseTip();
		}, handle);
	}

	public void CloseTip()
	{
		TwPos.Sample(1f,false);
		TwPos.PlayReverse();
	}
}
