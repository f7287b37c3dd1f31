/*
 * Holds the state of the current video ad play in static fields. SetVideoPoint picks the
 * placement, SetTimerStart and SetTimerEnd record timestamps and derive a duration, and SetClear
 * resets most fields between plays. SetTimerStart must run before SetTimerEnd, or time becomes -1.
 * A separate TiXian cool-down is tracked by SetTiXianTime, GetTiXianCD and GetTiXianWaitTime, all
 * comparing against GlobalOperate.GetTimeStampLong.
 */
using UnityEngine;
using ET;

namespace ET
{
    public class VideoInfo
    {
        public static string guanggao_type = "GroMore";//对应ado_type;
        /// <summary>
        /// 红包id
        /// </summary>
        public static string hongBaoId = "";
        public static string is_low = "";//是否最低广告
        public static string key = "";
        public static string mCpm = "";
        public static string id = "";
        public static string show_stime = "";
        public static string video_point = "caishenhongbao";
        public static string ecpm = "";
        public static int isOnClick = 0;
        public static string pkg = "";
        public static int is_jump = 0;
        public static string reqBiddingType = "";
        public static string requestId = "";
        public static string platformName = "";
        public static long video_time = -1;
        public static string show_etime = "";
        public static string aid = "";
        public static string qid = "";
        public static int rewardVerify = 0;//视频验证（0未验证，1验证，2播放完成）
        public static string timer_start = "";
        public static string timer_end = "";
        public static int videoPoint = -1;
        public static long time = 0;
        public static long show_etime_point = 0;//显示结束时间;
        /// <summary>
        /// The 15 * 1000 here and the division by 1000f below treat GetTimeStampLong values as
        /// milliseconds, giving 15 seconds.
        /// </summary>
        public static long TiXian_CD = 15 * 1000;//冷却时间
        /// <summary>
        /// Starts at 0, so the cool-down counts as over until SetTiXianTime is first called.
        /// </summary>
        public static long tx_previous_time = 0;
        /// <summary>
        /// 设置提现多长时间之前的时间戳
        /// </summary>
        public static void SetTiXianTime()
        {
            // long.Parse throws if GetTimeStampLong returns non-numeric text.
            tx_previous_time = long.Parse(GlobalOperate.GetTimeStampLong());
        }
        /// <summary>
        /// 返回提现冷却是否结束
        /// </summary>
        /// <returns></returns>
        public static bool GetTiXianCD()
        {
            long timenow = long.Parse(GlobalOperate.GetTimeStampLong());
            // The comparison is strictly greater: with tx_previous_time at 1,000,000 the check is
            // false at 1,015,000 and true at 1,015,001.
            if(timenow> tx_previous_time+ TiXian_CD)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取剩余冷却等待时间
        /// </summary>
        /// <returns></returns>
        public static int GetTiXianWaitTime()
        {
            long timenow = long.Parse(GlobalOperate.GetTimeStampLong());
            if (timenow < tx_previous_time + TiXian_CD)
            {
                // The remaining milliseconds are divided by 1000 and truncated by the int cast;
                // for example, 4,500 ms left gives 4. With under 1,000 ms left this returns 0
                // while GetTiXianCD is still false.
                return (int)Mathf.Abs((tx_previous_time + TiXian_CD-timenow) / 1000f);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Leaves guanggao_type, is_low, time, show_etime_point and the TiXian cool-down untouched.
        /// mCpm becomes "-1" rather than empty. video_point becomes empty instead of its initial
        /// "caishenhongbao", so SetVideoPoint is needed before the next play sets a placement.
        /// </summary>
        public static void SetClear()
        {
            hongBaoId = "";
            key = "";
            mCpm = "-1";
            id = "";
            show_stime = "";
            video_point = "";
            ecpm = "";
            isOnClick = 0;
            pkg = "";
            is_jump = 0;
            reqBiddingType = "";
            requestId = "";
            platformName = "";
            video_time = -1;
            show_etime = "";
            aid = "";
            qid = "";
            timer_start = "";
            timer_end = ""; 
            videoPoint = -1;
            rewardVerify = 0;
        } 
        /// <param name="index">		0气泡视频
        ///		1体力视频
        ///		2加速浇水收获视频
        ///		3提现视频 </param>
        public static void SetVideoPoint(int index = 0)
        {
            videoPoint = index;
            // An index outside 0 to 3 still stores videoPoint but leaves video_point at its
            // previous text.
            switch (index)
            {
                case 0:
                    video_point = "qp_fulihongbao";
                    break;
                case 1:
                    video_point = "tili";
                    break;
                case 2:
                    video_point = "caishenhongbao";
                    break;
                case 3:
                    video_point = "qianbaotixian";
                    break;
            }
        }
        public static int GetVideoPoint()
        {
            return videoPoint;
        }
        /// <summary>
        ///	视频位置 (value = [气泡视频,体力视频,加速浇水收获视频,提现视频])*必填
        /// </summary>
        /// <returns></returns>
        public static string GetVideoPointByString()
        {

            // Reads videoPoint, so it reflects the last SetVideoPoint index even when that index
            // had no matching video_point text.
            switch (videoPoint)
            {
                case 0:
                    return "气泡视频";
                case 1:
                    return "体力视频";
                case 2:
                    return "加速浇水收获视频";
                case 3:
                    return "提现视频";
            }
            // Any other value, including -1 after SetClear, gives this fallback text.
            return "空位置";
        }
        //视频开始播放事件*必填
        public static void SetTimerStart()
        {
            timer_start = GlobalOperate.GetTimeStampLong();
        }
        /// <summary>
        /// 视频结束时间*必填
        /// </summary>
        public static void SetTimerEnd()
        {
            timer_end = GlobalOperate.GetTimeStampLong();
            // GetTimeStampLong is read a second time here, so show_etime_point may differ slightly
            // from timer_end.
            show_etime_point = long.Parse(GlobalOperate.GetTimeStampLong());
            if (!string.IsNullOrEmpty(timer_start))
            {
                // Both strings must parse as longs, and the difference is in timestamp units; for
                // example, start 1,000 and end 31,000 give 30,000.
                time = long.Parse(timer_end) - long.Parse(timer_start);
            }
            else
            {
                time = -1;
            }
            video_time = (time);
            // Shifting left by 12 multiplies by 4,096; for example, 30,000 becomes 122,880,000 and
            // -1 becomes -4,096.
            video_time = video_time << 12;
        }
    }
}
