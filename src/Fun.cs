using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers. Money is a pair (mantissa b, exponent e) worth b * 10^e.
/// </summary>
public static class Fun
{
    public static DateTime Now { get { return DateTime.Now; } }

    /// <summary>
    /// Normalises so that 1 &lt;= |bb| &lt; 10; zero becomes (0, 0).
    /// </summary>
    public static void checkE(float b, int e, out float bb, out int ee)
    {
        bb = b;
        ee = e;
        if (b == 0)
        {
            ee = 0;
            return;
        }
        while (Math.Abs(bb) >= 10f) { bb /= 10f; ee++; }
        while (Math.Abs(bb) < 1f) { bb *= 10f; ee--; }
    }

    public static void addE(float b1, int e1, float b2, int e2, out float bb, out int ee)
    {
        // The smaller pair is scaled down to the larger exponent before adding.
        if (b1 == 0 || (b2 != 0 && e2 > e1))
        {
            checkE(b2 + b1 * (float)Math.Pow(10, e1 - e2), e2, out bb, out ee);
        }
        else
        {
            checkE(b1 + b2 * (float)Math.Pow(10, e2 - e1), e1, out bb, out ee);
        }
    }

    public static void subE(float b1, int e1, float b2, int e2, out float bb, out int ee)
    {
        addE(b1, e1, -b2, e2, out bb, out ee);
    }

    /// <summary>
    /// True when b1 * 10^e1 &gt;= b2 * 10^e2.
    /// </summary>
    public static bool enoughE(float b1, int e1, float b2, int e2)
    {
        float bb; int ee;
        subE(b1, e1, b2, e2, out bb, out ee);
        return bb >= 0;
    }

    public static void mulE(float b, int e, float m, out float bb, out int ee)
    {
        checkE(b * m, e, out bb, out ee);
    }

    /// <summary>
    /// Below 1000 a whole number; above, a mantissa with at most two decimals (truncated) and one
    /// suffix per thousand: K, M, B, T, then aa, ab, ... az, ba, ...
    /// </summary>
    public static string moneyToABC(float b, int e)
    {
        checkE(b, e, out b, out e);
        // The decimal conversion keeps the float's 7 significant digits, so 2.345 stays 2.345.
        decimal m = (decimal)b;
        if (e < 3)
        {
            for (; e > 0; e--) m *= 10;
            for (; e < 0; e++) m /= 10;
            return decimal.Truncate(m).ToString(CultureInfo.InvariantCulture);
        }
        for (int i = 0; i < e % 3; i++) m *= 10;
        m = decimal.Truncate(m * 100) / 100;
        int n = e / 3;
        string suffix;
        if (n <= 4)
        {
            suffix = "KMBT".Substring(n - 1, 1);
        }
        else
        {
            n -= 5;
            suffix = string.Concat((char)('a' + n / 26), (char)('a' + n % 26));
        }
        return m.ToString("0.##", CultureInfo.InvariantCulture) + suffix;
    }

    public static string showMS(int sec)
    {
        if (sec < 0)
        {
            sec = 0;
        }
        return string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
    }

    public static void Msg(string text)
    {
        FunManager.inst.showMsg(text);
    }
}

/// <summary>
/// Shows pooled message boxes over the main UI.
/// </summary>
public class FunManager : MonoBehaviour
{
    private GameObject msgPrefab;
    private static FunManager _instance;
    public static FunManager inst
    {
        get
        { return _instance; }
        set
        { _instance = value; }
    }

    public void InitFunManager()
    {
        _instance = this;
        msgPrefab = Resources.Load("Perfab/msgbox", typeof(GameObject)) as GameObject;
    }

    public void showMsg(string text)
    {
        GameObject go = CEffectPools.Instance.CreateGameObject(msgPrefab);
        msgBoxEffect box = go.GetComponent<msgBoxEffect>();
        // The pool key is the prefab's instance id, the key CreateGameObject looks up.
        box.ResGID = msgPrefab.GetInstanceID();
        go.transform.SetParent(UIMain.inst.transform, false);
        box.msg(text);
    }
}
