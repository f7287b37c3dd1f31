/*
 * Keeps process-wide ad configuration in static fields. InitAd stores an app id plus six placement
 * ids and sets isInit, so other code can check that flag before reading the ids. The readonly
 * strings below are fixed lookup keys and view tags that other code can share instead of repeating
 * literals.
 */
using UnityEngine;

namespace ET
{
    public class AdInfo
    {
        /// <summary>
        /// 是否初始化广告ID
        /// </summary>
        public static bool isInit = false;
        /// <summary>
        /// APPID
        /// </summary>
        public static string AppID = "";
        /// <summary>
        /// 10:01/10:02
        /// </summary>
        public static string JL = "";
        /// <summary>
        /// 10:03
        /// </summary>
        public static string CP = "";
        /// <summary>
        /// 20:01
        /// </summary>
        public static string XX = "";
        /// <summary>
        /// 30：01
        /// </summary>
        public static string BN = "";
        /// <summary>
        /// 40：01
        /// </summary>
        public static string KP = "";
        /// <summary>
        /// 40：02
        /// </summary>
        public static string CQP = "";
        /// <summary>
        /// Overwrites all seven ids and sets isInit. No argument is checked, so empty or null ids
        /// still count as initialized, and the call always returns true. The parameters share the
        /// fields' names, so each assignment needs the AdInfo prefix; without it the value would be
        /// written back to the parameter and the static field would stay unchanged.
        /// </summary>
        public static bool InitAd(string AppID, string JL, string CP, string XX, string BN, string KP , string CQP)
        {
            AdInfo.AppID = AppID;
            AdInfo.JL = JL;
            AdInfo.CP = CP;
            AdInfo.XX = XX;
            AdInfo.BN = BN;
            AdInfo.KP = KP;
            AdInfo.CQP = CQP;
            isInit = true;
            return AdInfo.isInit;
        }

        /// <summary>
        /// These are readonly, so they keep the same lowercase value for the whole run, unlike the
        /// mutable id fields above.
        /// </summary>
        public static readonly string CUSTOM_DATA_KEY_PANGLE = "pangle";
        public static readonly string CUSTOM_DATA_KEY_GDT = "gdt";
        public static readonly string CUSTOM_DATA_KEY_KS = "ks";
        public static readonly string CUSTOM_DATA_KEY_BAIDU = "baidu";
        public static readonly string CUSTOM_DATA_KEY_SIGMOB = "sigmob";
        public static readonly string CUSTOM_DATA_KEY_KLEVIN = "klevin";
        public static readonly string CUSTOM_DATA_KEY_ADMOB = "admob";
        public static readonly string CUSTOM_DATA_KEY_MINTEGRAL = "mintegral";
        public static readonly string CUSTOM_DATA_KEY_UNITY = "unity";
        /// <summary>
        /// 穿山甲需要渲染。同时给外部广告代码设置非空id
        /// 注意：
        /// UI展示时 广点通和admob View会开启点击等功能需要穿山甲的广告CCAdNativeAdView view 参数非空，用来添加穿山甲的logo和开关
        /// </summary>
        public static readonly string TT_GDT_NATIVE_VIEW_TAG = "tt_gdt_developer_view";
        /// <summary>
        /// 设置和首次显示渲染成功后返回的父自定义小视频view（添加关闭按钮等操作）
        /// </summary>
        public static readonly string TT_GDT_NATIVE_ROOT_VIEW_TAG = "tt_gdt_developer_view_root";
        /// <summary>
        /// 设置穿山甲logo
        /// </summary>
        public static readonly string TT_GDT_NATIVE_LOGO_VIEW_TAG = "tt_gdt_developer_view_logo";
        /// <summary>
        /// In these two names ROOT comes before TAG, while the matching value above puts _root
        /// last, so copy each string exactly rather than building one from another.
        /// </summary>
        public static readonly string TT_ADMOB_NATIVE_VIEW_ROOT_TAG = "tt_admob_native_view_root_tag";
        public static readonly string TT_ADMOB_NATIVE_VIEW_TAG = "tt_admob_native_view_tag";
    }
}
