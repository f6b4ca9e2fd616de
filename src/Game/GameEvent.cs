/*
 * Plain data holder with no constructor or logic; the sender fills the public fields and receivers
 * branch on type.
 */
using UnityEngine;

namespace Game
{
    public class GameEvent
    {
        /// <summary>
        /// This and the other reference fields stay null unless the sender assigns them.
        /// </summary>
        public GameObject fireingObject;
        public GameEventType type;
        public GameObject Data;
        public string message;

        /// <summary>
        /// Members take implicit values from zero upward, so inserting one renumbers the rest.
        /// </summary>
        public enum GameEventType
        {
            // Notification sent when the player earned an achievement
            ACHIEVEMENT_EARNED,
            ACHIEVEMENT_NOT_EARNED_YET,
            START_GAME_NEW,
            START_GAME_CONTINUE,
            START_GAME_RETRY,
            PLAYER_WRECKED,
            PLAYER_ITEM_PICKUP,
            PLAYER_RULE_REACHED,
            DAILY_LETTER_FOUND,
            END_GAME,
            SHOW_GAME_OVER,
            SHOW_STORE,
            SHOW_CARS,
            SHOW_MAIN_MENU,
            SHOW_MISSION_MENU,
            QUIT_IN_GAME,
            SHOW_PLAYER_MESSAGE,
            SHOW_IN_APP_PURCHASES,
            COIN_ADDITION
        }
    }
}
