/*
 * Poses a cloud-rendering Animation by hand. The button handler enables the CloudRendering state,
 * positions its time and sets a signed speed from the public Direction field. It then samples one
 * frame and disables the state again.
 */
using UnityEngine;

public class C3F1CHuAnResManager : MonoBehaviour
{
    //第三界面保持物理引擎
    public GameObject GO_RoomLaunch_Roaming;

    //云渲染动画播放
    public Animation cloudrendering_Animation;


    #region 添加新方法3DCloudPartner



    //播放云渲染动画()
    public void OnButtonClickDoYunrendering()
    {
        cloudrendering_Animation["CloudRendering"].enabled = true;

        if(cloudrendering_Animation["CloudRendering"].normalizedTime < 0.001f)
        {
            cloudrendering_Animation["CloudRendering"].normalizedTime = 0.0f;
        }else
        {
            cloudrendering_Animation["CloudRendering"].normalizedTime = 1.0f;
        }

        cloudrendering_Animation["CloudRendering"].speed = 3;

        cloudrendering_Animation["CloudRendering"].time = 1000;

        // Speed was set to 3 just above, so the Toggle test never sees a negative value; with
        // Reverse the speed becomes -3, otherwise it stays 3.
        cloudrendering_Animation["CloudRendering"].speed = (((AnimationOrTween_Direction == 0 && cloudrendering_Animation["CloudRendering"].speed < 0f) || AnimationOrTween_Direction == AnimationOrTween.Direction.Reverse) ? (-cloudrendering_Animation["CloudRendering"].speed) : cloudrendering_Animation["CloudRendering"].speed);

        // Sample applies the pose at the current time at once, and disabling the state afterwards
        // keeps it from advancing on later frames.
        cloudrendering_Animation["CloudRendering"].Sample();

        cloudrendering_Animation["CloudRendering"].enabled = false;
    }

    public AnimationOrTween.Direction AnimationOrTween_Direction = AnimationOrTween.Direction.Forward;


    #endregion

}
