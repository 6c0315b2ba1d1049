/*
 * Holds the single game-state value that other scripts read through a static instance, along with
 * the key strings they use for saved preferences and room properties. Awake keeps the first
 * instance alive across scene loads and destroys any later duplicate object.
 */
using UnityEngine;


public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;



    public enum GAMESTATE
    {
        BIRD_INCOMING,
        ZOOMING_OUT,
        DROP_EGG,
        START,
        START_ANIM_COMPLETE,
        PAUSE,
        GAMEOVER
    }

    public enum EGG_TYPE
    {
        WHITE_EGG,
        GOLDEN_EGG
    }

    public enum LEVEL_MODE
    {
        FIXED_EGG_BALL,
        FIXED_TIME,
        CONSECUTIVE,
        DONTMISS,
        FIXED_EGG_BALL_SPEEDUP,
        YELLOW_EGGS,
        BREAK_TWO,
        BREAK_THREE,
        HIGHSCORE,
        MULTIPLAYER
    }

    /// <summary>
    /// Other scripts check this for START before running gameplay, such as dragging the catapult
    /// and dropping eggs.
    /// </summary>
    public GAMESTATE mCurrentState;
    /// <summary>
    /// Keys passed to PlayerPrefs, for example HIGHSCORE_KEY for the stored best score.
    /// </summary>
    public string GOLDENEGG_KEY = "golden_egg";
    public string WHITEEGG_KEY = "white_egg";
    public string GOLDENEGG_AVAILABLE_KEY = "golden_egg_available";
    public string TOTAL_SCORE_KEY = "total_score";
    public string LAST_SCORE_KEY = "last_score";
    public string HIGHSCORE_KEY = "highscore";
    public string HIGHEST_LEVEL_KEY = "highest_level";
    public string TOTAL_PLAY_KEY = "total_play";
    public string GROUP_PLAY_KEY = "group_play";
    public string GROUP_PLAY_WIN_KEY = "group_play_win";
    public string HIGHEST_CHICK_EGG_SCORE_KEY = "highest_chick_egg_score";
    public string AUDIO_KEY = "audio_mute";
    public string MULTIPLAYER_PLAYER_ID_KEY = "player_id_multiplayer";
    public string COLOR_INDEX_ROOM_PROPERTIES = "ci";
    public string INTRO_TEXT_KEY = "intro_text";

    public string TOTAL_PLAYER_IN_ROOM_KEY = "np";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy takes effect at the end of the frame, so the DontDestroyOnLoad call below
            // still runs on the duplicate before it is removed.
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
