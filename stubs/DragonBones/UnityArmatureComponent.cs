// Stand-in for the DragonBones runtime's armature component: no skeleton is drawn; the animation
// tracks which animation plays.
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        public bool isPlaying { get; private set; }
        public string lastAnimationName { get; private set; }

        /// <summary>Plays until stopped: nothing here counts the repeats.</summary>
        public void Play(string animationName, int playTimes)
        {
            lastAnimationName = animationName;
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
