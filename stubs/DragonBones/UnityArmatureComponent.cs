// Stand-in for the DragonBones runtime's armature component: no skeleton is drawn; the animation
// tracks which animation plays and for how many times.
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        public bool isPlaying { get; private set; }
        public string lastAnimationName { get; private set; }
        public int playTimes { get; private set; }

        /// <summary>playTimes -1 or 0 loops until stopped.</summary>
        public void Play(string animationName, int playTimes)
        {
            lastAnimationName = animationName;
            this.playTimes = playTimes;
            isPlaying = true;
        }

        /// <summary>Stops the named animation, or any with null.</summary>
        public void Stop(string animationName)
        {
            if (animationName == null || animationName == lastAnimationName)
                isPlaying = false;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public readonly Animation animation = new Animation();
    }
}
