namespace Velriria {
    /// <summary>
    /// Android bridge to the TalkingData Java wrapper through AndroidJavaClass. Start must run
    /// before any static call, since the static methods use talkingDataClass.
    /// </summary>
    public class TalkingData : UnityEngine.MonoBehaviour {
        public string talkingDataAppID;
        private static UnityEngine.AndroidJavaClass talkingDataClass;
        public TalkingData() {
        }
        private void Start() {
            InitTalkingData();
        }
        private void InitTalkingData() {
            TalkingData.talkingDataClass = new UnityEngine.AndroidJavaClass("com.velriria.talkingdata.TalkingData");
            // Without an app ID the Java class is still created but never initialised, and only an
            // error is logged.
            if (!string.IsNullOrEmpty(this.talkingDataAppID)) {
                TalkingData.talkingDataClass.CallStatic("initTD", new object[] {
                        new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<UnityEngine.AndroidJavaObject>("currentActivity"),
                        this.talkingDataAppID
                    });
            }
            else {
                UnityEngine.Debug.LogError("没有配置TalkingData参数");
            }
        }
        /// <summary>
        /// The arguments are passed in this fixed order to the Java setAccount method.
        /// </summary>
        public static void SetAccount(string accountid, int accountType = -1, string accountName = "", int level = 0, int gender = 0, int age = 0, string gameServer = "") {
            TalkingData.talkingDataClass.CallStatic("setAccount", new object[] {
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
            TalkingData.talkingDataClass.CallStatic("onReward", new object[] {
                    amount,
                    reason
                });
        }
        public static void OnPurchase(string itemID, int amount, double price) {
            TalkingData.talkingDataClass.CallStatic("onPurchase", new object[] {
                    itemID,
                    amount,
                    price
                });
        }
        public static void OnUse(string itemID, int itemNumer) {
            TalkingData.talkingDataClass.CallStatic("onUse", new object[] {
                    itemID,
                    itemNumer
                });
        }
        public static void OnMission(int state, string misssonID, string failuerReason = "") {
            TalkingData.talkingDataClass.CallStatic("onMission", new object[] {
                    state,
                    misssonID,
                    failuerReason
                });
        }
        public static void OnCustomEvent(string key, string eventName, string param) {
            TalkingData.talkingDataClass.CallStatic("onCustomEvent", new object[] {
                    key,
                    eventName,
                    param
                });
        }
        /// <summary>
        /// Returns whatever string the Java getDeviceID call yields.
        /// </summary>
        public static string GetDeviceID() {
            return TalkingData.talkingDataClass.CallStatic<string>("getDeviceID", new object[0]);
        }
        public static void SetLevel(int level) {
            TalkingData.talkingDataClass.CallStatic("setLevel", new object[] {
                    level
                });
        }
    }
}
