/// <summary>
/// Holds string identifiers for achievements and leaderboards as public constants, one per name,
/// grouped only by the achievement_ or leaderboard_ prefix. Three entries are leaderboards and the
/// other 53 are achievements, listed in no particular order. Each value is an opaque token used
/// unchanged wherever an identifier is expected, and nothing here parses or builds them. Because
/// every member is const, the compiler copies its value into each caller, so callers in other
/// assemblies see a changed identifier only after they are rebuilt.
/// </summary>
public static class GPGSIds
{
    public const string achievement_sweet_tooth = "CgkIzISOtc4fEAIQBg";
    public const string achievement_candy_millionaire = "CgkIzISOtc4fEAIQEg";
    public const string achievement_orange_combo = "CgkIzISOtc4fEAIQFw";
    public const string achievement_ultra_combo = "CgkIzISOtc4fEAIQKQ";
    public const string achievement_roses_are_red = "CgkIzISOtc4fEAIQCg";
    public const string achievement_mix_it = "CgkIzISOtc4fEAIQLA";
    public const string achievement_wrap_it = "CgkIzISOtc4fEAIQEw";
    public const string achievement_good_show = "CgkIzISOtc4fEAIQIQ";
    public const string achievement_red_combo = "CgkIzISOtc4fEAIQFg";
    public const string achievement_purple_magic = "CgkIzISOtc4fEAIQDw";
    public const string achievement_candies_know_no_limits = "CgkIzISOtc4fEAIQCA";
    public const string achievement_yellow_candy_road = "CgkIzISOtc4fEAIQDA";
    public const string achievement_its_worth_it = "CgkIzISOtc4fEAIQLQ";
    public const string achievement_roll_it_out = "CgkIzISOtc4fEAIQKg";
    public const string achievement_super_candies = "CgkIzISOtc4fEAIQFQ";
    public const string achievement_just_the_beginning = "CgkIzISOtc4fEAIQHQ";
    public const string achievement_not_bad = "CgkIzISOtc4fEAIQHw";
    public const string achievement_orange_sky = "CgkIzISOtc4fEAIQCw";
    public const string achievement_well_done = "CgkIzISOtc4fEAIQIA";
    public const string achievement_slide_to_unlock = "CgkIzISOtc4fEAIQLg";
    public const string achievement_a_year_among_candies = "CgkIzISOtc4fEAIQJw";
    public const string achievement_super_combo = "CgkIzISOtc4fEAIQKA";
    public const string achievement_blue_combo = "CgkIzISOtc4fEAIQGg";
    public const string leaderboard_best_time = "CgkIzISOtc4fEAIQAw";
    public const string achievement_candy_hunter = "CgkIzISOtc4fEAIQEQ";
    public const string achievement_candy_world_newbie = "CgkIzISOtc4fEAIQBQ";
    public const string achievement_flip_it = "CgkIzISOtc4fEAIQKw";
    public const string achievement_champion = "CgkIzISOtc4fEAIQMQ";
    public const string leaderboard_best_total_score = "CgkIzISOtc4fEAIQAg";
    public const string achievement_green_combo = "CgkIzISOtc4fEAIQGQ";
    public const string achievement_nonstop_for_a_month = "CgkIzISOtc4fEAIQJQ";
    public const string achievement_welcome = "CgkIzISOtc4fEAIQBA";
    public const string achievement_bad_luck = "CgkIzISOtc4fEAIQNw";
    public const string achievement_first_steps = "CgkIzISOtc4fEAIQHA";
    public const string achievement_comeback = "CgkIzISOtc4fEAIQMw";
    public const string achievement_challenges_lover = "CgkIzISOtc4fEAIQNg";
    public const string achievement_match3_expert = "CgkIzISOtc4fEAIQMA";
    public const string achievement_valvinia_hero = "CgkIzISOtc4fEAIQCQ";
    public const string achievement_curious = "CgkIzISOtc4fEAIQNA";
    public const string achievement_time_flies = "CgkIzISOtc4fEAIQIw";
    public const string achievement_rainbow = "CgkIzISOtc4fEAIQEA";
    public const string achievement_candylicious = "CgkIzISOtc4fEAIQFA";
    public const string achievement_bingo = "CgkIzISOtc4fEAIQLw";
    public const string leaderboard_best_game_score = "CgkIzISOtc4fEAIQAQ";
    public const string achievement_new_record = "CgkIzISOtc4fEAIQOA";
    public const string achievement_st_patricks_day = "CgkIzISOtc4fEAIQDQ";
    public const string achievement_doesnt_work_like_that = "CgkIzISOtc4fEAIQMg";
    public const string achievement_purple_combo = "CgkIzISOtc4fEAIQGw";
    public const string achievement_who_doesnt_like_candies = "CgkIzISOtc4fEAIQIg";
    public const string achievement_yellow_combo = "CgkIzISOtc4fEAIQGA";
    public const string achievement_candy_pro = "CgkIzISOtc4fEAIQBw";
    public const string achievement_under_the_sea = "CgkIzISOtc4fEAIQDg";
    public const string achievement_that_was_close = "CgkIzISOtc4fEAIQNQ";
    public const string achievement_new_challenges_ahead = "CgkIzISOtc4fEAIQHg";
    public const string achievement_6_months_in_the_candy_world = "CgkIzISOtc4fEAIQJg";
    public const string achievement_week_in_the_candy_world = "CgkIzISOtc4fEAIQJA";
}
