/*
 * Starts the game. Start sets the singleton, adds FunManager and CEffectPools and runs load. load
 * reads the encoded save ud.dat, starting a fresh profile if it is missing or cannot be read. It
 * then fetches the language, cat and shop XML through WWW, one after another, from the language
 * folder in StreamingAssets. Last, createPlayer builds the player, cat manager, drag handler and
 * tutorial. The player's data is saved on focus loss and every 120 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using Newtonsoft.Json;
using System.IO;

public class gameRoot : MonoBehaviour
{
    public GameObject soundContainer;
    public NetLiving HeroPlayer;
    public string userDataText;
    public Dictionary<int, string> langXML = new Dictionary<int, string>();
    public Dictionary<int, catXML> catXMLDict = new Dictionary<int, catXML>();
    public Dictionary<int, toolXML> toolXMLDict = new Dictionary<int, toolXML>();
    public AudioSource music;
    private static gameRoot _instance;
    public static gameRoot inst
    {
        get
        { return _instance; }
        set
        { _instance = value; }
    }
    void Start()
    {
        _instance = this;
        soundContainer = new GameObject("_soundContainer");

        FunManager manager = gameObject.AddComponent<FunManager>();
        manager.InitFunManager();
        gameObject.AddComponent<CEffectPools>();
        StartCoroutine(load());
    }
    void readuserdata(string txt)
    {
        // CChangeStr.jje is applied to the file text; saveData applies jja before writing.
        userDataText = CChangeStr.jje(txt);
        // Parsed here, inside load's try, so a save that does not parse (empty or cut short)
        // starts a new profile too.
        Newtonsoft.Json.Linq.JObject.Parse(userDataText);
    }
    float saveTimeout;
    /// <summary>
    /// Cancelling the drag on pause makes DragCat end a held drag on its next update.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Debug.Log("游戏暂停 一切停止");
            if (DragCat.inst != null)
            {
                DragCat.inst.cancelDrag = true;
            }
        }
        else
        {
            Debug.Log("游戏开始  万物生机");
        }

    }
    private void saveData()
    {
        if (HeroPlayer == null)
            return;
        // Every save resets this, so Update saves again 120 seconds later.
        saveTimeout = Time.time;
        HeroPlayer.userData.logoutTime = Fun.Now;
        // moneyTime is moved up to now only when it lies in the past; a future value is kept.
        if((Fun.Now - HeroPlayer.userData.moneyTime).TotalSeconds >0)
        {
            HeroPlayer.userData.moneyTime = Fun.Now;
        }
        string txt = Newtonsoft.Json.JsonConvert.SerializeObject(HeroPlayer.userData);
        txt = CChangeStr.jja(txt);

        string path;
        string xmlname = "ud.dat";
        path = string.Format("{0}/{1}", Application.persistentDataPath, xmlname);
        using (StreamWriter sw = new StreamWriter(path))
        {
            sw.Write(txt);
        }
    }
    void OnApplicationFocus(bool bFocus)
    {

        if (bFocus == false)
        {
            saveData();
        }
    }

    /// <summary>
    /// The fresh profile is kept as plain JSON in userDataText without going through jje.
    /// </summary>
    void newUserData()
    {
        UserData userd = new UserData();
        userd.initData();
        string txt = Newtonsoft.Json.JsonConvert.SerializeObject(userd);
        userDataText = txt;
    }
    public IEnumerator load()
    {
        string filename;
        string xmlname = "ud.dat";
        filename = string.Format("{0}/{1}", Application.persistentDataPath, xmlname);

        if (File.Exists(filename))
        {
            try
            {
                StreamReader file = new StreamReader(filename);
                string xmlContent = file.ReadToEnd();
                file.Close();
                readuserdata(xmlContent);
            }
            catch
            {
                newUserData();
                Debug.Log("存档文件失败");
            }
        }
        else
        {
            newUserData();
            Debug.Log("存档文件不存在");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filename = string.Format("{0}/Lang/{1}.xml", Application.streamingAssetsPath, globalData.lang);
        }
        else
        {
            filename = string.Format("file://{0}/Lang/{1}.xml", Application.streamingAssetsPath, globalData.lang);
        }
        WWW www = new WWW(filename);
        yield return www;
        readLangXml(www.text);

        xmlname = "cats.xml";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filename = string.Format("{0}/xml/{1}/{2}", Application.streamingAssetsPath, globalData.lang, xmlname);
        }
        else
        {
            filename = string.Format("file://{0}/xml/{1}/{2}", Application.streamingAssetsPath, globalData.lang, xmlname);
        }
        www = new WWW(filename);
        yield return www;
        readCatXML(www.text);

        xmlname = "shop.xml";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filename = string.Format("{0}/xml/{1}/{2}", Application.streamingAssetsPath, globalData.lang, xmlname);
        }
        else
        {
            filename = string.Format("file://{0}/xml/{1}/{2}", Application.streamingAssetsPath, globalData.lang, xmlname);
        }
        www = new WWW(filename);
        yield return www;
        readShopXML(www.text);
        yield return new WaitForSeconds(0.1f);
        createPlayer();

    }


    /// <summary>
    /// Maps each child's id attribute to its name attribute; a repeated id throws from
    /// Dictionary.Add.
    /// </summary>
    private void readLangXml(string txt)
    {
        XmlDocument xd = new XmlDocument();
        xd.XmlResolver = null;
        xd.LoadXml(txt);
        XmlNode root = xd.SelectSingleNode("root");
        XmlNodeList list = root.ChildNodes;
        foreach (XmlElement xe in list)
        {
            int msgid = int.Parse(xe.GetAttribute("id"));
            string name = xe.GetAttribute("name");
            langXML.Add(msgid, name);
        }
    }
    private void readCatXML(string txt)
    {
        XmlDocument xd = new XmlDocument();
        xd.XmlResolver = null;
        xd.LoadXml(txt);
        XmlNode root = xd.SelectSingleNode("root");
        XmlNodeList list = root.ChildNodes;
        foreach (XmlElement xe in list)
        {
            catXML nc = new catXML();
            nc.Init(xe);
            catXMLDict.Add(nc.id, nc);
        }
    }
    private void readShopXML(string txt)
    {
        XmlDocument xd = new XmlDocument();
        xd.XmlResolver = null;
        xd.LoadXml(txt);
        XmlNode root = xd.SelectSingleNode("root");
        XmlNodeList list = root.ChildNodes;
        foreach (XmlElement xe in list)
        {
            toolXML nc = new toolXML();
            nc.Init(xe);
            toolXMLDict.Add(nc.id, nc);
        }
    }
    /// <summary>
    /// The cat manager and drag handler are added before InitClips, because opening a hand step
    /// reads positions through catManager.inst.
    /// </summary>
    private void createPlayer()
    {
        HeroPlayer = new NetLiving();
        HeroPlayer.InitNetLiving();
        UIMain.inst.InitUserData();
        var cm = gameObject.AddComponent<catManager>();
        cm.initCatManager();
        var cd = gameObject.AddComponent<DragCat>();
        cd.initDragCat();
        CGuideClip.inst.InitClips(HeroPlayer);
    }
    void Update()
    {
        if (Time.time > saveTimeout + 120f)
        {
            saveData();
        }

    }
}
