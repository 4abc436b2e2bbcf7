// Stand-in for the iOS haptic feedback plug-in (a device): supported on the stand-in's iPhone
// platform; Trigger prints what it would play.
using UnityEngine;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { ImpactLight }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public bool IsSupported() => Application.platform == RuntimePlatform.IPhonePlayer;

    public void Trigger(iOSFeedbackType feedbackType) => UnityPlayer.Print("haptic: " + feedbackType);
}
