/*
 * Holds battle-wide constants and enums used by the battle players and projectiles. Several of
 * these enums are cast to int and compared with stored fields, so their numeric values matter.
 */
using UnityEngine;
namespace GameSys
{
    public class Game
    {
        public const int GAME_FRAME = 30;
        public const bool __DEBUG = false;
        public const int DECK_NUM = 8;
        public const bool __WIDTH_ATTACK = false;
        public const float __UNIT_BASE_LINE = 680f;
        public enum GameState
        {
            __GAME_STATE_NON = 0,					// なんもなし
            __GAME_STATE_WAVESTART = 1,
            __GAME_STATE_WAVEDOING = 2,
            __GAME_STATE_WAVECLEAR = 3,
            __GAME_STATE_RESULT = 4,
            __GAME_STATE_CONTINUE = 5,
            __GAME_STATE_WAKE = 6                   //お目覚めが入る
        }
        public enum ballonKind
        {
            __BALLON_CRITICAL = 0,	// クリティカル
            __BALLON_GO,			// GOー！
            __BALLON_DEFENCE,		// ガード！
            __BALLON_HP50P,			//残り半分！
            __BALLON_HP30P,			//あぶねぇ
            __BALLON_STRONG,		//つぇー！
            __BALLON_HARRY,			//はよ！
            __BALLON_COMEON,		//かゆ□
            __BALLON_WIN,			//勝ったーー
            __BALLON_E_GO,			//敵：GOー！
            __BALLON_E_DAMAGE,		//敵：痛いー
            __BALLON_E_HP30P,		//敵：あぶねぇ
            __BALLON_E_HELP,		//敵：助けてー
            __BALLON_HOME_WELCOM,	//拠点：おかえり
            __BALLON_HOME_FUNNY,	//拠点：たのしいー
            __BALLON_HOME_SLEEPY,	//拠点：眠い
            /// <summary>
            /// This is not a balloon kind. As the last member it equals the number of kinds above
            /// it, 16.
            /// </summary>
            __BALLON_MAX
        };
        #region AI
        /// <summary>
        /// Values start at 1, so an int field left at 0 matches none of these kinds.
        /// </summary>
        public enum enemyAI
        {
            __AI_TIME = 1,               //時間型
            __AI_ATTACK_FORTRESS = 2,    //要塞攻撃
            __AI_FORTRESS_HP = 3,        //要塞残りHP
            __AI_KILL_ENEMY = 4,         //敵撃破
            __AI_KILL_ENEMIES = 5,       //敵撃破
            __AI_BOSS_HP = 6,            //ボス残りHP
            __AI_LINE = 7,			     //ライン
            __AI_SUMMON_ENEMY_NUM = 8,   //主人公クリーチャー召還数
            __AI_SUMMON_UNIT_NUM = 9,     //味方クリーチャー召還数
            __AI_SUMMON_WAVE_START = 10   //ウェーブ開始時に出す
        };

        #endregion

        #region Unit
        /// <summary>
        /// The battle players compare their int side field with these values cast to int. Ability
        /// factors apply only when side equals _PLAYER, which is 0.
        /// </summary>
        public enum site
        {
            _PLAYER = 0,
            _ENEMY = 1
        };
        #endregion

        /// <summary>
        /// __TREASURE_MAXを超えたら何も無し状態
        /// </summary>
        public const int __TREASURE_MAX = 5;
    }
}
