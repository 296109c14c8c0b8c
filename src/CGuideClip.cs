using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base type for tutorial pieces; guidetype tells which subclass a piece is.
/// </summary>
public class CGuide
{
    public int guidetype = 0;
    public CGuide() { }
}

public class CGuideReadme : CGuide
{
    public Vector3 at;
    public string readme = string.Empty;
    public CGuideReadme() { }
}

public class CGuideHand : CGuide
{
    public int placeFrom = 0;
    public int placeTo = 0;
    public CGuideHand() { }
}

public class CGuideMovie : CGuide
{
    public string perfabPath;
    public UnityEngine.Object perfab;
    public Vector3 at;
    public Vector3 rot;
    public GameObject obj;
    public int zone;
    public CGuideMovie() { }
}

public class CGuideBlackGround : CGuide
{
    public Vector2 at;
    public Vector2 size;
    public float radius;
    public int zone;
    public CGuideBlackGround() { }
}

public class CGuideEvent : CGuide
{
    public int eventId;
    public CGuideEvent() { }
}

/// <summary>
/// One tutorial step: an ordered list of pieces plus settings for saving, opening, delay and the
/// next overlay.
/// </summary>
public class CGuideStep
{
    public List<CGuide> clips = new List<CGuide>();
    public int guidesave = 1;
    public int guidefinish;
    public int opentype;
    public float delayTime;
    public int nextblack;
    public int guidestepsaveAdd = 0;
    public CGuideStep() { }
    public void add(CGuide g)
    {
        clips.Add(g);
    }
}
