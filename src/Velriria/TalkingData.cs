/*
 * Bridges Unity to a Java class through AndroidJavaClass, so it only works in an Android player.
 * Start creates the shared static class handle and calls initTD with the current Unity activity
 * and talkingDataAppID. Each static wrapper then forwards its arguments, in order, to the Java
 * static method with the matching name. The handle is assigned only in InitTalkingData, so the
 * wrappers must not run before an instance's Start has.
 */
using UnityEngine;

namespace Velriria {
    public class TalkingData : MonoBehaviour {
        public string talkingDataAppID;
        private static AndroidJavaClass talkingDataClass;
        private void Start() {
            InitTalkingData();
        }
        private void InitTalkingData() {
            // The handle is created even when no app id is set; in that case only initTD is
            // skipped and an error is logged.
            talkingDataClass = new AndroidJavaClass("com.velriria.talkingdata.TalkingData");
            if (!string.IsNullOrEmpty(talkingDataAppID)) {
                talkingDataClass.CallStatic("initTD", new object[] {
                        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"),
                        talkingDataAppID
                    });
            }
            else {
                Debug.LogError("没有配置TalkingData参数");
            }
        }
        /// <summary>
        /// Arguments are boxed into an object array whose order and types must match the Java
        /// method's signature; the defaults are passed through as given.
        /// </summary>
        public static void SetAccount(string accountid, int accountType = -1, string accountName = "", int level = 0, int gender = 0, int age = 0, string gameServer = "") {
            talkingDataClass.CallStatic("setAccount", new object[] {
                    accountid,
                    accountType,
                    accountName,
                    level,
                    gender,
                    age,
                    gameServer
                });
        }
        public static void OnReward(double amount, string reason) {
            talkingDataClass.CallStatic("onReward", new object[] {
                    amount,
                    reason
                });
        }
        public static void OnPurchase(string itemID, int amount, double price) {
            talkingDataClass.CallStatic("onPurchase", new object[] {
                    itemID,
                    amount,
                    price
                });
        }
        public static void OnUse(string itemID, int itemNumer) {
            talkingDataClass.CallStatic("onUse", new object[] {
                    itemID,
                    itemNumer
                });
        }
        public static void OnMission(int state, string misssonID, string failuerReason = "") {
            talkingDataClass.CallStatic("onMission", new object[] {
                    state,
                    misssonID,
                    failuerReason
                });
        }
        public static void OnCustomEvent(string key, string eventName, string param) {
            talkingDataClass.CallStatic("onCustomEvent", new object[] {
                    key,
                    eventName,
                    param
                });
        }
        public static string GetDeviceID() {
            // Returns the Java method's string result directly.
            return talkingDataClass.CallStatic<string>("getDeviceID");
        }
        public static void SetLevel(int level) {
            talkingDataClass.CallStatic("setLevel", new object[] {
                    level
                });
        }
    }
}
