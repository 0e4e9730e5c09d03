namespace Zats.Services
{
    /// <summary>
    /// Represents noise levels in db
    /// </summary>
    public enum DbLevels
    {
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The db0
        /// </summary>
        db0 = 0,

        /// <summary>
        /// The db5
        /// </summary>
        db5 = 5,

        /// <summary>
        /// The db10
        /// </summary>
        db10 = 10,

        /// <summary>
        /// The db20
        /// </summary>
        db20 = 20,

        /// <summary>
        /// The db25
        /// </summary>
        db25 = 25,

        /// <summary>
        /// The db30
        /// </summary>
        db30 = 30,

        /// <summary>
        /// The db35
        /// </summary>
        db35 = 35,

        /// <summary>
        /// The db40
        /// </summary>
        db40 = 40,

        /// <summary>
        /// The db41
        /// </summary>
        db41 = 41,

        /// <summary>
        /// The db42
        /// </summary>
        db42 = 42,

        /// <summary>
        /// The db43
        /// </summary>
        db43 = 43,

        /// <summary>
        /// The db44
        /// </summary>
        db44 = 44,

        /// <summary>
        /// The db45
        /// </summary>
        db45 = 45,

        /// <summary>
        /// The db46
        /// </summary>
        db46 = 46,

        /// <summary>
        /// The db47
        /// </summary>
        db47 = 47,

        /// <summary>
        /// The db48
        /// </summary>
        db48 = 48,

        /// <summary>
        /// The db49
        /// </summary>
        db49 = 49,

        /// <summary>
        /// The db50
        /// </summary>
        db50 = 50,

        /// <summary>
        /// The db51
        /// </summary>
        db51 = 51,

        /// <summary>
        /// The db52
        /// </summary>
        db52 = 52,

        /// <summary>
        /// The db53
        /// </summary>
        db53 = 53,

        /// <summary>
        /// The db54
        /// </summary>
        db54 = 54,

        /// <summary>
        /// The db55
        /// </summary>
        db55 = 55,

        /// <summary>
        /// The db56
        /// </summary>
        db56 = 56,

        /// <summary>
        /// The db57
        /// </summary>
        db57 = 57,

        /// <summary>
        /// The db58
        /// </summary>
        db58 = 58,

        /// <summary>
        /// The db59
        /// </summary>
        db59 = 59,

        /// <summary>
        /// The db60
        /// </summary>
        db60 = 60,

        /// <summary>
        /// The db61
        /// </summary>
        db61 = 61,

        /// <summary>
        /// The db62
        /// </summary>
        db62 = 62,

        /// <summary>
        /// The db63
        /// </summary>
        db63 = 63,

        /// <summary>
        /// The db64
        /// </summary>
        db64 = 64,

        /// <summary>
        /// The db65
        /// </summary>
        db65 = 65,

        /// <summary>
        /// The db66
        /// </summary>
        db66 = 66,

        /// <summary>
        /// The db67
        /// </summary>
        db67 = 67,

        /// <summary>
        /// The db68
        /// </summary>
        db68 = 68,

        /// <summary>
        /// The db69
        /// </summary>
        db69 = 69,

        /// <summary>
        /// The db70
        /// </summary>
        db70 = 70,

        /// <summary>
        /// The db71
        /// </summary>
        db71 = 71,

        /// <summary>
        /// The db72
        /// </summary>
        db72 = 72,

        /// <summary>
        /// The db73
        /// </summary>
        db73 = 73,

        /// <summary>
        /// The db74
        /// </summary>
        db74 = 74,

        /// <summary>
        /// The db75
        /// </summary>
        db75 = 75,

        /// <summary>
        /// The db76
        /// </summary>
        db76 = 76,

        /// <summary>
        /// The db77
        /// </summary>
        db77 = 77,

        /// <summary>
        /// The db78
        /// </summary>
        db78 = 78,

        /// <summary>
        /// The db79
        /// </summary>
        db79 = 79,

        /// <summary>
        /// The db80
        /// </summary>
        db80 = 80,

        /// <summary>
        /// The db85
        /// </summary>
        db85 = 85,

        /// <summary>
        /// The db90
        /// </summary>
        db90 = 90,

        /// <summary>
        /// The db95
        /// </summary>
        db95 = 95
    }
}
