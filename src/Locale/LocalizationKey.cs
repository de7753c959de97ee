/*
 * Names every translatable text with a fixed number, grouped by topic: interface words from 0,
 * sharing and difficulty in the 180s and 190s, instructions from 200, multiplayer from 300,
 * language names from 400, tutorial steps from 500, store texts from 600 and a single key at 700.
 * Because each value is written out, members can be moved without changing any number, but a new
 * member needs a number that is not already used.
 */
namespace Renrevel.Locale
{
    /// <summary>
    /// Localization key enums
    /// </summary>
    public enum LocalizationKey
    {
        /// <summary>
        /// The interface block runs without gaps from 0 to 75, so the first free number after it is
        /// 76.
        /// </summary>
        UI_OK = 0,
        UI_RETRY = 1,
        UI_LEAVE = 2,
        UI_CANCEL = 3,
        UI_ACCEPT = 4,
        UI_DECLINE = 5,
        UI_RESTART = 6,
        UI_CONTINUE = 7,
        UI_TRY_AGAIN = 8,
        UI_SIGN_IN = 9,
        UI_COOPERATIVE = 10,
        UI_COMPETATIVE = 11,
        UI_NO_ERRORS = 12,
        UI_SAVING_GAME = 13,
        UI_LOADING_GAME = 14,
        UI_PLAY_LOADED_GAME = 15,
        UI_FAILED_SAVE_GAME = 16,
        UI_FAILED_SOCIAL_LOGIN = 17,
        UI_LOADING_UI = 18,
        UI_GAME_PAUSED = 19,
        UI_NO_CONNECTION = 20,
        UI_SYNCHRONIZING = 21,
        UI_DATA_CORRUPTED = 22,
        UI_NO_INVITATIONS = 23,
        UI_BACK = 24,
        UI_LEVEL_COMPLETED = 25,
        UI_TIME = 26,
        UI_LEVEL = 27,
        UI_UNSUPPORTED_FEATURE = 28,
        UI_PLAY = 29,
        UI_MULTIPLAYER = 30,
        UI_ABOUT_US = 31,
        UI_SIGN_OUT = 32,
        UI_DAILY_PUZZLE = 33,
        UI_SPECIAL_PAINT = 34,
        UI_NOT_ENOUGH_PAINT = 35,
        UI_NEXT = 36,
        UI_PREVIOUS = 37,
        UI_SHAPE_MODE = 38,
        UI_SCREEN_ROTATION = 39,
        UI_SETTINGS = 40,
        UI_ROW = 41,
        UI_COLUMN = 42,
        UI_BLOCK = 43,
        UI_NEW_RECORD = 44,
        UI_LEADERBOARD = 45,
        UI_SHAPE_MODE_DESC = 46,
        UI_SCREEN_ROTATION_DESC = 47,
        UI_SHARE_VIA = 48,
        UI_HIGHLIGHT_CELLS = 49,
        UI_HIGHLIGHT_CELLS_DESC = 50,
        UI_MY_BEST_TIME = 51,
        UI_PERMISSION_REQUESTED = 52,
        UI_SAVE_PROGRESS = 53,
        UI_NEW_PUZZLE = 54,
        UI_SIGN_UP = 55,
        UI_SIGN_UP_MAILING = 56,
        UI_SIGN_UP_PRIVACY_POLICY = 57,
        UI_HUE = 58,
        UI_BRIGHTNESS = 59,
        UI_SATURATION = 60,
        UI_CHANGE_COLORS = 61,
        UI_COLOR = 62,
        UI_RESET = 63,
        UI_THANK_YOU = 64,
        UI_FAILED_SOCIAL_START = 65,
        UI_SERVICE_MISSING = 66,
        UI_SERVICE_DISABLED = 67,
        UI_SERVICES_UPDATE_REQUIRED = 68,
        UI_LEAVE_GAME_CONFIRM = 69,
        UI_LEAVE_CONFIRM = 70,
        UI_YES = 71,
        UI_NO = 72,
        UI_MORE_PUZZLES = 73,
        UI_MORE_ON_SOCIAL_MEDIA = 74,
        UI_SIGN_UP_MAILING_02 = 75,

