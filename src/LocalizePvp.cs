/*
 * Exposes PvP interface text as static read-only properties, each a thin wrapper over
 * Localization.Get with a fixed key. Nothing is cached, so every read looks the key up again and
 * returns text for whatever language Localization has active at that moment. Most property names
 * equal their key, but a few differ, so search by key rather than by property name when tracing a
 * string.
 */
using UnityEngine;

public class LocalizePvp
{
    /// <summary>
    /// Room and connection status messages; the _try_again variants are separate keys, not suffixes
    /// added at runtime.
    /// </summary>
    public static string joining_room { get { return Localization.Get("joining_room"); } }
    public static string timeout { get { return Localization.Get("timeout"); } }
    public static string cannot_join_room { get { return Localization.Get("cannot_join_room"); } }
    public static string cannot_join_room_try_again { get { return Localization.Get("cannot_join_room_try_again"); } }
    public static string leaving_room { get { return Localization.Get("leaving_room"); } }
    public static string connecting { get { return Localization.Get("connecting"); } }
    public static string cannot_connect { get { return Localization.Get("cannot_connect"); } }
    public static string cannot_connect_try_again { get { return Localization.Get("cannot_connect_try_again"); } }
    public static string joining_other_room { get { return Localization.Get("joining_other_room"); } }
    public static string disconnected { get { return Localization.Get("disconnected"); } }
    public static string check_internet_try_again { get { return Localization.Get("check_internet_try_again"); } }
    public static string no_internet { get { return Localization.Get("no_internet"); } }
    public static string disconnected_try_again { get { return Localization.Get("disconnected_try_again"); } }
    /// <summary>
    /// session_end and popup_session_end are distinct keys, giving the popup its own wording.
    /// </summary>
    public static string session_end { get { return Localization.Get("session_end"); } }
    public static string popup_session_end { get { return Localization.Get("popup_session_end"); } }
    /// <summary>
    /// Resource and betting shortfall messages, one key per currency.
    /// </summary>
    public static string not_enough_resource { get { return Localization.Get("not_enough_resource"); } }
    public static string not_enough_coin_to_bet { get { return Localization.Get("not_enough_coin_to_bet"); } }
    public static string not_enough_diamond_to_bet { get { return Localization.Get("not_enough_diamond_to_bet"); } }
    /// <summary>
    /// exit_game_and_fail is a separate key from are_you_sure, so each piece is translated on its
    /// own.
    /// </summary>
    public static string are_you_sure { get { return Localization.Get("are_you_sure"); } }
    public static string exit_game_and_fail { get { return Localization.Get("exit_game_and_fail"); } }
    public static string loading { get { return Localization.Get("loading"); } }
    public static string endin { get { return Localization.Get("endin"); } }
    public static string max { get { return Localization.Get("max"); } }
    public static string season { get { return Localization.Get("season"); } }
    /// <summary>
    /// Property failed reads key lb_failed, so the name and the key differ here.
    /// </summary>
    public static string failed { get { return Localization.Get("lb_failed"); } }
    /// <summary>
    /// The labels that follow keep the lb_ prefix in both property name and key.
    /// </summary>
    public static string lb_coins { get { return Localization.Get("lb_coins"); } }
    public static string lb_diamonds { get { return Localization.Get("lb_diamonds"); } }
    public static string lb_addPoint { get { return Localization.Get("lb_addPoint"); } }
    public static string lb_subPoint { get { return Localization.Get("lb_subPoint"); } }
    public static string lb_points { get { return Localization.Get("lb_points"); } }
    /// <summary>
    /// Three rematch messages, each under its own key.
    /// </summary>
    public static string lb_rematch_otherWant { get { return Localization.Get("lb_rematch_otherWant"); } }
    public static string lb_rematch_otherExit { get { return Localization.Get("lb_rematch_otherExit"); } }
    public static string lb_rematch_waitingAccept { get { return Localization.Get("lb_rematch_waitingAccept"); } }
    public static string cannot_load_data_try_again { get { return Localization.Get("cannot_load_data_try_again"); } }
	public static string waiting { get { return Localization.Get("waiting"); } }

    /// <summary>
    /// Rank tier names from bronze to diamond, one key each.
    /// </summary>
    public static string rank_bronze { get { return Localization.Get("rank_bronze"); } }
    public static string rank_silver { get { return Localization.Get("rank_silver"); } }
    public static string rank_gold { get { return Localization.Get("rank_gold"); } }
    public static string rank_platinum { get { return Localization.Get("rank_platinum"); } }
    public static string rank_diamond { get { return Localization.Get("rank_diamond"); } }
    /// <summary>
    /// pvpTip1 to pvpTip3 map to keys lb_tip_9 to lb_tip_11, an offset of 8; changing which tips
    /// appear means changing these keys.
    /// </summary>
    public static string pvpTip1 { get { return Localization.Get("lb_tip_9"); } }
    public static string pvpTip2 { get { return Localization.Get("lb_tip_10"); } }
    public static string pvpTip3 { get { return Localization.Get("lb_tip_11"); } }

    /// <summary>
    /// need_ship reads key lb_need_ship, another property whose name differs from its key.
    /// </summary>
    public static string btn_war { get { return Localization.Get("btn_war"); } }
    public static string need_ship { get { return Localization.Get("lb_need_ship"); } }
}
