/*
 * Numbers each cleaning target from 0 to 30 without gaps: browser and program items first, then
 * system items, then Explorer registry history.
 */
namespace RegCoreLib.Cleaner
{
    public enum CleanerStrategyConstant
    {
        FPCookie=0,
        FX_Cookie = 1,
        FX_Cache = 2,
        FX_History = 3,
        FX_Download = 4,
        GC_Cookie = 5,
        GC_Cache = 6,
        GC_Download = 7,
        GC_History = 8,
        QT_Download = 9,
        RP_Cookie = 10,
        Safari_Cookie = 11,
        Safari_History = 12,
        Safari_FormInformation = 13,
        Skype_Data = 14,
        WM_History = 15,
        IE_Cache = 16,
        IE_History = 17,
        IE_Cookie = 18,
        IE_IndexDat = 19,
        IE_TypeURL = 20,
        /// <summary>
        /// Values 21 to 25 are system-wide targets, not tied to a browser.
        /// </summary>
        Recycle_Bin = 21,
        User_Temp = 22,
        Windows_Temp = 23,
        Recent = 24,
        Windows_Log = 25,
        /// <summary>
        /// Values 26 to 30 are Explorer history items kept in the registry.
        /// </summary>
        Exp_Open_Saved_Location=26,
        Exp_Run_History = 27,
        Exp_MRU = 28,
        Exp_Visited_Location=29,
        Exp_Search=30
    };
}
