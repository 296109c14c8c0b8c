/*
 * Polls the armature each frame. While play is set and nothing is playing, it starts
 * "newAnimation". While stop is set, it stops whatever is playing.
 */
using UnityEngine;
using DragonBones;

public class DragonBonePlay : MonoBehaviour {
    public bool play = false;

    public bool stop = false;
    
    public UnityArmatureComponent com;
    // Use this for initialization
    void Start () {

    }
    

    // Update is called once per frame
    void Update () {
        if (play && com.animation.isPlaying == false)
        {
            com.animation.Play("newAnimation", -1);
        }

        if (stop && com.animation.isPlaying == true)
        {
            com.animation.Stop(null);
        }



    }
}
