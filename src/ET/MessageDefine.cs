/*
 * Holds named string identifiers, most of them labelled with the app action they stand for. Any
 * code that compares these by value depends on the exact text, casing included, rather than on the
 * field names.
 */
using UnityEngine;

namespace ET
{
    public class MessageDefine
    {
        /// <summary>
        /// All members are static, so nothing needs an instance, and the constructor does no work.
        /// </summary>
        public MessageDefine()
        {
        }
        /// <summary>
        /// These are public static fields, not const or readonly, so any code can reassign one at
        /// run time and every later reader sees the new text.
        /// </summary>
        public static string ZhuXiao = "ZhuXiao";
        public static string GetUerApp = "GetUerApp";//获取用户应用列表
        public static string CheckPhoneState = "CheckPhoneState";//实名认证
        public static string Monitor = "Monitor";//红包监控
        public static string MonitorGlobalOperate = "MonitorGlobalOperate";
        public static string TiXianGetValue = "TiXianGetValue";
        public static string TiXianPrerious = "TiXianPrerious";//提现前置
        public static string TiXianCheckVideoCount = "TiXianCheckVideoCount";//获取提现观看视频数量
        public static string LoginFish = "LoginFish";//登录
        public static string CheckVideoCount = "CheckVideoCount";
        public static string GiveWeathRedPacket = "GiveWeathRedPacket";//领取天气红包
        public static string LookVideoGetTiLi = "LookVideoGetTiLi";//观看视频获取体力
        public static string GetValue = "GetValue";//读取本地数据
        public static string GetUpdateBaoDownAddress = "GetUpdateBaoDownAddress";//检测升级包
        public static string GetConfig = "GetConfig";//获取版本配置
        public static string GetIdentitySwitch = "GetIdentitySwitch";//获取安检开关
        public static string GetQQDirectory = "GetQQDirectory";//获取QQ绑定
        public static string BindQQ = "BindQQ";//QQ绑定
        public static string GetAdPos = "GetAdPos";//获取广告位
        public static string GetLocation = "GetLocation";
        /// <summary>
        /// From here on most values start lowercase while the field names are PascalCase; for
        /// example, AddPreEcpm holds "addPreEcpm". Refer to the field rather than retyping a
        /// literal, or the casing may not match.
        /// </summary>
        public static string AddPreEcpm = "addPreEcpm";//广告展示PreEcpm
        public static string SendTime = "sendTime";//发送视频上传数据
        public static string InsertGuangGaoEcpm = "insertGuangGaoEcpm";
        public static string IsDoCash = "isDoCash";//提现前置
        public static string Cashlog = "cashlog";//提现记录
        public static string Docash = "docash";//提现
        public static string GetMissionList = "getMissionList";
        public static string MissionCash = "missionCash";//领取提现
        public static string GetSignList = "getSignList";
        public static string Poll = "poll";//poll
        public static string Cashlist = "cashlist";//提现homeCash
        public static string SetHongBao = "SetHongBao";
        /// <summary>
        /// The value differs from the field name: GetUserChanel holds "getUserChannelList".
        /// </summary>
        public static string GetUserChanel = "getUserChannelList";
        public static string VideoShan = "videoshan";//视频闪退
        public static string Clearance = "clearance";//提现清除信息
        public static string StartGame = "StartGame";//开始游戏
        public static string EnterLogin = "EnterLogin";//进入登陆页面
        public static string EnterMain = "EnterMain";//进入主页面
        public static string FinishMain = "FinishMain";
        public static string StartHBAnimation = "StartHBAnimation";//开始播放红包动画
        public static string XianShiGO = "XianShiGO";//显示红包动画
        /// <summary>
        /// The AD* values equal their field names exactly, spellings such as ADInsteritial
        /// included, so a respelled literal would not match.
        /// </summary>
        public static string ADBanner = "ADBanner";
        public static string ADInsteritial = "ADInsteritial";
        public static string ADNativeBanner = "ADNativeBanner";
        public static string ADVideo = "ADVideo";
        public static string ADNative = "ADNative";
        public static string ADInitSDK = "ADInitSDK";

    }
}