        /// <summary>
        /// Sharing texts take 180 to 183, and difficulty names take 190 to 193 in order from very
        /// easy to hard.
        /// </summary>
        SHARE_TEXT_EMAIL = 180,
        SHARE_TEXT_SOLVED_IT = 181,
        SHARE_TEXT_TAUNT = 182,
        SHARE_TEXT_EMAIL_02 = 183,
        DIFFICULTY_VERY_EASY = 190,
        DIFFICULTY_EASY = 191,
        DIFFICULTY_MEDIUM = 192,
        DIFFICULTY_HARD = 193,
        /// <summary>
        /// Instruction numbers drift away from their names because INSTRUCTION_01B takes 201 and
        /// each A/B pair takes two slots, so INSTRUCTION_07A is 207 and INSTRUCTION_14B is 222.
        /// </summary>
        INSTRUCTION_01 = 200,
        INSTRUCTION_01B = 201,
        INSTRUCTION_02 = 202,
        INSTRUCTION_03 = 203,
        INSTRUCTION_04 = 204,
        INSTRUCTION_05 = 205,
        INSTRUCTION_06 = 206,
        INSTRUCTION_07A = 207,
        INSTRUCTION_07B = 208,
        INSTRUCTION_08A = 209,
        INSTRUCTION_08B = 210,
        INSTRUCTION_09A = 211,
        INSTRUCTION_09B = 212,
        INSTRUCTION_10A = 213,
        INSTRUCTION_10B = 214,
        INSTRUCTION_11A = 215,
        INSTRUCTION_11B = 216,
        INSTRUCTION_12A = 217,
        INSTRUCTION_12B = 218,
        INSTRUCTION_13A = 219,
        INSTRUCTION_13B = 220,
        INSTRUCTION_14A = 221,
        INSTRUCTION_14B = 222,
        /// <summary>
        /// The two instruction group headings sit apart at 250 and 251, leaving 223 to 249 unused.
        /// </summary>
        BASIC_INSTRUCTIONS = 250,
        ADVANCED_INSTRUCTIONS = 251,

        MULTIPLAYER_GAME_INVITATIONS = 300,
        MULTIPLAYER_SETUP = 301,
        MULTIPLAYER_COOPERATIVE = 302,
        MULTIPLAYER_COMPETATIVE = 303,
        MULTIPLAYER_RANDOM_OPPONENTS = 304,
        MULTIPLAYER_SELECT_OPPONENTS = 305,
        MULTIPLAYER_COOPERATIVE_DESC = 306,
        MULTIPLAYER_COMPETATIVE_DESC = 307,
        MULTIPLAYER_RANDOM_OPPONENTS_DESC = 308,
        MULTIPLAYER_SELECT_OPPONENTS_DESC = 309,
        MULTIPLAYER_DIFFICULTY = 310,
        MULTIPLAYER_CONNECTION_DROPPED = 311,
        MUTLIPLAYER_CREATE_ROOM = 312,
        MULTIPLAYER_WAITING_PLAYERS = 313,
        MULTIPLAYER_SEARCHING_PLAYERS = 314,
        MULTIPLAYER_INVITATION = 315,
        MULTIPLAYER_ROOM_EMPTY = 316,
        MULTIPLAYER_ROOM_FAILED = 317,
        MULTIPLAYER_REQUIRES_LOGIN = 318,
        MULTIPLAYER_LOADING_MESSAGE = 319,
        MULTIPLAYER_INVITATION_FROM = 320,
        /// <summary>
        /// Multiplayer texts fill 300 to 321 without gaps; C# accepts a repeated value without
        /// error, so a new key here needs 322 or higher to stay distinct.
        /// </summary>
        MULTIPLAYER_INVITATION_OPEN = 321,

        /// <summary>
        /// Each Language member's position plus 400 gives its name key for UK through KO; for
        /// example FR is 2 and LANGUAGE_FRENCH is 402.
        /// </summary>
        LANGUAGE_ENGLISH = 400,
        LANGUAGE_GERMAN = 401,
        LANGUAGE_FRENCH = 402,
        LANGUAGE_POLISH = 403,
        LANGUAGE_DUTCH = 404,
        LANGUAGE_SPANISH = 405,
        LANGUAGE_PORTUGUESE = 406,
        LANGUAGE_RUSSIAN = 407,
        LANGUAGE_KOREAN = 408,
        /// <summary>
        /// TUT_nn equals 500 plus nn, so TUT_17 is 517.
        /// </summary>
        TUT_00 = 500,
        TUT_01 = 501,
        TUT_02 = 502,
        TUT_03 = 503,
        TUT_04 = 504,
        TUT_05 = 505,
        TUT_06 = 506,
        TUT_07 = 507,
        TUT_08 = 508,
        TUT_09 = 509,
        TUT_10 = 510,
        TUT_11 = 511,
        TUT_12 = 512,
        TUT_13 = 513,
        TUT_14 = 514,
        TUT_15 = 515,
        TUT_16 = 516,
        TUT_17 = 517,
        /// <summary>
        /// Screenshot text n is 599 plus n, so STORE_SCREENSHOT_TEXT_05 is 604, and the main store
        /// text follows at 605.
        /// </summary>
        STORE_SCREENSHOT_TEXT_01 = 600,
        STORE_SCREENSHOT_TEXT_02 = 601,
        STORE_SCREENSHOT_TEXT_03 = 602,
        STORE_SCREENSHOT_TEXT_04 = 603,
        STORE_SCREENSHOT_TEXT_05 = 604,
        STORE_MAIN_TEXT = 605,

        /// <summary>
        /// Alone in the 700 range, so it cannot collide with any other group.
        /// </summary>
        MAILCHIMP_LANGUAGE_CODE = 700,
    }
}
