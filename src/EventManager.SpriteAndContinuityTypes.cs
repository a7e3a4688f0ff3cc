/*
 * Holds the data types used by the event screens: two serializable groups that pair a sprite with
 * its tweens, and a private record of an event that continues on a later turn. In each sprite
 * group only uiSprite shows in the Inspector; the tween fields and the flag stay hidden there.
 */
using UI2DToolkit;
using UnityEngine;

public partial class EventManager : MonoBehaviour
{
    /// <summary>
    /// Serializable, so Unity can show an instance as a nested group in the Inspector.
    /// </summary>
    [System.Serializable]
    public class CNPCSprite
    {
        public UI2DSprite uiSprite;
        [HideInInspector]
        public TweenWidth tweenW;
        [HideInInspector]
        public TweenColorNoAlpha tweenC;
        /// <summary>
        /// Starts false for every new instance.
        /// </summary>
        [HideInInspector]
        public bool tweenFlag = false;
    }
    /// <summary>
    /// Same layout as CNPCSprite, plus a position tween and without the flag.
    /// </summary>
    [System.Serializable]
    public class CTransitionSprite
    {
        public UI2DSprite uiSprite;
        [HideInInspector]
        public TweenWidth tweenW;
        [HideInInspector]
        public TweenColorNoAlpha tweenC;
        [HideInInspector]
        public TweenPosition tweenP;
    }
    /// <summary>
    /// As a struct, each assignment copies all four fields, so changing a copy leaves the stored
    /// record unchanged.
    /// </summary>
    private struct SActiveContinuity
    {
        public int EventIndexContinuation;
        public bool IsSelfContinuity;
        public NGameConstants.EPlayerColor PlayerForSelfContinuity;
        public int TargetTurnToTrigger;
        /// <summary>
        /// Fills every field from the arguments in the same order, so a record can be built in one
        /// expression.
        /// </summary>
        public SActiveContinuity(int aEventIndexContinuation, bool aIsSelfContinuity, NGameConstants.EPlayerColor aPlayerForSelfContinuity, int aTargetTurnToTrigger)
        {
            EventIndexContinuation = aEventIndexContinuation;
            IsSelfContinuity = aIsSelfContinuity;
            PlayerForSelfContinuity = aPlayerForSelfContinuity;
            TargetTurnToTrigger = aTargetTurnToTrigger;
        }
    }
}
