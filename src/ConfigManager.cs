/*
 * Loads every configuration table the game uses and signals the caller once all of them are ready.
 * LoadAllConfig hands a coroutine to GameDefine.Mono. That coroutine first calls Init on each of
 * 306 Config_t_ classes in one pass, and only then checks each class's static Singleton, yielding
 * a frame while it is still null. The two passes are linked only by this rule: a non-null
 * Singleton is taken to mean the table is usable. After the last check passes, the coroutine logs
 * a fixed count and invokes the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Has no fields and no instance members, so nothing needs to create it. Adding a table takes three
/// edits here: an Init call, a matching wait loop, and raising the count in the final log message.
/// </summary>
public class ConfigManager {
    /// <summary>
    /// Starts the load and returns without waiting for it to finish. In Unity, StartCoroutine runs
    /// the enumerator at once up to its first yield, so all 306 Init calls have been made before
    /// this method returns; any waiting happens on later frames. onLoaded may be null. Calling this
    /// a second time starts a second, independent coroutine. That coroutine repeats every Init call
    /// and every wait, and each coroutine invokes its own callback.
    /// </summary>
    public static void LoadAllConfig(System.Action onLoaded) {
        // The coroutine belongs to the object GameDefine.Mono refers to, not to this static class.
        // In Unity, a coroutine stops when the MonoBehaviour running it is destroyed or its
        // GameObject is deactivated, and onLoaded is then never called.
        GameDefine.Mono.StartCoroutine(EtorLoad(onLoaded));
    }

    /// <summary>
    /// Works in two passes: it issues every Init first and then waits for every result, so any work
    /// an Init leaves running can overlap with the others. If every Singleton is already set when
    /// the waits begin, the enumerator never yields, and onLoaded runs inside the StartCoroutine
    /// call in LoadAllConfig. There is no timeout. A Singleton that stays null keeps the coroutine
    /// yielding one frame at a time, and onLoaded is never reached.
    /// </summary>
    private static IEnumerator EtorLoad(System.Action onLoaded) {
        // First pass: the Init calls run back to back in the same frame, with no yield between
        // them. The wait loops below check the classes in this same order. Correctness does not
        // depend on that order, but matching lists make a missing pair easy to spot. An exception
        // thrown from any Init ends the coroutine at that call: the Init calls after it are not
        // made, no wait runs, and onLoaded is not invoked.
        Config_t_account.Init();
        Config_t_achievement.Init();
        Config_t_achievement_reward.Init();
        Config_t_activateflying.Init();
        Config_t_active.Init();
        Config_t_active_shop.Init();
        Config_t_activie_doublepoint.Init();
        Config_t_activity.Init();
        Config_t_activity_7day_fight.Init();
        Config_t_activity_7day_fight_reward.Init();
        Config_t_activity_Activetask.Init();
        Config_t_activity_Activeweeklytask.Init();
        Config_t_activity_card_reward.Init();
        Config_t_activity_coupon.Init();
        Config_t_activity_exchange.Init();
        Config_t_activity_idolroad_constant.Init();
        Config_t_activity_idolroad_recycle.Init();
        Config_t_activity_Limitedtimepurchase.Init();
        Config_t_activity_liuxinyu.Init();
        Config_t_activity_recharge_shopping.Init();
        Config_t_activity_recharge_shopping1.Init();
        Config_t_activity_redpacket.Init();
        Config_t_activity_starlight_buylevel.Init();
        Config_t_activity_starlight_level.Init();
        Config_t_activity_starlight_recharge.Init();
        Config_t_activity_welfare_egg.Init();
        Config_t_activity_welfare_spirithatch.Init();
        Config_t_animation_card.Init();
        Config_t_anim_emotion.Init();
        Config_t_anim_emotion_frame.Init();
        Config_t_aquarium_capacity.Init();
        Config_t_aquarium_constant.Init();
        Config_t_aquarium_exchange.Init();
        Config_t_aquarium_hunger.Init();
        Config_t_aquarium_recycle.Init();
        Config_t_area.Init();
        Config_t_awaken_suit.Init();
        Config_t_baby_anim_emotion.Init();
        Config_t_baby_constant.Init();
        Config_t_baby_friend.Init();
        Config_t_baby_initial.Init();
        Config_t_baby_intimacy.Init();
        Config_t_baby_language.Init();
        Config_t_baby_seven_piece_puzzle.Init();
        Config_t_baby_star.Init();
        Config_t_baby_study1.Init();
        Config_t_baby_study2.Init();
        Config_t_baby_study3.Init();
        Config_t_baby_travel_handbook.Init();
        Config_t_baby_travel_item.Init();
        Config_t_baby_travel_photo.Init();
        Config_t_ball_constant.Init();
        Config_t_ball_gift.Init();
        Config_t_ball_opentime.Init();
        Config_t_ball_rank_award.Init();
        Config_t_beautify_bubble.Init();
        Config_t_beautify_card.Init();
        Config_t_bgm.Init();
        Config_t_blindbox.Init();
        Config_t_blindbox_billboard.Init();
        Config_t_blindbox_coupon.Init();
        Config_t_blindbox_series.Init();
        Config_t_catwalk.Init();
        Config_t_catwalk_npc.Init();
        Config_t_catwalk_part.Init();
        Config_t_catwalk_rank_award.Init();
        Config_t_catwalk_stage.Init();
        Config_t_catwalk_story.Init();
        Config_t_catwalk_tag.Init();
        Config_t_change_line.Init();
        Config_t_check.Init();
        Config_t_cloth_scene.Init();
        // Every call here has the same shape: a static Init with no arguments and no result used.
        // None of them can report failure back to this coroutine except by throwing. The only
        // later signal is the matching Singleton.
        Config_t_common.Init();
        Config_t_consume.Init();
        Config_t_cumulative_check_days.Init();
        Config_t_customerservice.Init();
        Config_t_dancecompany_war.Init();
        Config_t_dancecompany_war_constant.Init();
        Config_t_dancecompany_war_rank.Init();
        Config_t_dancecompany_war_reward.Init();
        Config_t_dancecompany_war_theme.Init();
        Config_t_dancer_gift.Init();
        Config_t_dance_classification.Init();
        Config_t_dance_company_facilities.Init();
        Config_t_dance_company_hot_spring.Init();
        Config_t_dance_company_jurisdiction.Init();
        Config_t_dance_company_soap.Init();
        Config_t_dance_company_stage.Init();
        Config_t_dance_company_tree.Init();
        Config_t_dance_company_upgrade.Init();
        Config_t_dance_partner.Init();
        Config_t_dance_skill.Init();
        Config_t_default_fashion.Init();
        Config_t_discolor.Init();
        Config_t_Dressup.Init();
        Config_t_drop.Init();
        Config_t_equip.Init();
        Config_t_equip_attribute.Init();
        Config_t_equip_part_constant.Init();
        Config_t_equip_score_constant.Init();
        Config_t_equip_upgrade_consume_detail.Init();
        Config_t_equip_upgrade_success_rate.Init();
        Config_t_facebook.Init();
        Config_t_family_exchange.Init();
        Config_t_family_head_frame.Init();
        Config_t_fishing.Init();
        Config_t_fishing_bait.Init();
        Config_t_fishing_catch.Init();
        Config_t_fishing_handbook.Init();
        Config_t_footprint.Init();
        Config_t_functional_description.Init();
        Config_t_gailu.Init();
        Config_t_gain_quest_obtain.Init();
        Config_t_gain_quest_obtain_suit.Init();
        Config_t_gain_quest_obtain_tab.Init();
        Config_t_game_config.Init();
        Config_t_gift.Init();
        Config_t_god.Init();
        Config_t_god_constant.Init();
        Config_t_god_level.Init();
        Config_t_god_pray.Init();
        Config_t_god_rank_reward.Init();
        Config_t_god_sacrifice.Init();
        Config_t_guidance_of_growth.Init();
        Config_t_Headframe.Init();
        Config_t_help.Init();
        Config_t_home_constant.Init();
        Config_t_home_fertilizer.Init();
        Config_t_home_field.Init();
        Config_t_home_furniture.Init();
        Config_t_home_furniture_suit.Init();
        Config_t_home_helppoint.Init();
        Config_t_home_level.Init();
        Config_t_home_npc.Init();
        Config_t_home_order.Init();
        Config_t_home_order_number.Init();
        Config_t_home_pet.Init();
        Config_t_home_purchase.Init();
        Config_t_home_room.Init();
        Config_t_home_seed.Init();
        Config_t_home_warehouse.Init();
        Config_t_idollevel.Init();
        Config_t_idolroad_chapter.Init();
        Config_t_idolroad_event.Init();
        Config_t_idolroad_level.Init();
        Config_t_idolshop.Init();
        Config_t_Illustratedhandbook.Init();
        Config_t_Illustratedhandbook_activity.Init();
        Config_t_Illustratedhandbook_Mall.Init();
        // This coroutine orders only the calls, not their completion. When one table's Init runs,
        // a table initialized earlier may still have a null Singleton, because no wait runs until
        // every Init has been called. An Init that reads another table through its Singleton
        // cannot rely on its place in this list.
        Config_t_item.Init();
        Config_t_ItemExchange.Init();
        Config_t_item_show.Init();
        Config_t_jump.Init();
        Config_t_level.Init();
        Config_t_levellock.Init();
        Config_t_light_star.Init();
        Config_t_lovers_diary.Init();
        Config_t_lovers_intimacy.Init();
        Config_t_lovers_level.Init();
        Config_t_luckyroulette.Init();
        Config_t_luckyroulette_reward.Init();
        Config_t_mall_billboard.Init();
        Config_t_marry_npc.Init();
        Config_t_marry_ring.Init();
        Config_t_marry_ring_effect.Init();
        Config_t_marry_tree.Init();
        Config_t_master_active.Init();
        Config_t_master_bond.Init();
        Config_t_master_constant.Init();
        Config_t_master_graduation.Init();
        Config_t_master_level.Init();
        Config_t_master_rank.Init();
        Config_t_master_reputation.Init();
        Config_t_master_tag.Init();
        Config_t_master_tips.Init();
        Config_t_match_constant.Init();
        Config_t_match_reward.Init();
        Config_t_match_reward_pre.Init();
        Config_t_match_robot.Init();
        Config_t_match_robot_quality.Init();
        Config_t_match_rule.Init();
        Config_t_mood.Init();
        Config_t_motion.Init();
        Config_t_music.Init();
        Config_t_music_anim_item.Init();
        Config_t_name.Init();
        Config_t_newsflash.Init();
        Config_t_noobgift.Init();
        Config_t_noteskin.Init();
        Config_t_notice.Init();
        Config_t_novice_guide_premium.Init();
        Config_t_partyisland_bet.Init();
        Config_t_partyisland_bet_activity.Init();
        Config_t_partyisland_bet_bot.Init();
        Config_t_partyisland_bet_rank.Init();
        Config_t_partyisland_constant.Init();
        Config_t_partyisland_firework.Init();
        Config_t_partyisland_firework_opentime.Init();
        Config_t_partyisland_firework_rank.Init();
        Config_t_partyisland_game.Init();
        Config_t_partyisland_gamebite.Init();
        Config_t_partyisland_gamelink.Init();
        Config_t_partyisland_gift.Init();
        Config_t_partyisland_message.Init();
        Config_t_partyisland_piano.Init();
        Config_t_partyisland_state.Init();
        Config_t_partyisland_state_beg.Init();
        Config_t_partyroom.Init();
        Config_t_perform_album.Init();
        Config_t_perform_assist.Init();
        Config_t_perform_music.Init();
        Config_t_perform_theme.Init();
        Config_t_personal_name.Init();
        Config_t_pinenuts_shop.Init();
        Config_t_pokedex.Init();
        Config_t_pray.Init();
        Config_t_pray_point.Init();
        Config_t_present.Init();
        Config_t_purchase_channel.Init();
        Config_t_purchase_times.Init();
        Config_t_quest.Init();
        Config_t_quest_condition.Init();
        Config_t_quest_cp_random.Init();
        Config_t_quest_encounter.Init();
        Config_t_quest_hint.Init();
        Config_t_quest_monthly.Init();
        Config_t_quest_monthly_config.Init();
        Config_t_ranktime.Init();
        Config_t_rebate_config.Init();
        // A table can be initialized twice, either by listing it twice here or by a second
        // LoadAllConfig call. Its wait loop still checks only that Singleton is non-null, so it
        // cannot tell the two loads apart.
        Config_t_Recharge.Init();
        Config_t_RechargeFirst.Init();
        Config_t_Recharge_CN_activity.Init();
        Config_t_scene.Init();
        Config_t_scene_interaction.Init();
        Config_t_scene_pay.Init();
        Config_t_settlement_coefficient.Init();
        Config_t_ShoppingStreet.Init();
        Config_t_ShoppingStreet_board.Init();
        Config_t_ShoppingStreet_NPC.Init();
        Config_t_shop_mystic.Init();
        Config_t_soundlist.Init();
        Config_t_spirit.Init();
        Config_t_spirit_attribute.Init();
        Config_t_spirit_break.Init();
        Config_t_spirit_catch.Init();
        Config_t_spirit_catchgame.Init();
        Config_t_spirit_catch_drop.Init();
        Config_t_spirit_chara.Init();
        Config_t_spirit_exchange.Init();
        Config_t_spirit_fight_area.Init();
        Config_t_spirit_fight_chapter.Init();
        Config_t_spirit_fight_constant.Init();
        Config_t_spirit_fight_monster.Init();
        Config_t_spirit_fight_monsterlevel.Init();
        Config_t_spirit_gather.Init();
        Config_t_spirit_hatch.Init();
        Config_t_spirit_hatch_constant.Init();
        Config_t_spirit_level.Init();
        Config_t_spirit_magic.Init();
        Config_t_spirit_medicament.Init();
        Config_t_spirit_quest.Init();
        Config_t_spirit_refresh.Init();
        Config_t_spirit_shop.Init();
        Config_t_spirit_shop_constant.Init();
        Config_t_spirit_skill.Init();
        Config_t_spirit_skill_animation.Init();
        Config_t_spirit_skill_effect.Init();
        Config_t_spirit_skill_effectlist.Init();
        Config_t_star_sign.Init();
        Config_t_star_sign_boss.Init();
        Config_t_star_sign_skill.Init();
        Config_t_star_synthetise.Init();
        Config_t_sticker.Init();
        Config_t_sticker_details.Init();
        Config_t_summit_duel.Init();
        Config_t_summit_duel_rank.Init();
        Config_t_sundry.Init();
        Config_t_symbol.Init();
        Config_t_synthetise.Init();
        Config_t_system_config.Init();
        Config_t_teambattle_debuff.Init();
        Config_t_teambattle_music.Init();
        Config_t_teambattle_reward.Init();
        Config_t_teambattle_time.Init();
        Config_t_tips.Init();
        Config_t_title.Init();
        Config_t_Transformation.Init();
        Config_t_tuanzigift.Init();
        Config_t_vip.Init();
        Config_t_vipcontent.Init();
        Config_t_VIPgift.Init();
        Config_t_vip_animation.Init();
        Config_t_wish_pool.Init();
        Config_t_wish_pool_exchange.Init();
        Config_t_Witchshop.Init();
        Config_t_world_constant.Init();
        Config_t_world_dance.Init();
        Config_t_world_exchange.Init();
        Config_t_world_firework.Init();
        Config_t_world_firework_refresh.Init();
        Config_t_world_guide.Init();
        Config_t_world_jigsaw.Init();
        Config_t_world_jigsaw_piece.Init();
        Config_t_world_npc.Init();
        Config_t_world_npc_function.Init();
        // Last of the 306 Init calls. A table added after it also needs a wait loop after the
        // yachtrule loop, and the count in the log message must go up by one.
        Config_t_yachtrule.Init();

        // Second pass: each loop re-reads the static Singleton once per frame until it is
        // non-null. yield return null resumes on the next frame and is not scaled by
        // Time.timeScale, so a paused game still finishes loading. Trace: suppose account becomes
        // ready in frame 3, counting the Init frame as frame 0. Its loop fails in frames 0, 1 and
        // 2, so it yields three times. If achievement was ready by frame 2, the next loop checks
        // once and passes without yielding.
        while (Config_t_account.Singleton == null) {
            yield return null;
        }

        // The loops run one after another, but every table was started before the first loop. The
        // total wait is therefore set by the slowest table, not by the sum of their times. Example
        // with three tables ready at frames 4, 1 and 6: the first loop yields 4 times, the second
        // passes at once in frame 4, and the third yields twice more. The second pass ends in
        // frame 6.
        while (Config_t_achievement.Singleton == null) {
            yield return null;
        }

        while (Config_t_achievement_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_activateflying.Singleton == null) {
            yield return null;
        }

        while (Config_t_active.Singleton == null) {
            yield return null;
        }

        while (Config_t_active_shop.Singleton == null) {
            yield return null;
        }

        while (Config_t_activie_doublepoint.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_7day_fight.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_7day_fight_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_Activetask.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_Activeweeklytask.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_card_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_coupon.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_exchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_idolroad_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_idolroad_recycle.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_Limitedtimepurchase.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_liuxinyu.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_recharge_shopping.Singleton == null) {
            yield return null;
        }

        // No loop reads a value that another loop sets. Two loops can be swapped, or a new one
        // inserted anywhere in this pass, without changing the frame in which onLoaded runs.
        while (Config_t_activity_recharge_shopping1.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_redpacket.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_starlight_buylevel.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_starlight_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_starlight_recharge.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_welfare_egg.Singleton == null) {
            yield return null;
        }

        while (Config_t_activity_welfare_spirithatch.Singleton == null) {
            yield return null;
        }

        while (Config_t_animation_card.Singleton == null) {
            yield return null;
        }

        while (Config_t_anim_emotion.Singleton == null) {
            yield return null;
        }

        while (Config_t_anim_emotion_frame.Singleton == null) {
            yield return null;
        }

        while (Config_t_aquarium_capacity.Singleton == null) {
            yield return null;
        }

        while (Config_t_aquarium_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_aquarium_exchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_aquarium_hunger.Singleton == null) {
            yield return null;
        }

        while (Config_t_aquarium_recycle.Singleton == null) {
            yield return null;
        }

        // A loop only reads Singleton; nothing in this coroutine ever assigns or clears it. If a
        // table class set its Singleton back to null after its loop had passed, no later loop
        // would notice, because each loop checks only its own table.
        while (Config_t_area.Singleton == null) {
            yield return null;
        }

        while (Config_t_awaken_suit.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_anim_emotion.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_friend.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_initial.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_intimacy.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_language.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_seven_piece_puzzle.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_star.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_study1.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_study2.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_study3.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_travel_handbook.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_travel_item.Singleton == null) {
            yield return null;
        }

        while (Config_t_baby_travel_photo.Singleton == null) {
            yield return null;
        }

        while (Config_t_ball_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_ball_gift.Singleton == null) {
            yield return null;
        }

        while (Config_t_ball_opentime.Singleton == null) {
            yield return null;
        }

        while (Config_t_ball_rank_award.Singleton == null) {
            yield return null;
        }

        while (Config_t_beautify_bubble.Singleton == null) {
            yield return null;
        }

        while (Config_t_beautify_card.Singleton == null) {
            yield return null;
        }

        // Worked number: at 60 frames per second, a table whose Singleton is set 1.5 seconds after
        // its Init holds its loop for about 90 frames. Loops after it whose tables are already
        // ready add no further frames.
        while (Config_t_bgm.Singleton == null) {
            yield return null;
        }

        while (Config_t_blindbox.Singleton == null) {
            yield return null;
        }

        while (Config_t_blindbox_billboard.Singleton == null) {
            yield return null;
        }

        while (Config_t_blindbox_coupon.Singleton == null) {
            yield return null;
        }

        while (Config_t_blindbox_series.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk_npc.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk_part.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk_rank_award.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk_stage.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk_story.Singleton == null) {
            yield return null;
        }

        while (Config_t_catwalk_tag.Singleton == null) {
            yield return null;
        }

        while (Config_t_change_line.Singleton == null) {
            yield return null;
        }

        while (Config_t_check.Singleton == null) {
            yield return null;
        }

        while (Config_t_cloth_scene.Singleton == null) {
            yield return null;
        }

        // Checking a table that is already loaded costs one static read and no frame. In the frame
        // where the slowest table turns ready, all the remaining satisfied loops can pass in one
        // go.
        while (Config_t_common.Singleton == null) {
            yield return null;
        }

        while (Config_t_consume.Singleton == null) {
            yield return null;
        }

        while (Config_t_cumulative_check_days.Singleton == null) {
            yield return null;
        }

        while (Config_t_customerservice.Singleton == null) {
            yield return null;
        }

        while (Config_t_dancecompany_war.Singleton == null) {
            yield return null;
        }

        while (Config_t_dancecompany_war_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_dancecompany_war_rank.Singleton == null) {
            yield return null;
        }

        while (Config_t_dancecompany_war_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_dancecompany_war_theme.Singleton == null) {
            yield return null;
        }

        while (Config_t_dancer_gift.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_classification.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_facilities.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_hot_spring.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_jurisdiction.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_soap.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_stage.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_tree.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_company_upgrade.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_partner.Singleton == null) {
            yield return null;
        }

        while (Config_t_dance_skill.Singleton == null) {
            yield return null;
        }

        while (Config_t_default_fashion.Singleton == null) {
            yield return null;
        }

        while (Config_t_discolor.Singleton == null) {
            yield return null;
        }

        while (Config_t_Dressup.Singleton == null) {
            yield return null;
        }

        // When loading seems stuck, the loop still running names the table whose Singleton has not
        // been seen set. Loops after it have not been reached yet, even if their tables are ready.
        while (Config_t_drop.Singleton == null) {
            yield return null;
        }

        while (Config_t_equip.Singleton == null) {
            yield return null;
        }

        while (Config_t_equip_attribute.Singleton == null) {
            yield return null;
        }

        while (Config_t_equip_part_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_equip_score_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_equip_upgrade_consume_detail.Singleton == null) {
            yield return null;
        }

        while (Config_t_equip_upgrade_success_rate.Singleton == null) {
            yield return null;
        }

        while (Config_t_facebook.Singleton == null) {
            yield return null;
        }

        while (Config_t_family_exchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_family_head_frame.Singleton == null) {
            yield return null;
        }

        while (Config_t_fishing.Singleton == null) {
            yield return null;
        }

        while (Config_t_fishing_bait.Singleton == null) {
            yield return null;
        }

        while (Config_t_fishing_catch.Singleton == null) {
            yield return null;
        }

        while (Config_t_fishing_handbook.Singleton == null) {
            yield return null;
        }

        while (Config_t_footprint.Singleton == null) {
            yield return null;
        }

        while (Config_t_functional_description.Singleton == null) {
            yield return null;
        }

        while (Config_t_gailu.Singleton == null) {
            yield return null;
        }

        while (Config_t_gain_quest_obtain.Singleton == null) {
            yield return null;
        }

        while (Config_t_gain_quest_obtain_suit.Singleton == null) {
            yield return null;
        }

        while (Config_t_gain_quest_obtain_tab.Singleton == null) {
            yield return null;
        }

        // Reaching this loop means every table checked above had a non-null Singleton at the
        // moment its loop looked. It says nothing yet about the tables checked below.
        while (Config_t_game_config.Singleton == null) {
            yield return null;
        }

        while (Config_t_gift.Singleton == null) {
            yield return null;
        }

        while (Config_t_god.Singleton == null) {
            yield return null;
        }

        while (Config_t_god_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_god_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_god_pray.Singleton == null) {
            yield return null;
        }

        while (Config_t_god_rank_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_god_sacrifice.Singleton == null) {
            yield return null;
        }

        while (Config_t_guidance_of_growth.Singleton == null) {
            yield return null;
        }

        while (Config_t_Headframe.Singleton == null) {
            yield return null;
        }

        while (Config_t_help.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_fertilizer.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_field.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_furniture.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_furniture_suit.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_helppoint.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_npc.Singleton == null) {
            yield return null;
        }

        // Every wait loop needs an Init call above for the same class, or something else in the
        // program that sets that Singleton. A loop whose table is never initialized keeps yielding
        // and holds back onLoaded.
        while (Config_t_home_order.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_order_number.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_pet.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_purchase.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_room.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_seed.Singleton == null) {
            yield return null;
        }

        while (Config_t_home_warehouse.Singleton == null) {
            yield return null;
        }

        while (Config_t_idollevel.Singleton == null) {
            yield return null;
        }

        while (Config_t_idolroad_chapter.Singleton == null) {
            yield return null;
        }

        while (Config_t_idolroad_event.Singleton == null) {
            yield return null;
        }

        while (Config_t_idolroad_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_idolshop.Singleton == null) {
            yield return null;
        }

        while (Config_t_Illustratedhandbook.Singleton == null) {
            yield return null;
        }

        while (Config_t_Illustratedhandbook_activity.Singleton == null) {
            yield return null;
        }

        while (Config_t_Illustratedhandbook_Mall.Singleton == null) {
            yield return null;
        }

        // Nothing in this coroutine passes data between tables. Each Singleton is tested only for
        // null, and its contents are never read here.
        while (Config_t_item.Singleton == null) {
            yield return null;
        }

        while (Config_t_ItemExchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_item_show.Singleton == null) {
            yield return null;
        }

        while (Config_t_jump.Singleton == null) {
            yield return null;
        }

        while (Config_t_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_levellock.Singleton == null) {
            yield return null;
        }

        while (Config_t_light_star.Singleton == null) {
            yield return null;
        }

        while (Config_t_lovers_diary.Singleton == null) {
            yield return null;
        }

        while (Config_t_lovers_intimacy.Singleton == null) {
            yield return null;
        }

        while (Config_t_lovers_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_luckyroulette.Singleton == null) {
            yield return null;
        }

        while (Config_t_luckyroulette_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_mall_billboard.Singleton == null) {
            yield return null;
        }

        while (Config_t_marry_npc.Singleton == null) {
            yield return null;
        }

        while (Config_t_marry_ring.Singleton == null) {
            yield return null;
        }

        while (Config_t_marry_ring_effect.Singleton == null) {
            yield return null;
        }

        while (Config_t_marry_tree.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_active.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_bond.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_graduation.Singleton == null) {
            yield return null;
        }

        // The opposite pairing matters too. A table that is initialized above but has no loop here
        // may still have a null Singleton when onLoaded runs, so code started by the callback
        // could find it unset.
        while (Config_t_master_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_rank.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_reputation.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_tag.Singleton == null) {
            yield return null;
        }

        while (Config_t_master_tips.Singleton == null) {
            yield return null;
        }

        while (Config_t_match_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_match_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_match_reward_pre.Singleton == null) {
            yield return null;
        }

        while (Config_t_match_robot.Singleton == null) {
            yield return null;
        }

        while (Config_t_match_robot_quality.Singleton == null) {
            yield return null;
        }

        while (Config_t_match_rule.Singleton == null) {
            yield return null;
        }

        while (Config_t_mood.Singleton == null) {
            yield return null;
        }

        while (Config_t_motion.Singleton == null) {
            yield return null;
        }

        while (Config_t_music.Singleton == null) {
            yield return null;
        }

        while (Config_t_music_anim_item.Singleton == null) {
            yield return null;
        }

        // Only the null state is tested. A Singleton that is set passes this check whatever its
        // contents hold at that moment.
        while (Config_t_name.Singleton == null) {
            yield return null;
        }

        while (Config_t_newsflash.Singleton == null) {
            yield return null;
        }

        while (Config_t_noobgift.Singleton == null) {
            yield return null;
        }

        while (Config_t_noteskin.Singleton == null) {
            yield return null;
        }

        while (Config_t_notice.Singleton == null) {
            yield return null;
        }

        while (Config_t_novice_guide_premium.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_bet.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_bet_activity.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_bet_bot.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_bet_rank.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_firework.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_firework_opentime.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_firework_rank.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_game.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_gamebite.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_gamelink.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_gift.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_message.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_piano.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_state.Singleton == null) {
            yield return null;
        }

        while (Config_t_partyisland_state_beg.Singleton == null) {
            yield return null;
        }

        // These checks run on the Unity main thread, once per frame. A table can become ready up
        // to one frame before its loop notices, since the loop sees the change only at its next
        // check.
        while (Config_t_partyroom.Singleton == null) {
            yield return null;
        }

        while (Config_t_perform_album.Singleton == null) {
            yield return null;
        }

        while (Config_t_perform_assist.Singleton == null) {
            yield return null;
        }

        while (Config_t_perform_music.Singleton == null) {
            yield return null;
        }

        while (Config_t_perform_theme.Singleton == null) {
            yield return null;
        }

        while (Config_t_personal_name.Singleton == null) {
            yield return null;
        }

        while (Config_t_pinenuts_shop.Singleton == null) {
            yield return null;
        }

        while (Config_t_pokedex.Singleton == null) {
            yield return null;
        }

        while (Config_t_pray.Singleton == null) {
            yield return null;
        }

        while (Config_t_pray_point.Singleton == null) {
            yield return null;
        }

        while (Config_t_present.Singleton == null) {
            yield return null;
        }

        while (Config_t_purchase_channel.Singleton == null) {
            yield return null;
        }

        while (Config_t_purchase_times.Singleton == null) {
            yield return null;
        }

        // Frames spent here do not block the rest of the game. Each yield hands control back to
        // Unity, so rendering and other scripts keep running while the tables finish.
        while (Config_t_quest.Singleton == null) {
            yield return null;
        }

        while (Config_t_quest_condition.Singleton == null) {
            yield return null;
        }

        while (Config_t_quest_cp_random.Singleton == null) {
            yield return null;
        }

        while (Config_t_quest_encounter.Singleton == null) {
            yield return null;
        }

        while (Config_t_quest_hint.Singleton == null) {
            yield return null;
        }

        while (Config_t_quest_monthly.Singleton == null) {
            yield return null;
        }

        while (Config_t_quest_monthly_config.Singleton == null) {
            yield return null;
        }

        while (Config_t_ranktime.Singleton == null) {
            yield return null;
        }

        while (Config_t_rebate_config.Singleton == null) {
            yield return null;
        }

        // If the coroutine is stopped from outside, for example by StopAllCoroutines on the object
        // it runs on, the tables stay in whatever state their Init left them. onLoaded is then
        // dropped without being called.
        while (Config_t_Recharge.Singleton == null) {
            yield return null;
        }

        while (Config_t_RechargeFirst.Singleton == null) {
            yield return null;
        }

        while (Config_t_Recharge_CN_activity.Singleton == null) {
            yield return null;
        }

        while (Config_t_scene.Singleton == null) {
            yield return null;
        }

        while (Config_t_scene_interaction.Singleton == null) {
            yield return null;
        }

        while (Config_t_scene_pay.Singleton == null) {
            yield return null;
        }

        while (Config_t_settlement_coefficient.Singleton == null) {
            yield return null;
        }

        while (Config_t_ShoppingStreet.Singleton == null) {
            yield return null;
        }

        while (Config_t_ShoppingStreet_board.Singleton == null) {
            yield return null;
        }

        while (Config_t_ShoppingStreet_NPC.Singleton == null) {
            yield return null;
        }

        while (Config_t_shop_mystic.Singleton == null) {
            yield return null;
        }

        while (Config_t_soundlist.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_attribute.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_break.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_catch.Singleton == null) {
            yield return null;
        }

        // If a class appeared twice in this pass, its second loop would pass at once, because the
        // first already saw the Singleton non-null and nothing here clears it.
        while (Config_t_spirit_catchgame.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_catch_drop.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_chara.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_exchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_fight_area.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_fight_chapter.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_fight_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_fight_monster.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_fight_monsterlevel.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_gather.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_hatch.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_hatch_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_level.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_magic.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_medicament.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_quest.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_refresh.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_shop.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_shop_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_skill.Singleton == null) {
            yield return null;
        }

        // The Init list and the wait list must name the same classes. A wait on a different class
        // than the one initialized still compiles, but it checks the wrong Singleton, and the
        // table it was meant to cover can then be unready when onLoaded runs.
        while (Config_t_spirit_skill_animation.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_skill_effect.Singleton == null) {
            yield return null;
        }

        while (Config_t_spirit_skill_effectlist.Singleton == null) {
            yield return null;
        }

        while (Config_t_star_sign.Singleton == null) {
            yield return null;
        }

        while (Config_t_star_sign_boss.Singleton == null) {
            yield return null;
        }

        while (Config_t_star_sign_skill.Singleton == null) {
            yield return null;
        }

        while (Config_t_star_synthetise.Singleton == null) {
            yield return null;
        }

        while (Config_t_sticker.Singleton == null) {
            yield return null;
        }

        while (Config_t_sticker_details.Singleton == null) {
            yield return null;
        }

        while (Config_t_summit_duel.Singleton == null) {
            yield return null;
        }

        while (Config_t_summit_duel_rank.Singleton == null) {
            yield return null;
        }

        while (Config_t_sundry.Singleton == null) {
            yield return null;
        }

        while (Config_t_symbol.Singleton == null) {
            yield return null;
        }

        while (Config_t_synthetise.Singleton == null) {
            yield return null;
        }

        // The number of yields in this pass equals the frame, counted from the Init frame, in
        // which the last table to be checked turns ready. Example: if every table needs 10 frames,
        // the first loop yields 10 times and the other 305 loops yield none.
        while (Config_t_system_config.Singleton == null) {
            yield return null;
        }

        while (Config_t_teambattle_debuff.Singleton == null) {
            yield return null;
        }

        while (Config_t_teambattle_music.Singleton == null) {
            yield return null;
        }

        while (Config_t_teambattle_reward.Singleton == null) {
            yield return null;
        }

        while (Config_t_teambattle_time.Singleton == null) {
            yield return null;
        }

        while (Config_t_tips.Singleton == null) {
            yield return null;
        }

        while (Config_t_title.Singleton == null) {
            yield return null;
        }

        while (Config_t_Transformation.Singleton == null) {
            yield return null;
        }

        while (Config_t_tuanzigift.Singleton == null) {
            yield return null;
        }

        while (Config_t_vip.Singleton == null) {
            yield return null;
        }

        while (Config_t_vipcontent.Singleton == null) {
            yield return null;
        }

        while (Config_t_VIPgift.Singleton == null) {
            yield return null;
        }

        while (Config_t_vip_animation.Singleton == null) {
            yield return null;
        }

        while (Config_t_wish_pool.Singleton == null) {
            yield return null;
        }

        while (Config_t_wish_pool_exchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_Witchshop.Singleton == null) {
            yield return null;
        }

        // The loops left from here on run the same way as those above. By the time the coroutine
        // reaches this point, most tables were started many frames ago and usually pass without
        // yielding.
        while (Config_t_world_constant.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_dance.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_exchange.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_firework.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_firework_refresh.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_guide.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_jigsaw.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_jigsaw_piece.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_npc.Singleton == null) {
            yield return null;
        }

        while (Config_t_world_npc_function.Singleton == null) {
            yield return null;
        }

        // Last wait loop. Once it passes, each of the 306 Singletons has been seen non-null at
        // least once.
        while (Config_t_yachtrule.Singleton == null) {
            yield return null;
        }

        // The count in this message is a literal, not computed from the lists above. It matches
        // the 306 Init calls and 306 wait loops only if it is updated whenever a table is added or
        // removed.
        Debug.Log("All config loaded complete, count: 306");
        // The callback runs on the main thread inside the coroutine, in the frame where the last
        // check passed. If no loop ever yielded, it runs during LoadAllConfig itself. The ?.
        // operator skips a null callback. If the callback throws, the coroutine ends, but it has
        // no work left after this call.
        onLoaded?.Invoke();
    }
}
